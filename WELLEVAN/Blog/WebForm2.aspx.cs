/*
 * Page with an empty load handler that declares only its form field.
 */
namespace WELLEVAN.Blog
{
    using System;

    public class WebForm2 : System.Web.UI.Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
