using System;
using WELLEVAN.Entity;
using WELLEVAN.Security;
using WELLEVAN.Data.Business;
using WELLEVAN.Views;

namespace WELLEVAN.Validate
{
    public class RegisterValidate : ValidateTemplete<User>
    {
        private IUserAction userAction;

        public override void checkPower()
        {
            if (BlogInfo.Instance().EnableRegister == 0)
            {
                ShowError("注册已关闭");
            }

            if (BlogInfo.Instance().CurrentUser.GroupID != 2)
            {
                ShowError("你已经注册");
            }
        }

        public void checkRequireField()
        {
            User user = userAction.Entity;
            string[] requiredValues = { user.UserName, user.Password, userAction.repassword };
            foreach (string val in requiredValues)
            {
                if (string.IsNullOrEmpty(val.Trim()))
                {
                    Error += "请填写所有必填栏目.";
                }
            }
        }
        
        public void checkwordFilterName()
        {
            Error += "用户名错误. ";
        }
        public void checkExistName()
        {
            User userSameNameAndGroup = UserData.GetUserByName(userAction.Entity.UserName);
            if (userSameNameAndGroup != null)
            {
                Error += "用户名已被使用. 请选择其他用户名.";
            }
            else
            {
                BlogInfo.Instance().CurrentUser.UserID = 0;
                BlogInfo.Instance().CurrentUser.UserName = userAction.Entity.UserName;
            }
        }
        public void checkpassword()
        {
            if (Entity.Password != userAction.repassword)
            {
                Error += "密码不匹配或长度错误. (密码须为6-16 字符)";
            }
            else
            {
                Entity.Password = StringSecurity.StringToSHA1Hash(Entity.Password);
            }
        }
        public void checkEmail()
        {
        }
        public void checkHomePageUrl()
        {
        }
    }
}
