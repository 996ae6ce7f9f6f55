/*
 * Control whose code-behind adds nothing on load beyond what BaseUserControl provides.
 */
using System;
using System.Web.UI.WebControls;

using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Web;

namespace WELLEVAN.Control
{
    public class linkContent : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
