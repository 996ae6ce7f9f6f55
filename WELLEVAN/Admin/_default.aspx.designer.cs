namespace WELLEVAN.Admin
{
    public partial class _default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::WELLEVAN.Control.header header1;

        protected global::WELLEVAN.Admin.control.message message2;

        protected global::WELLEVAN.Control.sidebar sidebar1;

        protected global::WELLEVAN.Control.Foot Foot1;
    }
}
