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
            bool b = SiteConfig.CheckExtensionsXmlFile();
            if (!b)
            {
                SiteConfig.CreateExtensionsXmlFile();
            }
            b = SiteConfig.CheckExtensionsXmlFile();
            if (b)
            {
                this.Repeater1.DataSourceID = "XmlDataSource1";
            }
            base.OnLoad(e);
        }

        public string ShowPluginLink(object item)
        {
            bool tvalue = Convert.ToBoolean(XPathBinder.Eval(item, "Enabled"));
            string result = string.Empty;
            if (tvalue)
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
