/*
 * Blog admin user control whose load handler is empty.
 */
using System;

using WELLEVAN.Web;

namespace WELLEVAN.Blog.Admin.control
{
    public partial class misc : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
