/*
 * Page whose response is the security-code image produced by Validatenumimage.CreateCheckCodeImage
 * on every request.
 */
using System;
using System.Web.UI.HtmlControls;
using WELLEVAN.Text;

namespace WELLEVAN   
{
    public class MarkCode : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Validatenumimage v = new Validatenumimage();
            v.CreateCheckCodeImage();
        }
    }
}
