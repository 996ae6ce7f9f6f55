/*
 * Handles comment callbacks: adding one from a form post, deleting one by id, or deleting a
 * comma-separated batch. Excute captures the page request from the callback, loads the
 * CommentListPresenter with this object as its view, then dispatches on the Action given at
 * construction. The work is done by filling Entity or keyID and then raising DataInsert or
 * DataDelete, so a handler sees the values set just before each event fires. The events are raised
 * without a null check, so raising one that has no subscriber throws NullReferenceException.
 */
using System;
using WELLEVAN.WebControls.UI;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using System.Text.RegularExpressions;
using WELLEVAN.Resources;
using WELLEVAN.Text;
using WELLEVAN.Views;
using System.Web;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 评论模块
    ///  1. 查询评论列表 searchList 
    ///  2. 提交表单 react
    ///  3. 根据MVP模型完成任务
    ///  * 保存读取比较方便
    /// </summary>
    public class CommentCommand : ICommand, ICommentAction<Comment>, ICommentFormView
    {
        private CommentListPresenter _presenter;
        private Action act;
        private CallBackBase callback;
        private HttpRequest request;
        
        /// <summary>
        /// Creates the presenter once and reassigns this object as its Action on every access.
        /// </summary>
        public CommentListPresenter Presenter
        {
            get {
                if (_presenter == null)
                    _presenter = new CommentListPresenter();
                _presenter.Action = this;
                return _presenter;
            }
        }
        private void PresenterInit() {
            Presenter.OnActionLoaded();
        
        }
        public CommentCommand(Action act, CallBackBase callBack) {
            this.act = act;
            this.callback = callBack;
        }
        public void Excute() {
            // The request must be captured first, because the action methods and the username and
            // content getters all read it.
            request = callback.Page.Request;
            PresenterInit();
            // Any Action other than Insert, Delete or DeleteMulit does nothing after the presenter
            // is loaded.
            switch (act) {
                case Action.Insert:
                    InsertAction();
                    break;
                case Action.Delete:
                    DeleteAction();
                    break;
                case Action.DeleteMulit:
                    DeleteMulitBook();
                    break;
            
            }
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        private void DeleteMulitBook() {
            if (BlogInfo.Instance().CurrentUser.Group.Power.Delete < 1)
                throw new Exception("没有权限删除评论");
          
            string ids = request.Form["Ids"];
            // Each id is parsed and deleted in turn. For example, "3,7,12" raises DataDelete three
            // times, with keyID 3, 7 and 12. An empty piece, such as one left by a trailing comma,
            // throws FormatException after the earlier ids are already deleted. A missing Ids
            // field fails on Split.
            string[] commentIds = ids.Split(',');
            foreach (string id in commentIds)
            {
                this.keyID = Int32.Parse(id);
                DataDelete(null, null);
            }
            
        }

        /// <summary>
        /// 删除一个评论
        /// </summary>
        private void DeleteAction() {
            if (BlogInfo.Instance().CurrentUser.Group.Power.Delete < 1)
                throw new Exception("没有权限删除评论");
            // Convert.ToInt32 turns a missing id field into 0 rather than throwing.
            keyID = Convert.ToInt32(request.Form["id"]);
            DataDelete(null, null);
        }

        /// <summary>
        /// 保存用户提交的评论内容
        /// </summary>
        private void InsertAction() {
            // The code check runs before the comment is built or saved.
            WELLEVAN.Security.StringSecurity.CheckSecurityCode(request.Form["scode"]);//检测验证码
            Entity = new Comment();

            Entity.Author = request.Form["name"];
            Entity.Content =HtmlHelper.HtmlSafe(request.Form["message"]);
            Entity.AuthorID = 0;
            // A missing logID becomes 0 through Convert.ToInt32.
            Entity.LogID = Convert.ToInt32(request.Form["logID"]);
            Entity.PostTime = DateTime.Now;
            Entity.IP = request.UserHostAddress;
            Entity.UbbFlags = "111111";
            Entity.Hidden = false;
            DataInsert(null, null);
        }


        #region 评论的视图接口
        public Entity.Comment Entity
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

        public string password
        {
            get
            {
                return RequestWrapper.GetFormString("password");
            }
            set
            {
                _passWord = value;
            }
        }
        private string _passWord;

        public string username
        {
            get
            {
                return request.Form["name"];
            }
            set
            {
                _username = value;
            }
        }
        private string _username;

        public bool register
        {
            get
            {
                return RequestWrapper.GetFormbool("register");
            }
            set
            {
                _register = value;
            }
        }
        private bool _register;

        public string content
        {
            get
            {
                return request.Form["message"];
            }
            set
            {
                _content = value;
            }
        }
        private string _content;
        #endregion
    }
}
