/*
 * Page that hosts the WELLEVANCallBack control. On load it asks GZipHelper to compress the
 * response, and Render passes straight through to the base page.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using WELLEVAN.Control;
using WELLEVAN.Entity;
using WELLEVAN.Data.Business;
using WELLEVAN.Utility;
using WELLEVAN.Web;
using WELLEVAN.Web.UI;
namespace WELLEVAN.Blog
{
    public class ajaxpage : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected WELLEVANCallBack WELLEVANCallBack1;

        protected void Page_Load(object sender, EventArgs e)
        {
            GZipHelper.GZipEncodePage();
     
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            base.Render(writer);
        }
        
    }
}
