/*
 * Lists plugins from an extensions XML file through an XmlDataSource and renders an install or
 * uninstall link for each. OnLoad creates the file when it is missing and checks again. The
 * repeater is pointed at the data source only when the file exists, and this happens before the
 * base load runs.
 */
namespace WELLEVAN.Blog.Admin.control
{
    using WELLEVAN;
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class Plugins : UserControl
    {
        protected Repeater Repeater1;
        protected XmlDataSource XmlDataSource1;

        protected override void OnLoad(EventArgs e)
        {
            bool exists = SiteConfig.CheckExtensionsXmlFile();
            if (!exists)
            {
                SiteConfig.CreateExtensionsXmlFile();
            }
            exists = SiteConfig.CheckExtensionsXmlFile();
            if (exists)
            {
                this.Repeater1.DataSourceID = "XmlDataSource1";
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Reads Enabled and InstalledPage from the current XML node through XPathBinder. An
        /// Enabled value of true gives an AdminPlugin.Install link and false gives
        /// AdminPlugin.UnInstall. Both pass InstalledPage as the script argument.
        /// </summary>
        public string ShowPluginLink(object item)
        {
            bool enabled = Convert.ToBoolean(XPathBinder.Eval(item, "Enabled"));
            string result = string.Empty;
            if (enabled)
            {
                result = string.Format("<a href=javascript:AdminPlugin.Install('{0}')>安装</a>", XPathBinder.Eval(item, "InstalledPage").ToString());
            }
            else
            {
                result = string.Format("<a href=javascript:AdminPlugin.UnInstall('{0}')>卸载</a>", XPathBinder.Eval(item, "InstalledPage").ToString());
            }
            return result;
        }
    }
}
