/*
 * Comment list control that works with CommentListPresenter through ICommentListView. The
 * presenter runs on each load; after that the control either refuses comments with an error box or
 * binds them through DataHelp into the repeater and pager. Each repeater row is turned into HTML
 * by ViewHelp, and page changes rebind the list.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using WELLEVAN.Data;
using WELLEVAN.Entity;
using WELLEVAN.Resources;
using WELLEVAN.Web;
using WELLEVAN.Web.UI;
using WELLEVAN.Views;

namespace WELLEVAN.Control
{
    /// <summary>
    /// 评论列表
    /// </summary>
    public partial class comment : BaseUserControl, ICommentListView
    {
        /// <summary>
        /// 成员变量
        /// </summary>
        private CommentListPresenter _presenter;

        private List<Comment> _commentList;

        private bool _enableComment;

        private string _pageUrl;


        /// <summary>
        /// Created once and reused, with View set back to this control on every access.
        /// </summary>
        public CommentListPresenter Presenter
        {
            get
            {
                if (_presenter == null)
                {

                    _presenter = new CommentListPresenter();
                }

                _presenter.View = this;
                return _presenter;
            }
        }

        /// <summary>
        /// OnViewInitialized runs only on the first request, while OnViewLoaded runs on every
        /// request, postbacks included.
        /// </summary>
        private void PresenterInit()
        {
            if (!IsPostBack)
            {
                Presenter.OnViewInitialized();
            }

            Presenter.OnViewLoaded();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            
            PresenterInit();

            // EnableComment is checked after PresenterInit, so any value set through the view
            // during the presenter calls is already in place. When it is false, the children are
            // replaced by the error box and nothing is bound.
            if (!EnableComment)
            {
                 ShowError("禁用评论");
                 return;
            }
            // Postbacks skip binding here; the pager's PageChanged handler rebinds instead.
            if (!IsPostBack)
            {
                BindComment();
               
            }
        }
         
        private void BindComment()
        {
			DataHelp.GetComment(AspNetPager1,commentList,CommentList);
        }
		
        #region 评论列表格式化

        /// <summary>
        /// Attached during Init, before Page_Load or the pager handler binds the repeater.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            commentList.ItemDataBound +=commentList_ItemDataBound;

            base.OnInit(e);
        }

        private void commentList_ItemDataBound(object sender, 
            System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
                // Each row template must hold a Literal with ID content; it receives the comment
                // HTML from ViewHelp.
                Literal content = (Literal)e.Item.FindControl("content");
                Comment item = (Comment)e.Item.DataItem;
                content.Text = RenderComment(item);
        }

        public string RenderComment(Comment item)

        {

            return ViewHelp.RenderComment(item);
        }
		
		 

        #endregion

        #region AspNetPager1_PageChanged分页事件
        protected void AspNetPager1_PageChanged(object src, EventArgs e)
        {
            BindComment();
        }
        #endregion

        #region 成员属性

        public List<Comment> CommentList
        {
            get { return _commentList; }
            set { _commentList = value; }
        }

        public bool EnableComment
        {
            get { return _enableComment; }
            set { _enableComment = value; }
        }

        /// <summary>
        /// Read from the cat and user query parameters on every access.
        /// </summary>
        public int catID
        {
            get { return RequestWrapper.GetQueryInt("cat"); }
        }


        public int userID
        {
            get { return RequestWrapper.GetQueryInt("user"); }
        }

        public string pageUrl
        {
            get { return _pageUrl; }
            // Setting the page URL also turns on URL rewriting in the pager and uses the value as
            // its rewrite pattern.
            set
            {
                _pageUrl = value;
                AspNetPager1.EnableUrlRewriting = true;
                AspNetPager1.UrlRewritePattern = _pageUrl;
            }
        }

        

        #endregion
    }
}
