/*
 * Lists comments for the view and carries out the comment action's select, insert, update and
 * delete. Each action handler loads a comment by the action's key ID and raises a static
 * before-event. It then runs a validator whose success callback does the data work and whose error
 * callback throws, and finally raises the after-event. Because the error callback throws, a
 * refused operation leaves the handler with an exception and the after-event is not raised. The
 * events are static, so a subscriber hears every presenter instance.
 */
using System;
using System.Collections.Generic;
using System.Web;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Resources;
using WELLEVAN.Security;
using WELLEVAN.Text;
using WELLEVAN.Validate;
using WELLEVAN.Web;
using System.Web.UI.WebControls;
using WELLEVAN.Views;

namespace WELLEVAN.Views
{
    /// <summary>
    /// 评论类的MVP,封装了关于评论的全部操作
    /// 注意这里选择类型是ICommentListView,是因为comment的浏览类型是一个列表
    /// 跟这里选择类型是ICommentAction有区别
    /// </summary>
    public class CommentListPresenter : Presenter<ICommentListView, ICommentAction<Comment>>
    {
        #region 变量事件 event
        /// <summary>
        /// Read once per presenter instance, when it is constructed.
        /// </summary>
        User currentUser = BlogInfo.Instance().CurrentUser;
        Right power = BlogInfo.Instance().CurrentUser.Group.Power;
        Dictionary<string, string> lang = Language.Instance().getLanguage();

        public static event EventHandler<CommentInsertEventArgs> Inserting;
        public static event EventHandler<CommentInsertEventArgs> Inserted;
        public static event EventHandler<CommentDeleteEventArgs> Deleteing;
        public static event EventHandler<CommentDeleteEventArgs> Deleted;
        public static event EventHandler<CommentUpdateEventArgs> Updateing;
        public static event EventHandler<CommentUpdateEventArgs> Updated;
        public static event EventHandler<CommentSelectEventArgs> Selecting;
        public static event EventHandler<CommentSelectEventArgs> Selected;

        static CallError ShowError;
        static CallError databaseError;
        static CallError insertError;
        static CallError deleteError;
        #endregion

