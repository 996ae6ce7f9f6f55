/*
 * Decides which step of the registration control to show. It first checks for a
 * closed-registration or already-registered error, and otherwise picks one of three placeholders
 * from the act query value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Resources;
using WELLEVAN.Security;
using WELLEVAN.Entity;
using WELLEVAN.Web;

namespace WELLEVAN.Control
{
    public partial class register : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (BlogInfo.EnableRegister == 0)
            {
                ShowError("注册已关闭");
               
                return;
            }
            // Only users in group 2 reach the form, and any other group gets the
            // already-registered message.
            if (BlogInfo.CurrentUser.GroupID != 2)
            {
                ShowError("你已经注册");
               
                return;
            }
            ShowRegisterPanel();
        }

        private void ShowRegisterPanel()
        {

            string argument = WELLEVAN.Web.RequestWrapper.GetQueryString("act");
            // An empty act shows the agreement, "agree" shows the form, and "save" shows the
            // success box. Any other value makes none of them visible here.
            switch (argument)
            {
                case ("")://默认是协议
                    messageboxPanel.Visible = true;
                    break;
                case ("agree")://同意协议输入注册信息
                    formboxPanel.Visible = true;
                    break;
                case ("save")://保存信息
                    successBox.Visible = true;
                    break;
            }
        }
    }
}
