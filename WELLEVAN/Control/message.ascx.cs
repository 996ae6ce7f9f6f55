/*
 * Message box control. Setting SuccessContent fills the success label and shows the box. Setting
 * NextUrl points both the link and the refresh element at the same URL.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WELLEVAN.Control
{
    public partial class message : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public string SuccessContent
        {
            set
            {
                successContent.Text = value;
                messagebox.Visible = true;
            }
        }

        public string NextUrl
        {
            set
            {
                nextUrl.HRef = value;
                // Refresh value in delay;url form: the browser moves to the URL after 3 seconds.
                refresh.Attributes["content"] = "3;url=" + value;
            }
        }
    }
}
