namespace WELLEVAN.Control
{
    public partial class register
    {
        protected global::System.Web.UI.WebControls.PlaceHolder messageboxPanel;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton agreesubmit;

        protected global::System.Web.UI.WebControls.PlaceHolder formboxPanel;

        protected global::System.Web.UI.WebControls.PlaceHolder successBox;
    }
}
