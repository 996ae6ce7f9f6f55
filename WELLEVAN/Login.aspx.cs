/*
 * Login page. When act=logout it signs the visitor out and clears BlogInfo's CurrentUser, and it
 * sends already signed-in visitors to the home page. On submit it validates the SHA-1 hash of the
 * password, sets a persistent authentication cookie and redirects, or shows the failure text in
 * Label1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using WELLEVAN.Entity;
using WELLEVAN.Data;
using WELLEVAN.Security;


namespace WELLEVAN
{
    public class Login : BasePage
    {
        protected HtmlInputText username;
        protected HtmlInputPassword password;
        protected HtmlInputSubmit agree;
        protected Label Label1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["act"] != null && Request.QueryString["act"] == "logout")
            {
                FormsAuthentication.SignOut();
                BlogInfo.Instance().CurrentUser = null;
                Response.Redirect("/default.aspx");
            }
            if (Request.IsAuthenticated)
            {
                Response.Redirect("/default.aspx");
            }

            // Attached on every load so the submit click is raised on postback. Response.Redirect
            // ends the request, so this line is reached only by visitors who are not signed in.
            agree.ServerClick += new EventHandler(agree_ServerClick);
            this.Title = "登录";
        }

        void agree_ServerClick(object sender, EventArgs e)
        {
            bool success = DbProvider.Instance().ValidateUser(username.Value, StringSecurity.StringToSHA1Hash(password.Value));
            if (success)
            {
                User user = WELLEVAN.Data.Business.UserData.GetUserByName(username.Value);
                if (user != null)
                    user.LastVisit = DateTime.Now; // 缓存中的用户也记下这次访问
                FormsAuthentication.SetAuthCookie(username.Value, true);
                Response.Redirect("/default.aspx");
            }
            else
            {
                Label1.Text = "登陆失败";
            }
        }
    }
}
