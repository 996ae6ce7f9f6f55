namespace WELLEVAN.Control
{
    public partial class header
    {
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
    }
}
