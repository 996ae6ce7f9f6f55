namespace WELLEVAN.Admin.control
{
    public partial class attachments
    {
        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
