/*
 * Carries out user callbacks: login, registration, profile update and deletion. Excute captures
 * the page request, loads the UserDetailPresenter with this object as its view, then dispatches on
 * the Action. Select logs in, Insert registers, Update edits and Delete removes. Each operation
 * fills Entity, keyID or repassword and then raises a view event. Update and registration read
 * Entity back right after DataSelectSingle or DataByName.
 */
using System;
using WELLEVAN.Views;
using WELLEVAN.Entity;
using WELLEVAN.WebControls.UI;
using System.Web.UI;
using System.Web;
using System.Web.Security;
using WELLEVAN.Data.Business;
using WELLEVAN.Resources;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 用户模块
    /// 1. 登陆
    /// 2. 读取输入 -> Action
    /// 3. 销毁调用
    /// </summary>
    public class UserCommand:ICommand,IUserAction
    {
         private UserDetailPresenter _presenter;
         private Action act;
         private CallBackBase callback;
         private HttpRequest request;
         public UserDetailPresenter Presenter
        {
            get
            {
                if (_presenter == null)
                    _presenter = new UserDetailPresenter();
                _presenter.Action = this;
                return _presenter;
            }
        }
        private void PresenterInit() {
            Presenter.OnActionLoaded();
        }
        public UserCommand(Action act, CallBackBase callBack) {
            this.act = act;
            this.callback = callBack;
        }
        public void Excute() {
            request = callback.Page.Request;
            PresenterInit();
            switch (act) {
                case Action.Insert:
                    registerUser();
                    break;
                case Action.Select:
                    validateUser();
                    break;
                case Action.Delete:
                    deleteUser();
                    break;
                case Action.Update:
                    updateUser();
                    break;
                default:
                    break;
            
            }
        }
        #region 用户验证
        /// <summary>
        /// 验证用户登陆
        /// </summary>
        private void validateUser() {
            WELLEVAN.Security.StringSecurity.CheckSecurityCode(request.Form["scode"]); //检测验证码
            Entity = new User();
            Entity.UserName = request.Form["user"];
            Entity.Password = request.Form["password"];
            // The literal starts as lowercase false and is overwritten only on success, where
            // Valid.ToString() yields True. A client comparing the result has to allow for both
            // casings.
            LiteralControl result = new LiteralControl("false"); //默认返回为FALSE
            ValidateUserHandler(null, null);
            // Valid is read right after the event, so whatever handles ValidateUserHandler decides
            // the outcome.
            if (Valid) {
                // SetAuthCookie has to come first, because it adds the forms cookie to the
                // response that the expiry step below adjusts. The true argument requests a
                // persistent cookie.
                FormsAuthentication.SetAuthCookie(Entity.UserName, true);
                //认证成功
                //保存Cookies
                if (!string.IsNullOrEmpty(request.Form["cookiesDay"])) {
                    int day = Convert.ToInt32(request.Form["cookiesDay"]);
                    // A positive day count moves the expiry; for example, cookiesDay=7 makes the
                    // cookie expire seven days from now. A value of 0 or less keeps the default
                    // expiry, and non-numeric text throws FormatException.
                    if (day > 0)
                        //设置顾客端持久cookie的最大过期日期
                        System.Web.HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName].Expires = DateTime.Now.AddDays(day);
                }

                BlogInfo.Instance().CurrentUser = Entity;
                result.Text = Valid.ToString();
            }
            callback.LoadControl(result);
        }
#endregion

        #region 删除用户
        /// <summary>
        /// 删除用户是管理员级别
        /// </summary>
        private void deleteUser() {
            // Only members of group 1 may delete users; anyone else gets an exception before the
            // id is read.
            if (BlogInfo.Instance().CurrentUser.GroupID != 1)
                throw new Exception("没有权限删除用户");
            keyID = Int32.Parse(request.Form["id"]);
            //更新数据库
            DataDelete(null, null);
        }
        #endregion

        #region 更新用户
        private void updateUser() {
            int updateUserID = Int32.Parse(request.Form["userID"]);
            keyID = updateUserID;
            // Loads the target user into Entity. The code below edits that same object in place,
            // so DataUpdate sees the changes.
            DataSelectSingle(null, null);
            User user = this.Entity; //引用user表所对应的对象
            // A group change needs an acting user in group 1 and a target outside group 1, so
            // group 1 accounts keep their group.
            if (BlogInfo.Instance().CurrentUser.GroupID == 1 && user.GroupID != 1) //管理员可修改用户组
            {
              user.GroupID = Int32.Parse(request.Form["groupID"]);
              user.Group = UserGroupData.GetUserGroupByID(user.GroupID);
              user.GroupName = user.Group.Name;
            }
            // A blank password field leaves the stored value unchanged; any other value is hashed
            // before it is stored.
            if (!string.IsNullOrEmpty(request.Form["password"])) //密码留空则不修改
              user.Password = WELLEVAN.Security.StringSecurity.StringToSHA1Hash(request.Form["password"]);
            user.Gender = Int32.Parse(request.Form["gender"]);
            user.Email = request.Form["email"];
            // Boolean.Parse accepts only true or false, in any case. A missing hideemail field or
            // any other value throws before anything is saved.
            user.HideEmail =Boolean.Parse(request.Form["hideemail"]);
            user.Homepage = request.Form["homepage"];
            user.LastVisit = DateTime.Now;
            DataUpdate(null, null);
            //更新Cache
            User cachedUser = UserData.GetUserByID(updateUserID); //获取缓存中的对象
            // After saving, the password on the object returned by UserData.GetUserByID is
            // overwritten with the updated one.
            cachedUser.Password = user.Password;
            
        }
        #endregion

        #region 用户注册
        /// <summary>
        /// 用户注册
        /// </summary>
        private void registerUser() {
            Entity = new User();
            Entity.UserName = request.Form["username"];
            DataByName(null, null); //根据名称来查找用户，仅允许使用一个名称
            // This check relies on the DataByName handler replacing Entity with null when the name
            // is free. Otherwise the User created above is still in Entity, and registration is
            // refused.
            if (Entity != null)
                throw new Exception("此用户已存在,请输入其它用户名");
                //该用户名已经存在
            WELLEVAN.Security.StringSecurity.CheckSecurityCode(request.Form["scode"]); //检测验证码
            User user = new User();
            user.UserName = request.Form["username"];
            user.Password = request.Form["password"];
            repassword = request.Form["repassword"];
            user.Gender = Int32.Parse(request.Form["gender"]);
            user.Email = request.Form["email"];
            user.HideEmail = Boolean.Parse(request.Form["hideemail"]);
            user.Homepage = request.Form["homepage"];
            user.GroupID = 3; //注册用户为普通用户
            user.IP = RequestWrapper.IP;
            user.Salt = "";
            user.LastVisit = DateTime.Now;
            // Entity is replaced with the complete user before DataInsert is raised, and
            // repassword is left set for the handler to read.
            Entity = user;
            DataInsert(null, null);
        }
        #endregion

        #region user视图接口
        public event EventHandler ValidateUserHandler;
        public bool Valid
        {
            get;
            set;
        }

        public WELLEVAN.Entity.User Entity
        {
            get;
            set;
        }

        public int keyID
        {
            get;
            set;
        }
        public event EventHandler DataInsert;
        public event EventHandler DataUpdate;
        public event EventHandler DataDelete;
        public event EventHandler DataSelectSingle;
        public event EventHandler DataByName;
        public string repassword
        {
            get;
            set;
        }

        #endregion
    }
}
