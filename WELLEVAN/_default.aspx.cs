/*
 * Home page that registers a hidden field "stats" holding "True" or "False" for whether the
 * request is authenticated. VerifyRenderingInServerForm is overridden with an empty body, so
 * controls that expect a server form render without raising an exception.
 */
namespace WELLEVAN
{
    using WELLEVAN;
    using WELLEVAN.Control;
    using System;
    using System.Web;
    using System.Web.UI;

    public partial class _default : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.ClientScript.RegisterHiddenField("stats", base.Request.IsAuthenticated.ToString());
        }

        public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
        {
        }
    }
}
