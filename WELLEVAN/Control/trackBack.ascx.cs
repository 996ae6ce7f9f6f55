/*
 * Lists an article's trackbacks in a paged repeater, acting as the view for TrackBackPresenter
 * through ITrackBackView and IErrorView. The presenter is created lazily and given this control.
 * tbList, catID and logID are the members the view exposes to it. After the presenter has run,
 * DataHelp.GetTrackBack binds tbList through AspNetPager1 on the first request and again when the
 * page changes. Rendertrackback then turns each row into HTML, adding a delete link for the
 * article's author or users with enough delete power.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

using WELLEVAN.Entity;
using WELLEVAN.Data;
using WELLEVAN.Views;
using WELLEVAN.Web;

namespace WELLEVAN.Control
{
    public class trackBack : BaseUserControl,ITrackBackView,IErrorView
    {
        private TrackBackPresenter _presenter;
        private List<TrackBack> _tblist;
        private int _catID;
        private int _logID;
        private string _errorMsg;
        private string[] _errorMsgs;
        protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
        protected Repeater trackbackList;
        protected Wuqi.Webdiyer.AspNetPager AspNetPager2;

        protected override void OnInit(EventArgs e)
        {
            // Attached in OnInit so the handler is in place before any binding in OnLoad or in the
            // pager event.
            trackbackList.ItemDataBound += new RepeaterItemEventHandler(trackbackList_ItemDataBound);
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
                // OnViewInitialized runs on the first request only and OnViewLoaded runs on every
                // request. Both run before BindTrackBack, which binds whatever tbList holds at
                // that point.
                if (!IsPostBack)
                    Presenter.OnViewInitialized();
                Presenter.OnViewLoaded(); 

            if (!IsPostBack)
            {
                BindTrackBack();
            }
            base.OnLoad(e);
        }

        private void BindTrackBack()
        {
            DataHelp.GetTrackBack(this.AspNetPager1, trackbackList, tbList);
        }

        /// <summary>
        /// Rebinds with tbList as it stands after this request's presenter calls, letting the pager
        /// show the newly chosen page.
        /// </summary>
        protected void AspNetPager1_PageChanged(object src, EventArgs e)
        {
            BindTrackBack();
        }

        private void trackbackList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data rows carry a TrackBack; header, footer and separator rows are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                TrackBack item = e.Item.DataItem as TrackBack;

                Literal content = (Literal)e.Item.FindControl("content");
                 content.Text = Rendertrackback(item);
            }
        }
        /// <summary>
        /// Builds one trackback box. Url, Title, BlogName, IP, Excerpt and the article title go
        /// through HtmlEncode. Time and the generated URLs are inserted as they are.
        /// </summary>
        public string Rendertrackback(TrackBack tb)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<div class=\"trackbackbox\">");
            sb.Append("<div class=\"trackbackbox-title\">");
            sb.Append("<img src=\"/styles/default/images/icon_trackback.gif\" alt=\"引用\" />");
            sb.AppendFormat("<b><a href=\"{0}\" title=\"{1}\" target=\"_blank\">{1}</a></b>",
                HttpUtility.HtmlEncode(tb.Url),
                HttpUtility.HtmlEncode(tb.Title));
            sb.Append("<div class=\"trackbackbox-label\">");
            sb.AppendFormat("[  {0} | {1} | {2} ]&nbsp;",
                HttpUtility.HtmlEncode(tb.BlogName),
                tb.Time.ToString(),
                HttpUtility.HtmlEncode(tb.IP));
            // Shown when the viewer wrote the article or Power.Delete is above 2. For example, a
            // Delete value of 3 shows the icon on every trackback, while 2 shows it only on the
            // viewer's own articles.
            if( tb.Article.AuthorID == BlogInfo.CurrentUser.UserID || Power.Delete > 2 )
                sb.AppendFormat("<a href=\"#\" onclick=\"{0}\"><img src=\"/styles/default/images/icon_del.gif\" alt=\"删除\"></a>", urlFormats.TrackBackDeleteUrl(tb.ID));
            sb.Append("</div></div>");
            sb.Append("<div class=\"trackbackbox-content\">");
            sb.Append(HttpUtility.HtmlEncode(tb.Excerpt));
            sb.Append("<br /><br />");
            sb.AppendFormat("<a href=\"{0}\">&raquo; {1}</a>",reUrlFormats.ArticleConent(tb.LogID),HttpUtility.HtmlEncode(tb.Article.Title));
            sb.Append("</div></div>");
            return sb.ToString();
        }
        /// <summary>
        /// Created on first use, and View is reassigned on every access so the presenter always
        /// points at this control instance.
        /// </summary>
        public TrackBackPresenter Presenter
        {
            get
            {
                if (_presenter == null) 
                    _presenter = new TrackBackPresenter();
                _presenter.View = this;
                return _presenter; 
            }
        }

        public List<TrackBack> tbList
        {
            get { return _tblist; }
            set { _tblist = value; }
        }

        /// <summary>
        /// The getter reads the cat query value as an integer on every access.
        /// </summary>
        public int catID
        {
            get { return RequestWrapper.GetQueryInt("cat"); }
            set { _catID = value; }
        }

        /// <summary>
        /// The getter reads the id query value on every access, so it is the article id of the
        /// current URL.
        /// </summary>
        public int logID
        {
            get { return RequestWrapper.GetQueryInt("id"); }
            set { _logID = value; }
        }


        #region IErrorView Members

        public void ShowErrorMsg(string error)
        {
        }

        public string ErrorMsg
        {
            get
            {
                return _errorMsg;
            }
            set
            {
                _errorMsg = value;
            }
        }

        public string[] ErrorMsgs
        {
            get
            {
                return _errorMsgs;
            }
            set
            {
                _errorMsgs = value;
            }
        }

        #endregion
    }
}
