namespace WELLEVAN.Blog.Install
{
    using System;
    using System.Data.OleDb;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public partial class step2 : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
