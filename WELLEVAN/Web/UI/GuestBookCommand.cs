/*
 * Carries out a guest-book callback. Excute first reads the current request from the callback's
 * page. Then, by the Action value, it either builds a GuestBook entry from the posted form and
 * inserts it, or deletes one or several entries by ID. The class also acts as the comment action
 * and form view passed to GuestBookAddValidate, so Entity or keyID must be set before each
 * validation. Failures come back to the caller as exceptions carrying the validator's message.
 */
using System;
using System.Web;
using WELLEVAN.Data;
using WELLEVAN.Entity;
using WELLEVAN.Text;
using WELLEVAN.Validate;
using WELLEVAN.Views;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 留言模块
    /// 1. 签写留言 (表单 name, message, scode)
    /// 2. 删除留言 (表单 id) / 批量删除 (表单 Ids)
    /// </summary>
    public class GuestBookCommand : ICommand, ICommentAction<GuestBook>, ICommentFormView
    {
        private Action act;
        private CallBackBase callback;
        private HttpRequest request;

        public GuestBookCommand(Action act, CallBackBase callBack)
        {
            this.act = act;
            this.callback = callBack;
        }

        public void Excute()
        {
            // The request must be set first, because InsertAction and the view properties below
            // read it.
            request = callback.Page.Request;
            switch (act)
            {
                case Action.Insert:
                    InsertAction();
                    break;
                case Action.Delete:
                    // Convert.ToInt32 turns a missing id field into 0.
                    keyID = Convert.ToInt32(request.Form["id"]);
                    DeleteAction();
                    break;
                case Action.DeleteMulit:
                    // Ids is comma-separated, so "3,7" deletes entry 3 and then entry 7. An empty
                    // or non-numeric item makes Int32.Parse throw, and the entries deleted before
                    // it stay deleted.
                    foreach (string id in request.Form["Ids"].Split(','))
                    {
                        keyID = Int32.Parse(id);
                        DeleteAction();
                    }
                    break;
            }
        }

        /// <summary>
        /// 保存用户提交的留言
        /// </summary>
        private void InsertAction()
        {
            // The guest book counts as disabled only when EnableGuestBook is exactly 0.
            if (BlogInfo.Instance().EnableGuestBook == 0)
                throw new Exception("禁用留言板");
            WELLEVAN.Security.StringSecurity.CheckSecurityCode(request.Form["scode"]); //检测验证码
            User user = BlogInfo.Instance().CurrentUser;
            Entity = new GuestBook();
            // Signed-in users post under their account name and ID. Anonymous posts use the typed
            // name with UserID 0.
            Entity.UserName = request.IsAuthenticated ? user.UserName : request.Form["name"];
            Entity.UserID = request.IsAuthenticated ? user.UserID : 0;
            Entity.Content = HtmlHelper.HtmlSafe(request.Form["message"]);
            Entity.EditMark = string.Empty;
            Entity.UbbFlags = "111111";
            Entity.PostTime = DateTime.Now;
            Entity.ReplyUserName = string.Empty;
            Entity.Reply = string.Empty;
            Entity.ReplyTime = DateTime.Now;
            Entity.Hidden = false;
            Entity.IP = request.UserHostAddress;

            // The insert runs in the success delegate. The failure delegate turns the validator's
            // error into an exception.
            GuestBookAddValidate validate = new GuestBookAddValidate(this, this, null);
            validate.Validate(
                delegate
                {
                    DbProvider.Instance().InsertGuestBook(Entity);
                },
                delegate(string error)
                {
                    throw new Exception(error);
                });
        }

        /// <summary>
        /// 删除一条留言
        /// </summary>
        private void DeleteAction()
        {
            GuestBookAddValidate validate = new GuestBookAddValidate(this, this, null);
            validate.keyID = keyID;
            validate.ValidateDelete(
                delegate
                {
                    DbProvider.Instance().DeleteGuestBook(keyID);
                },
                delegate(string error)
                {
                    throw new Exception(error);
                });
            // A non-empty Error after ValidateDelete also throws, whatever the delegates did.
            if (!String.IsNullOrEmpty(validate.Error))
                throw new Exception(validate.Error);
        }

        #region 留言的视图接口
        public GuestBook Entity { get; set; }
        public int keyID { get; set; }
        public event EventHandler DataInsert;
        public event EventHandler DataUpdate;
        public event EventHandler DataDelete;
        public event EventHandler DataSelectSingle;

        /// <summary>
        /// The setters of these view properties are empty, so the values are always read from the
        /// current request.
        /// </summary>
        public string username
        {
            get { return request.Form["name"]; }
            set { }
        }

        public string password
        {
            get { return RequestWrapper.GetFormString("password"); }
            set { }
        }

        public bool register
        {
            get { return RequestWrapper.GetFormbool("register"); }
            set { }
        }

        public string content
        {
            get { return request.Form["message"]; }
            set { }
        }
        #endregion
    }
}
