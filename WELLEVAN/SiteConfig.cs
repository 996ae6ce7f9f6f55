/*
 * Loads and saves the site's XML files under App_Data, mapping paths through HttpContext.Current,
 * so every method needs a live request. GetLinks scans Links.xml for the first node with a
 * matching LinkType and returns its first child's text. The widget file is only loaded.
 * Extensions.xml can be tested for, rebuilt from the folders under Plugins, and saved back;
 * CreateExtensionsXmlFile goes through SaveExtensionsXml, so it overwrites whatever file was
 * there.
 */
using System.IO;
using System.Web;
using System.Xml;

namespace WELLEVAN
{
    /// <summary>
    /// App_Data 下的站点 XML 配置：Links.xml（菜单与友情链接）、Widgets.xml（侧栏部件）、Extensions.xml（插件）
    /// </summary>
    public static class SiteConfig
    {
        private static string MapPath(string fileName)
        {
            // Maps a virtual path such as ~/App_Data/Links.xml to its disk path for the current
            // application.
            return HttpContext.Current.Server.MapPath("~/App_Data/" + fileName);
        }

        private static XmlDocument Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver set, external DTDs or entities referenced by the file are not
            // fetched while loading.
            doc.XmlResolver = null;
            doc.Load(MapPath(fileName));
            return doc;
        }

        #region 链接

        public static XmlDocument GetLinksXml()
        {
            return Load("Links.xml");
        }

        /// <summary>
        /// LinkType 为 linkType 的节点中保存的 HTML
        /// </summary>
        public static string GetLinks(string linkType)
        {
            foreach (XmlNode node in GetLinksXml().DocumentElement.ChildNodes)
            {
                // Every child of the root must carry a LinkType attribute. The match is an exact,
                // case-sensitive comparison, and the first match wins.
                if (node.Attributes["LinkType"].Value == linkType)
                {
                    // Returns the Value of the node's first child, for example a text or CDATA
                    // node holding the HTML, unchanged.
                    return node.FirstChild.Value;
                }
            }
            // When no node matches, the result is an empty string, not null.
            return string.Empty;
        }

        #endregion

        public static XmlDocument GetWidgetXml()
        {
            return Load("Widgets.xml");
        }

        #region 插件

        public static XmlDocument GetExtensionsXml()
        {
            return Load("Extensions.xml");
        }

        public static void SaveExtensionsXml(XmlDocument xmlDoc)
        {
            xmlDoc.Save(MapPath("Extensions.xml"));
        }

        public static bool CheckExtensionsXmlFile()
        {
            return File.Exists(MapPath("Extensions.xml"));
        }

        /// <summary>
        /// 按 /Plugins 下的文件夹生成插件列表，每个插件都是未安装状态（Enabled 为 True）
        /// </summary>
        public static void CreateExtensionsXmlFile()
        {
            // Built from scratch in memory, so saving replaces any existing Extensions.xml
            // entirely.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            doc.AppendChild(root);
            string pluginsPath = HttpContext.Current.Server.MapPath("~/Plugins");
            // Without a Plugins folder, the saved file contains only an empty root.
            if (Directory.Exists(pluginsPath))
            {
                foreach (string dir in Directory.GetDirectories(pluginsPath))
                {
                    // Gives the folder's own name, e.g. ...\Plugins\Weather becomes Weather, which
                    // fills both Name and InstalledPage.
                    string name = Path.GetFileName(dir);
                    XmlElement plugin = doc.CreateElement("Plugin");
                    AppendText(plugin, "Name", name);
                    AppendText(plugin, "Enabled", "True");
                    AppendText(plugin, "InstalledPage", name);
                    root.AppendChild(plugin);
                }
            }
            SaveExtensionsXml(doc);
        }

        private static void AppendText(XmlElement parent, string name, string text)
        {
            // The element is created by the parent's own document, because XmlDocument only lets a
            // parent append nodes that belong to it.
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = text;
            parent.AppendChild(element);
        }

        #endregion
    }
}
