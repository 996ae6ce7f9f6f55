/*
 * Sidebar user panel that shows either a login form or the signed-in user's name. It toggles the
 * register, admin, security-code and post panels from blog settings and the current user's rights.
 * The login button checks the security code, validates the SHA-1 hash of the password, then sets a
 * persistent forms authentication cookie.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Security;
using WELLEVAN.Web;

namespace WELLEVAN.Control
{
    public class panelUser : BaseUserControl
    {
        protected HtmlGenericControl loginPanel;
        protected HtmlInputText username;
        protected HtmlInputPassword password;
        protected HtmlPanel securityCodePanel;
        protected HtmlImage scodeImg;
        protected HtmlPanel registerPanel;
        protected HtmlInputButton Login;
        protected HtmlGenericControl loginSuccessPanel;
        protected Label loginName;
        protected HtmlPanel adminPanel;
        protected HtmlPanel postPanel;

        protected void Page_Load(object sender, EventArgs e)
        {
            PageInit();
        }

        private void PageInit()
        {
            
            bool authenticated = Request.IsAuthenticated;
            loginPanel.Visible = !authenticated;
            loginSuccessPanel.Visible = authenticated;
            if (authenticated)
            {
                loginName.Text = BlogInfo.CurrentUser.UserName;
            }
            securityCodePanel.Visible = BlogInfo.EnableSecurityCode.Equals(1);
            registerPanel.Visible = BlogInfo.EnableRegister.Equals(1);
            // GroupID 1 is the group that gets the admin panel; userDetails uses the same id to
            // grant extra rights.
            adminPanel.Visible = BlogInfo.CurrentUser.GroupID.Equals(1);
            
            //发布权限控制
            if (Power.Post <=1)
                postPanel.Visible = false;

            // Attached on every load, including postbacks, so that the Login click event is raised
            // on the postback that submits the form.
            this.Login.ServerClick += new EventHandler(Login_ServerClick);
        }

        void Login_ServerClick(object sender, EventArgs e)
        {
            if (!CheckSecurityCode()) return; //检测验证码
            // ValidateUser receives the hash, not the typed password, so stored passwords must be
            // in the form StringToSHA1Hash produces.
            bool validateSuccess = DbProvider.Instance().ValidateUser(username.Value, StringSecurity.StringToSHA1Hash(password.Value));
            if (validateSuccess)
            {
                User user = UserData.GetUserByName(username.Value);
                if (user != null)
                    user.LastVisit = DateTime.Now; // 缓存中的用户也记下这次访问
                // The true argument makes the authentication cookie persistent across browser
                // sessions.
                FormsAuthentication.SetAuthCookie(username.Value, true);
                Response.Redirect("default.aspx");
            }
            else
            {
                // A failed login sends the visitor to login.aspx, which shows its own form and
                // error text.
                Response.Redirect("login.aspx");
            }
        }
    }

} 
