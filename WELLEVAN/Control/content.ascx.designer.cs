namespace WELLEVAN.Control
{
    public partial class content
    {
        protected global::WELLEVAN.Control.Announce Announce1;

        protected global::System.Web.UI.WebControls.Literal viewMode;

        protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;

        protected global::System.Web.UI.WebControls.PlaceHolder normalPanel;

        protected global::System.Web.UI.WebControls.Repeater normalArticleList;

        protected global::System.Web.UI.WebControls.PlaceHolder listPanel;

        protected global::System.Web.UI.WebControls.Repeater listArticle;

        protected global::Wuqi.Webdiyer.AspNetPager AspNetPager2;
    }
}
