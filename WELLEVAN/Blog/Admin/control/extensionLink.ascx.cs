/*
 * Binds the extension links returned for argument 1 to a repeater on each load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Entity;
using WELLEVAN.Data.Business;
using WELLEVAN.Control;

namespace WELLEVAN.Blog.Admin.control
{
    public partial class extensionLink : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Rebinds on every request, postbacks included.
            Repeater1.DataSource = ExtensionLinkData.GetExtensionLink(1);
            Repeater1.DataBind();
        }
    }
}
