/*
 * Admin settings control built on BaseUserControl, with an empty load handler.
 */
using System;

using System.Web;
using WELLEVAN.Control;
namespace WELLEVAN.Admin.control
{
    public partial class settings : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
