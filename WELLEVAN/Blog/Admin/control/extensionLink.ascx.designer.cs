namespace WELLEVAN.Blog.Admin.control
{
    public partial class extensionLink
    {
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
    }
}
