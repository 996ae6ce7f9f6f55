namespace WELLEVAN.Blog
{
    public partial class Upload
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm uploadForm;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.Button Button2;

        protected global::System.Web.UI.WebControls.Panel Panel2;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
