/*
 * Admin user control with an empty load handler, adding nothing beyond its base class.
 */
namespace WELLEVAN.Admin.control
{
    using WELLEVAN;
    using System;
    using System.Web.UI.WebControls;

    public class message : WELLEVAN.Control.BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
