/*
 * Install step that acts on postback. It tests the database connection from the posted fields,
 * initialises the database, then sets up the blog with the admin name, password and title. The
 * three calls run in that order inside one try, so a failure stops the later steps and its message
 * is shown HTML-encoded in Label1.
 */
namespace WELLEVAN.Blog.Install
{
    using System;
    using System.Data.OleDb;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using WELLEVAN.Install;

    public partial class step2 : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The first request only renders the form.
            if (!IsPostBack) return;
            try
            {
                InstallProvider install = InstallProvider.Instance();
                install.TestConnection(Request.Form["dataSource"], Request.Form["dataName"], Request.Form["userName"], Request.Form["password"]);
                install.InitializeDataBase(Request.Form["dataSource"], Request.Form["dataName"], Request.Form["userName"], Request.Form["password"]);
                install.InitBlog(Request.Form["adminName"], Request.Form["adminPassword"], Request.Form["blogTitle"]);
                Label1.Text = "安装成功。";
            }
            catch (Exception ex)
            {
                Label1.Text = "安装失败：" + Server.HtmlEncode(ex.Message);
            }
        }
    }
}
