/*
 * Shows one user's details and handles the user command events. OnViewLoaded looks up the user by
 * the view's userID. OnActionLoaded subscribes handlers for login, lookup by name, insert, update,
 * delete and select. The objects UserData returns are changed in place here (LastVisit on login,
 * ID and group after insert). DbProvider reads give separate copies, and Action_DataSelectSingle
 * chooses between the two sources.
 */
using System;
using System.Collections.Generic;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Security;
using WELLEVAN.Validate;

namespace WELLEVAN.Views
{
    /// <summary>
    /// 用户资料(userDetails.ascx)和用户命令(UserCommand):登陆、注册、修改、删除
    /// </summary>
    public class UserDetailPresenter : Presenter<IUserDetailView, IUserAction>
    {
        public override void OnViewLoaded()
        {
            // A missing user sets errorMsg and leaves userList unassigned. A found user is wrapped
            // in a one-element list.
            User user = UserData.GetUserByID(View.userID);
            if (user == null)
                View.errorMsg = "用户不存在";
            else
                View.userList = new List<User>(new User[] { user });
            base.OnViewLoaded();
        }

        public override void OnActionLoaded()
        {
            // Action must already be assigned, since every handler reads and writes it.
            Action.ValidateUserHandler += Action_ValidateUser;
            Action.DataByName += Action_DataByName;
            Action.DataInsert += Action_DataInsert;
            Action.DataUpdate += Action_DataUpdate;
            Action.DataDelete += Action_DataDelete;
            Action.DataSelectSingle += Action_DataSelectSingle;
            base.OnActionLoaded();
        }

        /// <summary>
        /// 密码是明文,验证通过后Entity换成该用户
        /// </summary>
        void Action_ValidateUser(object sender, EventArgs e)
        {
            // The typed password is hashed with SHA1 before comparison. Valid is written to the
            // action so its caller can read the result.
            Action.Valid = DbProvider.Instance().ValidateUser(Action.Entity.UserName, StringSecurity.StringToSHA1Hash(Action.Entity.Password));
            if (Action.Valid)
            {
                // Replaces the login entity, which holds only a name and password, with the full
                // user record.
                Action.Entity = UserData.GetUserByName(Action.Entity.UserName);
                Action.Entity.LastVisit = DateTime.Now; // 缓存中的用户也记下这次访问
            }
        }

        void Action_DataByName(object sender, EventArgs e)
        {
            // Replaces Entity with the user stored under Entity's name.
            Action.Entity = UserData.GetUserByName(Action.Entity.UserName);
        }

        void Action_DataInsert(object sender, EventArgs e)
        {
            User user = Action.Entity;
            // Name and password are required before RegisterValidate runs. Empty or null values
            // are rejected.
            if (string.IsNullOrEmpty(user.UserName) || string.IsNullOrEmpty(user.Password))
                throw new Exception("请填写所有必填栏目.");
            // 两次输入的密码相同时 RegisterValidate.checkpassword 把密码换成 SHA1
            new RegisterValidate(Action).Validate(user,
                delegate
                {
                    // Runs only when RegisterValidate passes. Afterwards the user is read back by
                    // name to obtain the ID and group assigned on insert.
                    UserData.InsertUser(user);
                    // 缓存中的是这个对象,补上数据库生成的ID和用户组
                    User saved = DbProvider.Instance().GetUserByName(user.UserName);
                    user.UserID = saved.UserID;
                    user.Group = saved.Group;
                    user.GroupName = saved.GroupName;
                },
                delegate(string error)
                {
                    // A validation failure becomes an exception, and nothing is inserted.
                    throw new Exception(error);
                });
        }

        /// <summary>
        /// 只有管理员和用户自己能修改资料
        /// </summary>
        void Action_DataUpdate(object sender, EventArgs e)
        {
            User current = BlogInfo.Instance().CurrentUser;
            // Allowed for GroupID 1 or when Entity's UserID is the current user's ID. The entity's
            // ID therefore decides whose record is written.
            if (current.GroupID != 1 && current.UserID != Action.Entity.UserID)
                throw new Exception("没有权限修改用户");
            UserData.UpdateUser(Action.Entity);
        }

        void Action_DataDelete(object sender, EventArgs e)
        {
            UserData.DeleteUser(Action.keyID);
        }

        /// <summary>
        /// 管理员和用户自己得到缓存中的用户(修改后缓存随之更新),其他人得到数据库中读出的副本
        /// </summary>
        void Action_DataSelectSingle(object sender, EventArgs e)
        {
            User current = BlogInfo.Instance().CurrentUser;
            // A user with ID 7 requesting keyID 7, or any GroupID 1 user, gets the UserData
            // object. Requesting keyID 9 as user 7 gets a fresh DbProvider copy.
            Action.Entity = current.GroupID == 1 || current.UserID == Action.keyID
                ? UserData.GetUserByID(Action.keyID)
                : DbProvider.Instance().GetUserByID(Action.keyID);
        }
    }
}
