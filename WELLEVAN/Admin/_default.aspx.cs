/*
 * Code-behind for an admin page. Its load handler is empty, and it only declares the form, header,
 * message, sidebar and footer controls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Control;
using WELLEVAN.Entity;


namespace WELLEVAN.Admin
{
    public partial class _default : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
