/*
 * Shows an article's comments through an ArticleCommentPresenter. Binding is triggered by the
 * CommentList setter, not by Page_Load: a non-empty list binds the repeater, and an empty one
 * fills noComment with a localized message box. Page_Load only drives the presenter, initialising
 * it on the first request and loading it every time. artID comes from the "ID" query value.
 */
namespace WELLEVAN.Control
{
    using WELLEVAN.Entity;
    using WELLEVAN.Views;
    using WELLEVAN.Web;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class commentList : BaseUserControl, IArticleCommentView
    {
        private IList<Comment> _commentList;
        private ArticleCommentPresenter _presenter;
        protected Repeater comment;
        protected Literal noComment;

        /// <summary>
        /// The handler is attached each time this runs, just before DataBind so every row goes
        /// through it.
        /// </summary>
        private void BindComment()
        {
            this.comment.ItemDataBound += new RepeaterItemEventHandler(this.comment_ItemDataBound);
            this.comment.DataSource = this.CommentList;
            this.comment.DataBind();
        }

        /// <summary>
        /// Puts the HTML from ViewHelp.RenderComment for the row's comment into the row's content
        /// literal.
        /// </summary>
        private void comment_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Literal literal = (Literal) e.Item.FindControl("content");
            Comment dataItem = (Comment) e.Item.DataItem;
            literal.Text = this.RenderComment(dataItem);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.PresenterInit();
        }

        private void PresenterInit()
        {
            if (!base.IsPostBack)
            {
                this.Presenter.OnViewInitialized();
            }
            this.Presenter.OnViewLoaded();
        }

        public string RenderComment(Comment item)
        {
            return ViewHelp.RenderComment(item);
        }

        /// <summary>
        /// Wraps the "no_comment" text from the language table in the comment wrapper and
        /// no-comment box divs.
        /// </summary>
        public string RenderNoComment()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<div class=\"comment-wrapper\">");
            sb.AppendFormat("<div class=\"no-comment-box\">{0}</div>", this.lang["no_comment"]);
            sb.Append("</div>");
            return sb.ToString();
        }

        public int artID
        {
            get
            {
                return RequestWrapper.GetQueryInt("ID");
            }
        }

        public IList<Comment> CommentList
        {
            get
            {
                return this._commentList;
            }
            // The value must not be null, since Count is read straight away; each assignment binds
            // or shows the empty message at once.
            set
            {
                this._commentList = value;
                if (this._commentList.Count > 0)
                {
                    this.BindComment();
                }
                else
                {
                    this.noComment.Text = this.RenderNoComment();
                }
            }
        }

        /// <summary>
        /// Created once per control instance; View is reassigned to this on every access.
        /// </summary>
        public ArticleCommentPresenter Presenter
        {
            get
            {
                if (this._presenter == null)
                {
                    this._presenter = new ArticleCommentPresenter();
                }
                this._presenter.View = this;
                return this._presenter;
            }
        }
    }
}
