namespace WELLEVAN.Admin
{
    public partial class ajaxpage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
