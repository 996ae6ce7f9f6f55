namespace WELLEVAN.Control
{
    public partial class comment
    {
        protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;

        protected global::System.Web.UI.WebControls.Repeater commentList;

        protected global::Wuqi.Webdiyer.AspNetPager AspNetPager2;
    }
}
