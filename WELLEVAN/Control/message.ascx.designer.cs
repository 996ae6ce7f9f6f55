namespace WELLEVAN.Control
{
    public partial class message
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl errorbox;

        protected global::System.Web.UI.WebControls.Label errorContent;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl messagebox;

        protected global::System.Web.UI.WebControls.Label successContent;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor nextUrl;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl refresh;
    }
}
