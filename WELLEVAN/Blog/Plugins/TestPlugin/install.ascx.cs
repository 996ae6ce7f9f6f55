/*
 * Installs and removes a sample plugin by pairing a widget record with its Plugin entry in the
 * extensions XML. Install inserts the widget, writes the widget's ID into a new PluginID child of
 * the Plugin element named TestPlugin, and sets Enabled to False. UnInstall reads that ID back,
 * deletes the widget, sets Enabled to True and removes the PluginID node. Both save the whole
 * document through SiteConfig.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Utility;
using WELLEVAN.Entity;
using WELLEVAN.Data.Business;
using System.Xml;

namespace WELLEVAN.Blog.Plugins.TestPlugin
{
    public partial class Install : System.Web.UI.UserControl, IPlugin
    {
        #region IPlugin 成员

        void IPlugin.Install()
        {
            Widget objWidget = new Widget();
            objWidget.Hidden = false;
            objWidget.Type = 1;
            objWidget.Title = "TestPlugin";
            objWidget.Name = "Test Plugin";
            objWidget.Order = 1;
            objWidget.InstallTime = DateTime.Now;
            objWidget.Content = string.Empty;
            //安装插件
            WidgetData.InsertWidget(objWidget);

            //更新inc/extension.config配置
            XmlDocument xmlDoc = SiteConfig.GetExtensionsXml();
            XmlNode xmlRoot = xmlDoc.DocumentElement;
            XmlElement pluginID = xmlDoc.CreateElement("PluginID");
            // WidgetID is read only after InsertWidget, so the stored ID is whatever the widget
            // holds once the insert has run.
            pluginID.InnerText = objWidget.WidgetID.ToString();
            // Finds the Plugin element whose Name child equals the title. If none exists, the
            // AppendChild call below throws a NullReferenceException.
            XmlNode xmlPlualinNode = xmlRoot.SelectSingleNode(string.Format("descendant::Plugin[Name='{0}']", objWidget.Title));
            xmlPlualinNode.AppendChild(pluginID);
            XmlNode xmlNode = xmlPlualinNode.SelectSingleNode("descendant::Enabled");
            xmlNode.InnerText = "False";
            SiteConfig.SaveExtensionsXml(xmlDoc);
        }

        void IPlugin.UnInstall()
        {
            XmlDocument xmlDoc = SiteConfig.GetExtensionsXml();
            XmlNode xmlRoot = xmlDoc.DocumentElement;
            XmlNode xmlNode = xmlRoot.SelectSingleNode("descendant::Plugin[Name='TestPlugin']");
            XmlNode pluginIDNode = xmlNode.SelectSingleNode("descendant::PluginID");
            // The ID must be read before the node is removed further down. Non-numeric text makes
            // Convert.ToInt32 throw.
            int pluginID=Convert.ToInt32(pluginIDNode.InnerText);
            //删除插件记录
            WidgetData.DeleteWidget(pluginID);
            //恢复设置节点
            xmlNode.SelectSingleNode("descendant::Enabled").InnerText = "True";
            xmlNode.RemoveChild(pluginIDNode);
            SiteConfig.SaveExtensionsXml(xmlDoc);
        }

        public void Update()
        {
        }

        #endregion
    }
}
