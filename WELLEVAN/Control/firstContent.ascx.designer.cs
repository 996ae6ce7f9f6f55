namespace WELLEVAN.Control
{
    public partial class firstContent
    {
        protected global::System.Web.UI.WebControls.Repeater singleArticleRP;

        protected global::WELLEVAN.Control.commentList CommentList1;

        protected global::WELLEVAN.Control.commentForm commentForm1;
    }
}
