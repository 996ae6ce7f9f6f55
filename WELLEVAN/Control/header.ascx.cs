/*
 * Binds the extension links returned for argument 1 to Repeater1 on every load, postbacks
 * included.
 */
using System;
using WELLEVAN.Control;
using WELLEVAN.Data.Business;
using WELLEVAN.Web;
 

namespace WELLEVAN.Control
{
    public partial class header : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Repeater1.DataSource = ExtensionLinkData.GetExtensionLink(1);
            Repeater1.DataBind();

        }
    }
}
