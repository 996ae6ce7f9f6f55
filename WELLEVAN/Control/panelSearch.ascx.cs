/*
 * Search panel user control whose code-behind has an empty load handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WELLEVAN.Control
{
    public partial class panelSearch : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
