/*
 * Single-article view driven by FirstContentPresenter through IFirstContentView, with the article
 * ID taken from the ID query parameter. After the presenter runs, a null contentList or a false
 * articleView replaces the control with an error. Otherwise the list is bound to singleArticleRP,
 * and the comment form follows commentView and gets the comment action. The row handler builds
 * HTML strings for title, label, body, feed URLs and font-size links, plus a comment toolbar when
 * comments exist.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using WELLEVAN.Entity;
using WELLEVAN.Resources;
using WELLEVAN.Web;
using WELLEVAN.Web.UI;
using WELLEVAN.Views;

namespace WELLEVAN.Control
{
    public partial class firstContent : BaseUserControl, IFirstContentView
    {
       
        #region 成员变量

        private FirstContentPresenter _presenter;

        /// <summary>
        /// Filled through the view properties while the presenter runs; Page_Load reads them
        /// afterwards.
        /// </summary>
        private IList<Article> _contentList;
        private bool _commentView;
        private bool _articleView;
         

        #endregion

        #region 属性

         

        public int articleID
        {
            get { return RequestWrapper.GetQueryInt("ID"); }
        }

        #endregion

        #region IFirstContentView 成员

        /// <summary>
        /// Created once and reused, with View set back to this control on every access.
        /// </summary>
        public FirstContentPresenter Presenter

        {
            get
            {
                if (_presenter == null)
                {

                    _presenter = new FirstContentPresenter();
                }

                _presenter.View = this;
                return _presenter;
            }
        }

        #endregion

        #region 界面初始化

        private void PresenterInit()
        {
            // OnViewInitialized runs only on the first request; OnViewLoaded runs on every
            // request.
            if (!IsPostBack)
            {
               Presenter.OnViewInitialized();
            }

             Presenter.OnViewLoaded();
        }

        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            PresenterInit();

            // Checked after PresenterInit so values set through the view are in place; a missing
            // article is reported before the permission check.
            if (contentList == null)
            {
                ShowError("日志不存在");
                return;
            }

            if (!articleView)
            {
                ShowError("你没有阅读此日志的权限.");
                return;
            }
            BindArticle();
            // The form's visibility follows the final commentView value, and the form is given
            // MessageType.Comment as its action.
            commentForm1.Visible = commentView;
            commentForm1.Action = MessageType.Comment;
        }

       
       
        private void BindArticle()
        {
            singleArticleRP.DataSource = contentList;
            singleArticleRP.DataBind();
        }



        #region 文章列表格式化

        protected override void OnInit(EventArgs e)
        {
            // Attached during Init, before Page_Load binds the repeater.
            singleArticleRP.ItemDataBound += singleArticleRP_ItemDataBound;

            base.OnInit(e);
        }

        private void singleArticleRP_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data rows carry an Article as DataItem, so only they are formatted.
            if (e.Item.ItemType == ListItemType.Item ||
                e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Article item = (Article)e.Item.DataItem;
                Literal title = (Literal)e.Item.FindControl("articleTitle");
                title.Text = RenderTitle(item);
                Literal label = (Literal)e.Item.FindControl("articleLabel");
                label.Text = RenderLabel(item);
                Literal content = (Literal)e.Item.FindControl("articleContent");
                content.Text = RenderNormalContent(item);

                Literal urls = (Literal)e.Item.FindControl("articleUrls");
                urls.Text = RenderUrls(item);
                Literal fontsize = (Literal)e.Item.FindControl("articleFontsize");
                fontsize.Text = RenderFontSize();
                // The comment toolbar is filled only when the article has comments; otherwise the
                // commentTop Literal keeps its markup default.
                if (item.CommentCount > 0)
                {
                    Literal commentTop = (Literal)e.Item.FindControl("commentTop");
                    commentTop.Text = RenderCommentTop(item);

                }
            }
        }

        protected string RenderTitle(Article item)

        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ArticleViewHelp.RenderSelectedAndLocked(item));
            sb.Append("<h4>");
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">", urlFormats.ArticleConent(item.ArticleID));
            if (item.IsTop)
            {
                sb.Append("<span>[置顶]</span>");
            }
            sb.Append(HttpUtility.HtmlEncode(item.Title));
            sb.Append("</a>");
            sb.Append("</h4>");

            // A hidden input with id logID carries the article ID for client script.
            sb.AppendFormat("<input type=\"hidden\" id=\"logID\" value=\"{0}\" />", item.ArticleID);
            return sb.ToString().Trim();
        }

        protected string RenderFontSize()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(lang["font_size"] + ":");
            // The links call setFontSize with 14, 11 and 9 for large, medium and small; unlike the
            // other renderers, the result is not trimmed.
            sb.AppendFormat("<a href=\"javascript:setFontSize(14)\" title=\"{0}:{1}\">{1}</a>",
                lang["font_size"], lang["large"]);
            sb.Append("| ");
            sb.AppendFormat("<a href=\"javascript:setFontSize(11)\" title=\"{0}:{1}\">{1}</a>",
                lang["font_size"], lang["medium"]);
            sb.Append("| ");
            sb.AppendFormat("<a href=\"javascript:setFontSize(9)\" title=\"{0}:{1}\">{1}</a>",
                lang["font_size"], lang["small"]);
            return sb.ToString();
        }

        protected string RenderLabel(Article item)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            sb.AppendFormat("{0}| {1}:", item.PostTime.ToString(), lang["author"]);
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">", urlFormats.UserDetail(item.AuthorID));
            sb.Append(HttpUtility.HtmlEncode(item.Author));
            sb.Append("</a>");
            // The IP is appended straight after the author link, with no separator, only when the
            // current user's GroupID is 1. BlogInfo.CurrentUser must be set even for anonymous
            // visitors, because this check always runs.
            if (BlogInfo.CurrentUser.GroupID == 1)
            {
                sb.Append(item.IP);
            }

            sb.Append("]");
            // Update and delete links from ArticleViewHelp are added only for signed-in users.
            if (Request.IsAuthenticated)
            {
                sb.Append(ArticleViewHelp.RenderUpdateAndDelete(item));
            }

            return sb.ToString().Trim();
        }

        public string RenderNormalContent(Article item)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(item.Content1);
            // EditMark holds two parts joined by "$|$"; for "x$|$y", editarr is {"x","y"}, giving
            // the edited-by caption, encoded x, the at caption and then y unencoded. EditMark must
            // not be null, and a non-empty value without the separator throws on editarr[1].
            if (item.EditMark.Length > 0)
            {
                string[] separator = { "$|$" };
                string[] editarr = item.EditMark.Split(separator, StringSplitOptions.None);
                sb.AppendFormat(
                    "<div class=\"editmark\">[{0}{1}{2}{3}]</div>",
                    lang["edited_by"], HttpUtility.HtmlEncode(editarr[0]), lang["at"], editarr[1]);
            }
            return sb.ToString();
        }

        public string RenderUrls(Article item)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(
                "<img src=\"/styles/default/images/rss_comment.png\" class=\"meta-button\" alt=\"{0}\" />",
                lang["comment_feed"]);
            // The comment feed URL is always shown, appended directly onto BaseUrl with no
            // separator added.
            sb.AppendFormat("<b>{0}:</b> {1}feed.aspx?q=comment&id={2}"
                , lang["comment_feed"], BaseUrl,
                item.ArticleID);
            // The trackback URL appears only when incoming trackbacks are enabled (value 1), the
            // article is not locked, and Mode is below 4.
            if (BlogInfo.EnableTrackbackIn == 1 && !item.Locked && item.Mode < 4)
            {
                sb.Append(
                    "<br /><img src=\"/styles/default/images/utf8.png\" class=\"meta-button\" alt=\"UTF-8 Encoding\" />");
                sb.AppendFormat("<b>{0}:</b>{1}trackback.aspx?q=comment&id={2}",
                    lang["trackback_url"],
                    BaseUrl,
                    item.ArticleID);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds a toolbar of client links: toggleComments with the flag pairs (true,true),
        /// (true,false) and (false,true), then toggleOrder, then the view count as plain text.
        /// </summary>
        public string RenderCommentTop(Article item)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<div id=\"commentTop\" class=\"comment-top\">");
            sb.AppendFormat("{0}:",lang["view_mode"] );
            sb.AppendFormat("<a href=\"javascript:toggleComments(true,true);\">{0}</a> |",lang["show_all"]);
            sb.AppendFormat("<a href=\"javascript:toggleComments(true,false);\">{0}:{1}</a> |",lang["comments"], item.CommentCount);
            sb.AppendFormat("<a href=\"javascript:toggleComments(false,true);\">{0}:{1}</a> |",lang["trackbacks"], item.TrackBackCount);
            sb.AppendFormat("<a href=\"javascript:toggleOrder();\">{0}</a> |",lang["toggle_order"]);
            sb.AppendFormat("{0}:{1}",lang["views"], item.ViewCount);
            sb.Append("</div>");
            return sb.ToString();
        }


        #endregion

        /// <summary>
        /// Page_Load treats a null value here as the error case.
        /// </summary>
        public IList<Article> contentList
        {
            get { return _contentList; }
            set
            {
                _contentList = value; 
               
            }
        }

        /// <summary>
        /// 评论可见性
        /// </summary>
        public bool commentView
        {
            get { return _commentView; }
            // The setter also sets commentForm1.Visible, so it needs the child controls to exist
            // already.
            set
            {
                _commentView = value;
                commentForm1.Visible = _commentView;
            }
        }

        /// <summary>
        /// 日志可见性
        /// </summary>
        public bool articleView
        {
            get { return _articleView; }
            set { _articleView = value; }
        }
    }
}
