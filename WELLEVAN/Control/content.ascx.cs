/*
 * Article list control driven by ContentPresenter through IContentView. It shows articles in a
 * normal mode (title, label, body and footer per article) or a list mode (one table row per
 * article). The mode comes from a cookie set on each load. BindArticleData picks that mode's page
 * size from BlogInfo, stores the pager's start index and size, runs the presenter, then binds the
 * article collection to the matching repeater. Row handlers build HTML strings, using urlFormats
 * for onclick targets and lang for captions.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Web;
using WELLEVAN.Web.UI;
using WELLEVAN.Resources; 
using WELLEVAN.Views;

namespace WELLEVAN.Control
{
    public partial class content : BaseUserControl, IContentView
    {
        private ContentPresenter _presenter;
        /// <summary>
        /// Paging values copied from AspNetPager1 before the presenter runs.
        /// </summary>
        private int _startIndex;
        private int _pageSize;
        private string _pageUrl;
        /// <summary>
        /// Current page of articles, set through artList, whose setter also updates the pager.
        /// </summary>
        private IPagedCollection<Article> _artList;

        /// <summary>
        /// Created once and reused, with View set back to this control on every access.
        /// </summary>
        public ContentPresenter Presenter
        {
            get
            {
                if (_presenter == null)
                {

                    _presenter = new ContentPresenter();
                }

                _presenter.View = this;
                return _presenter;
            }
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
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

        protected void Page_Load(object sender, EventArgs e)
        {
            // Handlers attached in code are not kept across requests, so they are added on every
            // load, before BindArticleData binds either repeater.
            normalArticleList.ItemDataBound += normalArticleList_ItemDataBound;
            listArticle.ItemDataBound += listArticle_ItemDataBound;
            // The mode cookie is set before BindArticleData, which reads that cookie's Value.
            Cookie.SetModeCookie();
            BindArticleData();

            viewMode.Text = RenderViewMode();

        }

        void listArticle_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data rows are formatted, since header, footer and separator items carry no
            // Article as DataItem.
            if (e.Item.ItemType == ListItemType.Item ||
            e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Article item = ( Article)e.Item.DataItem;
                // The category is looked up by CategoryID for every row, one call per bound
                // article.
                item.Category = CategoryData.GetCategoryByID(item.CategoryID);
                Literal content = (Literal)e.Item.FindControl("content");
                content.Text = RenderListContent(item);

            }
        }

        void normalArticleList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item ||
                e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Article item = (Article)e.Item.DataItem;
                item.Category = CategoryData.GetCategoryByID(item.CategoryID);
                // The normal-mode template must hold Literals named articleTitle, articleLabel,
                // articleContent and articleBottom.
                Literal title = (Literal)e.Item.FindControl("articleTitle");
                Literal label = (Literal)e.Item.FindControl("articleLabel");
                Literal content = (Literal)e.Item.FindControl("articleContent");
                Literal bottom = (Literal)e.Item.FindControl("articleBottom");

                title.Text = RenderNormalTitle(item);
                label.Text = RenderNormalLabel(item);
                content.Text = RenderNormalContent(item);
                bottom.Text = RenderNormalBottom(item);
            }
        }

        #region 格式化查看模式
        /// <summary>
        /// Builds the caption, then two links whose onclick scripts come from ArticleModeUrl for
        /// normal and list, separated by " | ".
        /// </summary>
        public string RenderViewMode()
        {
            StringBuilder sb=new StringBuilder();
            sb.AppendFormat("{0} :", lang["view_mode"]);
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">{1}</a> | ", urlFormats.ArticleModeUrl("normal"), lang["normal"]);
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">{1}</a>", urlFormats.ArticleModeUrl("list"), lang["list"]);
            
            return sb.ToString().Trim();
        }
		#endregion

        #region 普通模式格式化
        /// <summary>
        /// 格式化第一部分
        /// </summary>
        protected string RenderNormalTitle(Article item)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ArticleViewHelp.RenderSelectedAndLocked(item));
            sb.Append("<h4>");
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">", urlFormats.ArticleConent(item.ArticleID));
            // The top marker goes inside the link, before the HTML-encoded title.
            if (item.IsTop)
            {
                sb.Append("<span>[置顶]</span>");
            }
            sb.Append(HttpUtility.HtmlEncode(item.Title));
            sb.Append("</a>");
            // A mode label is added only for modes above EntryPostMode.Public, so a public article
            // shows none.
            if (item.Mode>(int)EntryPostMode.Public)
            {
                sb.AppendFormat("<span class=\"comment-text\">[{0}]</span>",ArticleViewHelp.RenderMode(item));
            }
            sb.Append("</h4>");
		 
            return sb.ToString().Trim();
        }

        protected string RenderNormalLabel(Article item)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            // Post time uses DateTime's default string format; the author name is HTML-encoded
            // inside the user link.
            sb.AppendFormat("{0}| {1}:", item.PostTime.ToString(), lang["author"]);
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">", urlFormats.UserDetail(item.AuthorID));
            sb.Append(HttpUtility.HtmlEncode(item.Author));
            sb.Append("</a>]");
            return sb.ToString().Trim();
        }

        public string RenderNormalContent(Article item)
        {
            // Without view permission, a fixed message is returned in place of the body, so
            // Content1 is not written.
            if (!ArticleViewHelp.checkViewPermission(item))
            {
                return "你没有阅读此日志的权限.";
            }
            if (BlogInfo.EnableContentAutoSplit == 1)
            {
                return item.Content1;
            }

            return item.Content1;
        }

        public string RenderNormalBottom(Article item)
        {
            StringBuilder sb = new StringBuilder();
            // Edit and delete links are added only for signed-in users, ahead of the category
            // link.
            if (Request.IsAuthenticated)
            {
                RenderActionBtn(item, sb);
            }
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">", urlFormats.ArticleCategoryUrl(item.CategoryID));
            sb.AppendFormat("{0}:{1}</a> | ", lang["category"], HttpUtility.HtmlEncode(item.CategoryName));
            // The permalink is a real href from reUrlFormats; the other links keep href at # or
            // #commentbox and act through onclick scripts from urlFormats.
            sb.AppendFormat("<a  href=\"{0}\">{1}</a> | ", reUrlFormats.ArticleConent(item.ArticleID), lang["permalink"]);
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#commentbox\" title=\"评论\">", urlFormats.ArticleConent(item.ArticleID));
            sb.AppendFormat("{0}:{1}</a> | ", lang["comments"], item.CommentCount);
            sb.AppendFormat("<a href=\"#\" onclick=\"{2}\">{0}:{1}</a> | ", lang["trackbacks"], item.TrackBackCount, urlFormats.ArticleTrackBack(item.ArticleID));
            sb.AppendFormat("{0}:{1} ", lang["views"], item.ViewCount);
            return sb.ToString().Trim();
        }

        /// <summary>
        /// 添加修改删除按钮
        /// </summary>
        public void RenderActionBtn(Article item, StringBuilder sb)
        {
            // A link shows when the group's Edit power is above 1 or the current user is the
            // article's author; for example, power 0 with a matching UserID still shows it.
            // BlogInfo.CurrentUser must be set, which callers ensure by calling this only for
            // authenticated requests.
            int edit = BlogInfo.CurrentUser.Group.Power.Edit;

            if (edit > 1 || (edit == 1 && BlogInfo.CurrentUser.UserID == item.AuthorID || BlogInfo.CurrentUser.UserID == item.AuthorID))
            {
                // Each link ends with " | ", so it sits before whatever the caller appends next.
                sb.AppendFormat("<a href=\"/articleManage.aspx?act=edit&id={0}\" title=\"{1}\">", item.ArticleID, lang["edit"]);
                sb.AppendFormat("<img src=\"/styles/default/images/icon_edit.gif\" alt=\"{0}\" /></a> | ", lang["edit"]);
            }
            // Delete follows the same rule, using the group's Delete power.
            int delete =BlogInfo.CurrentUser.Group.Power.Delete;
            if (delete > 1 || (delete == 1 && BlogInfo.CurrentUser.UserID == item.AuthorID)|| BlogInfo.CurrentUser.UserID == item.AuthorID)
            {
                sb.AppendFormat("<a href=\"/articleManage.aspx?act=delete&id={0}\" title=\"{1}\">", item.ArticleID, lang["delete"]);
                sb.AppendFormat("<img src=\"/styles/default/images/icon_del.gif\" alt=\"{0}\" /></a> | ", lang["delete"]);
            }
        }
        #endregion

        #region 列表模式格式化

        /// <summary>
        /// Produces one table row of four cells: category and title links with selected or locked
        /// markers; action links and the author; the short post date; and the comment count link,
        /// followed by trackback and view counts.
        /// </summary>
        public string RenderListContent(Article item)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<tr>");
            sb.Append("<td class=\"listbox-entry\">");
		    sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">[{1}]</a>", urlFormats.ArticleCategoryUrl(item.CategoryID),HttpUtility.HtmlEncode(item.CategoryName));
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">{1}</a>", urlFormats.ArticleConent(item.ArticleID),HttpUtility.HtmlEncode(item.Title));
            sb.Append(ArticleViewHelp.RenderSelectedAndLocked(item));

            sb.Append("</td>");
			sb.Append("<td class=\"listbox-entry\" style=\"word-break: normal;\">");
            if (Request.IsAuthenticated)
            {
                RenderActionBtn(item, sb);
            }
            sb.AppendFormat("<a onclick=\"{0}\" href=\"#\">", urlFormats.UserDetail(item.AuthorID));
            sb.Append(HttpUtility.HtmlEncode(item.Author));
            sb.Append("</a>");
            sb.Append("</td>");
            sb.Append("<td class=\"listbox-entry\" width=\"70\">");
            sb.Append(item.PostTime.ToShortDateString());
            sb.Append("</td>");

            sb.Append("<td class=\"listbox-entry\" width=\"100\">");
            // href javascript:void(0) keeps the browser in place, so only the onclick script acts.
            sb.AppendFormat("<a onclick=\"{0}\" href=\"javascript:void(0)\" title=\"评论\">", urlFormats.ArticleConent(item.ArticleID));
            sb.Append(item.CommentCount);
            sb.AppendFormat("</a> | {0} | {1}</td>", item.TrackBackCount,item.ViewCount);
            sb.Append("</tr>");
            return sb.ToString().Trim();
        }
        #endregion

        /// <summary>
        /// A page change rebinds using the pager's new start index.
        /// </summary>
        protected void AspNetPager1_PageChanged(object src, EventArgs e)
        {
            BindArticleData();
        }
        public void BindArticleData()
        {

            // Normal mode uses ArticlePerPageNormal; any other cookie value uses
            // ArticlePerPageList.
            if (Request.Cookies[StateKey.ArticleModeCookieKey].Value == "normal")
            {
                AspNetPager1.PageSize = BlogInfo.ArticlePerPageNormal;
            }
            else
            {
                AspNetPager1.PageSize = BlogInfo.ArticlePerPageList;
            }
            // startIndex and pageSize are stored before PresenterInit, so they are already set
            // when the presenter works with this view.
            startIndex = AspNetPager1.StartRecordIndex;
            pageSize = AspNetPager1.PageSize;
            PresenterInit();
            // Only the repeater for the current mode gets artList; the other repeater stays
            // unbound.
            if (Request.Cookies["articleMode"].Value == "normal")
            {
                normalArticleList.DataSource = artList;
                normalArticleList.DataBind();
            }
            else
            {
                listArticle.DataSource = artList;
                listArticle.DataBind();
            }


        }

        /// <summary>
        /// The query-string readers for category (catID), user, date, selected, search text q and
        /// tag are read on every access.
        /// </summary>
        public int cat
        {
            get { return RequestWrapper.GetQueryInt("catID"); }
        }

        public int user
        {
            get { return RequestWrapper.GetQueryInt("user"); }
        }

        public string date
        {
            get { return RequestWrapper.GetQueryString("date"); }

        }

        public string selected
        {
            get { return RequestWrapper.GetQueryString("selected"); }
        }

        public int startIndex
        {
            get { return _startIndex; }
            set { _startIndex = value; }
        }

        public int pageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        /// <summary>
        /// Only stores the value; the pager takes it when artList is assigned, so pageUrl must be
        /// set first for the rewrite pattern to apply.
        /// </summary>
        public string pageUrl
        {
            get { return _pageUrl; }
            set
            {
                _pageUrl = value;

            }
        }

        public IPagedCollection<Article> artList
        {
            get
            {
                return _artList;
            }
            set
            {
                // Setting the list also sets the pager's record count from MaxItems and turns on
                // URL rewriting with pageUrl; a null value throws when MaxItems is read.
                _artList = value;
                AspNetPager1.RecordCount = artList.MaxItems;
                AspNetPager1.EnableUrlRewriting = true;
                AspNetPager1.UrlRewritePattern = pageUrl;
            }
        }

        public string q
        {
            get { return RequestWrapper.GetQueryString("q"); }
        }

        public string tag
        {
            get { return RequestWrapper.GetQueryString("tag"); }
        }

       
    }
}
