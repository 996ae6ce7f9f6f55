/*
 * Validates a new user registration: whether registration is open and the visitor may register,
 * whether required fields are filled, whether the name is free and whether the password matches
 * its repeat. Field messages are appended to the inherited Error, while the power checks go
 * through ShowError. Values come from the user action's entity and repeat password. A passing
 * password check replaces the password with its SHA-1 hash.
 */
using System;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Views;
using WELLEVAN.Security;

namespace WELLEVAN.Validate
{
    public class RegisterValidate : ValidateTemplete<User>
    {
        IUserAction userAction;

        public RegisterValidate(IUserAction userAction)
        {
            this.userAction = userAction;
        }

        public override void checkPower()
        {
            if (BlogInfo.Instance().EnableRegister == 0)
                ShowError("注册已关闭");
            // Any current user whose group id is not 2 is stopped here.
            if (BlogInfo.Instance().CurrentUser.GroupID != 2) 
                ShowError("你已经注册");
        }

        public override void checkArgument()
        {
            checkpassword();
        }

        public void checkRequireField()
        {
            User user = userAction.Entity;
            string[] tests = new string[] { user.UserName, 
                user.Password, 
                userAction.repassword };
            foreach (string test in tests)
            {
                if (string.IsNullOrEmpty(test.Trim()))
                {
                    this.Error += "请填写所有必填栏目.";
                }
            }
        }

        public void checkwordFilterName()
        {
            this.Error += "用户名错误. ";
        }

        public void checkExistName()
        {
            User user = UserData.GetUserByName(userAction.Entity.UserName);
            if (user != null)
            {
                this.Error += "用户名已被使用. 请选择其他用户名.";
            }
            else
            {
                //注册时UserID设置为0
                BlogInfo.Instance().CurrentUser.UserID = 0;
                BlogInfo.Instance().CurrentUser.UserName = userAction.Entity.UserName;
            }
        }

        public void checkpassword()
        {
            // Compares the inherited Entity's password with the repeat. After a match the password
            // holds the hash, so this must run once, and before anything that needs the plain
            // text.
            if (this.Entity.Password != userAction.repassword)
                this.Error += "密码不匹配或长度错误. (密码须为6-16 字符)";
            else
                this.Entity.Password = StringSecurity.StringToSHA1Hash(this.Entity.Password);
        }
        public void checkEmail() { }
        public void checkHomePageUrl() { }

        public override void checkEntity()
        {
        }

        public override void checkPowerAgain()
        {
        }
    }
}
