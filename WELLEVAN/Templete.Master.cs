/*
 * Master page that compresses the response and picks the stylesheet: the skin cookie when present,
 * otherwise the blog's configured skin path. It also records whether the visitor is signed in in a
 * hidden field named stats, and sets the page title to the blog title.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using WELLEVAN.Control;
using WELLEVAN.Data;
using WELLEVAN.Utility;
using WELLEVAN.Web;


namespace WELLEVAN
{
    public class Templete : System.Web.UI.MasterPage
    {
        protected HtmlLink skin;
        protected HtmlForm form1;
        protected header Header1;
        protected ContentPlaceHolder ContentPlaceHolder;
        protected ContentPlaceHolder TopContentPlaceHolder;
        protected ContentPlaceHolder MainContentPlaceHolder;
        protected PanelList PanelList1;

        protected void Page_Load(object sender, EventArgs e)
        {

            GZipHelper.GZipEncodePage();
            // Either value is appended to the application path, so a skin cookie overrides the
            // configured skin for that browser.
            if (Request.Cookies[StateKey.SkinCookieKey] != null)
                skin.Href = RequestWrapper.ApplicationPath + Request.Cookies[StateKey.SkinCookieKey].Value;
            else
                skin.Href = RequestWrapper.ApplicationPath + BlogInfo.Instance().SkinPath;
            // The field holds "True" or "False", as produced by bool.ToString, for client script
            // to read.
            Page.ClientScript.RegisterHiddenField("stats", Request.IsAuthenticated.ToString());
            Page.Title = BlogInfo.Instance().Title;
        }
    }
}