        #region 外部接口
        protected virtual void OnSelecting(CommentSelectEventArgs e)
        {
            if (Selecting != null)
            {
                Selecting(this, e);
            }
        }
        protected virtual void OnSelected(CommentSelectEventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, e);
            }
        }

        protected virtual void OnDeleteing(CommentDeleteEventArgs e)
        {
            if (Deleteing != null)
            {
                Deleteing(this, e);
            }
        }
        protected virtual void OnDeleted(CommentDeleteEventArgs e)
        {
            if (Deleted != null)
            {
                Deleted(this, e);
            }
        }
        protected virtual void OnUpdateing(CommentUpdateEventArgs e)
        {
            if (Updateing != null)
            {
                Updateing(this, e);
            }
        }
        protected virtual void OnUpdated(CommentUpdateEventArgs e)
        {
            if (Updated != null)
            {
                Updated(this, e);
            }
        }
        protected virtual void OnInserting(CommentInsertEventArgs e)
        {
            if (Inserting != null)
            {
                Inserting(this, e);
            }
        }
        protected virtual void OnInserted(CommentInsertEventArgs e)
        {
            if (Inserted != null)
            {
                Inserted(this, e);
            }
        }
        #endregion

        #region 上下文流程
        public override void OnViewLoaded()
        {
            // With comments disabled, the view is left untouched: EnableComment keeps its value
            // and no list is loaded.
            if (BlogInfo.Instance().EnableComment == 0)
                return;

            View.EnableComment = true;
            DataList();
        }

        private void DataList()
        {
            // Filters apply in turn: category, then author, then hidden categories. Each FindAll
            // returns a new list.
            List<Comment> comments = CommentData.GetPageComment();
            if (View.catID > 0)
            {
                comments = comments.FindAll(delegate(Comment c)
                {
                    return c.Article.CategoryID == View.catID;
                });
                // The {0} stays as a format placeholder for the view to fill. With catID 3 this
                // becomes javascript:WELLEVANPage.CommentCall('{0}','cat',3).
                View.pageUrl = "javascript:WELLEVANPage.CommentCall('{0}','cat'," + View.catID + ")";
            }
            if (View.userID > 0)
            {
                comments = comments.FindAll(delegate(Comment c)
                {
                    return c.AuthorID == View.userID;
                });
                // When both a category and a user are set, this user link replaces the category
                // link.
                View.pageUrl = "javascript:WELLEVANPage.CommentCall('{0}','user'," + View.userID + ")";
            }
            // Only viewers with a View level below 2 are filtered here.
            if (currentUser.Group.Power.View < 2)
            {
                List<Category> cate = CategoryData.GetCategory();
                foreach (Category c in cate)
                {   //如果分类是隐藏的，取出非作者的留言
                    if (c.Hidden)
                        comments = comments.FindAll(delegate(Comment cm)
                        {
                            return cm.Article.Mode == (int)EntryPostMode.Public &&
                            cm.Article.CategoryID != c.CategoryID;
                        });
                }
            }
            View.CommentList = comments;
        }
        #endregion

        #region action流程
        public override void OnActionLoaded()
        {
            base.OnActionLoaded();
            this.Action.DataSelectSingle += new EventHandler(Action_DataSelectSingle);
            this.Action.DataInsert += new EventHandler(Action_DataInsert);
            this.Action.DataUpdate += new EventHandler(Action_DataUpdate);
            this.Action.DataDelete += new EventHandler(Action_DataDelete);
        }

        void Action_DataDelete(object sender, EventArgs e)
        {
            Comment comm = CommentData.GetCommentByID(Action.keyID);
            // Deleteing fires before validation, so its handlers run even if the delete is then
            // refused.
            OnDeleteing(new CommentDeleteEventArgs(comm));
            CommentValidate cv = new CommentValidate(WELLEVAN.Action.delete, Action.keyID);
            cv.Validate
                (comm, 
                delegate {
                    CommentData.DeleteCommentByID(Action.keyID);
                }, 
                delegate(string error) {
                    throw new Exception(error);
                }
                );
            OnDeleted(new CommentDeleteEventArgs(comm));
        }

        void Action_DataUpdate(object sender, EventArgs e)
        {
            Comment comm = CommentData.GetCommentByID(Action.keyID);
            OnUpdateing(new CommentUpdateEventArgs(comm));
            // Update rules are checked against the stored comment, while the save writes the
            // action's edited Entity.
            CommentValidate cv = new CommentValidate(WELLEVAN.Action.update, Action.keyID);
            cv.Validate
               (comm,
               delegate
               {
                   // The posted scode field goes through the security code check before anything
                   // is written.
                   StringSecurity.CheckSecurityCode(RequestWrapper.GetFormString("scode"));
                   // The edit mark is the editor's user name, then the separator $|$, then the
                   // current local time as text.
                   Action.Entity.EditMark = BlogInfo.Instance().CurrentUser.UserName
                       + "$|$" + System.DateTime.Now.ToString();
                   Action.Entity.IP = RequestWrapper.IP;
                   CommentData.UpdateComment(Action.Entity);
               },
               delegate(string error)
               {
                   throw new Exception(error);
               }
               );
            OnUpdated(new CommentUpdateEventArgs(comm));
        }

        void Action_DataSelectSingle(object sender, EventArgs e)
        {
            Comment comm = CommentData.GetCommentByID(Action.keyID);
            OnSelecting(new CommentSelectEventArgs(comm));
            // Selecting a single comment is validated with the update action.
            CommentValidate cv = new CommentValidate(WELLEVAN.Action.update, Action.keyID);
            cv.Validate
                (comm,
                delegate
                {
                    Action.Entity = comm;
                },
                delegate(string error)
                {
                    throw new Exception(error);
                }
                );
            OnSelected(new CommentSelectEventArgs(comm));
        }

        void Action_DataInsert(object sender, EventArgs e)
        {
            // The comment looked up by key ID is used only for the Inserting and Inserted events.
            // The new comment itself is Action.Entity.
            Comment comm = CommentData.GetCommentByID(Action.keyID);
            OnInserting(new CommentInsertEventArgs(comm));
            // Authenticated posters are recorded by user ID, and anonymous ones get 0.
            if (HttpContext.Current.Request.IsAuthenticated)
            {
                Action.Entity.AuthorID = BlogInfo.Instance().CurrentUser.UserID;
            }
            else
            {
                Action.Entity.AuthorID = 0;
            }
            // The action must also implement ICommentFormView, or this cast throws
            // InvalidCastException.
            CommentAddValidate cv = new CommentAddValidate((ICommentFormView)Action, Action);
            cv.Validate
                (
                delegate
                {
                    CommentData.InsertComment(Action.Entity);
                },
                delegate(string error)
                {
                    throw new Exception(error);
                }
                );
            OnInserted(new CommentInsertEventArgs(comm));
        }
        #endregion
    }
}
