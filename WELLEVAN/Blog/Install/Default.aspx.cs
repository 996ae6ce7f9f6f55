/*
 * Code-behind for the install page. Its load handler is empty, and it only declares the form.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WELLEVAN.Blog.Install
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
