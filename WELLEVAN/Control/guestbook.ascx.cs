/*
 * Guestbook view driven by a GuestBookPresenter, initialised on the first request and loaded on
 * every request. EnableGBook then decides between an error message and the list. When it is
 * enabled, the comment form is switched to guestbook mode and the paged list is bound through
 * DataHelp.GetGuestBook on the first load and on each pager change. Each entry's HTML is built in
 * RenderGBookContent, with edit and delete links added only for authenticated requests that have a
 * current user.
 */
namespace WELLEVAN.Control
{
    using WELLEVAN;
    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using WELLEVAN.Provider;
    using WELLEVAN.Text;
    using WELLEVAN.Views;
    using WELLEVAN.Web;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Wuqi.Webdiyer;

    public class guestbook : BaseUserControl, IGuestBookView
    {
        protected commentForm commentForm1;
        private bool _enableGBook;
        private List<GuestBook> _gbookList;
        private GuestBookPresenter _presenter;
        protected AspNetPager AspNetPager1;
        protected Repeater guestBookList;
        protected AspNetPager AspNetPager2;

        private void BindGBook()
        {
            DataHelp.GetGuestBook(this.AspNetPager1, this.guestBookList, this.GBookList);
        }

        /// <summary>
        /// Wiring the handler in OnInit puts it in place before both the first-load bind and any
        /// pager-change bind.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.guestBookList.ItemDataBound += new RepeaterItemEventHandler(this.guestBookList_ItemDataBound);
            base.OnInit(e);
        }

        private void guestBookList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                GuestBook dataItem = (GuestBook) e.Item.DataItem;
                Literal literal = (Literal) e.Item.FindControl("content");
                literal.Text = this.RenderGBookContent(dataItem);
            }
        }

        private void LoadFromAssembly()
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                this.Presenter.OnViewInitialized();
            }
            this.Presenter.OnViewLoaded();
            // EnableGBook is read only after both presenter calls.
            if (!this.EnableGBook)
            {
                base.ShowError("禁用留言板");
            }
            else
            {
                this.commentForm1.Action = MessageType.GusetBook;
                if (!base.IsPostBack)
                {
                    this.BindGBook();
                }
            }
        }

        protected void AspNetPager1_PageChanged(object src, EventArgs e)
        {
            this.BindGBook();
        }

        /// <summary>
        /// Names of anonymous entries (UserID 0) are HTML-encoded and get a trailing "*".
        /// Registered names become a link whose onclick is urlFormats.UserDetail for that user.
        /// Post time and IP appear in brackets, and the content is converted from UBB to HTML.
        /// </summary>
        public string RenderGBookContent(GuestBook item)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<div id=\"guestbook{0}\" class=\"gbbox\">", item.GuestBookID);
            sb.Append("<div class=\"gbbox-content\">");
            sb.Append("<div class=\"gbbox-title\">");
            if (item.UserID == 0)
            {
                sb.Append(System.Web.HttpUtility.HtmlEncode(item.UserName) + "*");
            }
            else
            {
                sb.AppendFormat("<a onclick='{1}' href='#'>{0}</a>", System.Web.HttpUtility.HtmlEncode(item.UserName), this.urlFormats.UserDetail(item.UserID));
            }
            sb.Append("<div class=\"gbbox-label\">");
            sb.AppendFormat("[{0} | {1}] ", item.PostTime, item.IP);
            if (base.Request.IsAuthenticated)
            {
                this.RenderActionBtn(item, sb);
            }
            sb.Append("</div></div>");
            sb.Append(HtmlHelper.UBBToHTML(item.Content));
            sb.Append("</div></div>");
            return sb.ToString();
        }

        /// <summary>
        /// Adds the edit link when CanEdit allows it. The delete link appears when the Delete level
        /// is above 1 or the current user wrote the entry. Because the last test covers the level-1
        /// case alone, authors always get it, while others need level 2 or more. For example, level
        /// 0 and author gives a link, level 1 and not author gives none, and level 2 always gives
        /// one.
        /// </summary>
        public void RenderActionBtn(GuestBook item, StringBuilder sb)
        {
            if (BlogInfo.CurrentUser != null)
            {
                if (this.CanEdit(item))
                {
                    sb.AppendFormat("<a href=\"/gbook.aspx?act=edit&amp;id={0}\" title=\"{1}\">", item.GuestBookID, this.lang["edit"]);
                    sb.AppendFormat("<img src=\"/styles/default/images/icon_edit.gif\" alt=\"{0}\" /></a> ", this.lang["edit"]);
                }
                int delete = Power.Delete;
                if ((delete > 1) || ((delete == 1) && (BlogInfo.CurrentUser.UserID == item.UserID)) || (BlogInfo.CurrentUser.UserID == item.UserID))
                {
                    sb.AppendFormat("<a onclick=\"{0}\" href=\"javascript:void(0)\" title=\"{1}\">", this.urlFormats.GuestBookDeleteUrl(item.GuestBookID), this.lang["delete"]);
                    sb.AppendFormat("<img src=\"/styles/default/images/icon_del.gif\" alt=\"{0}\" /></a>", this.lang["delete"]);
                }
            }
        }

        /// <summary>
        /// Same rule as delete, using the Edit level: above 1, or the current user wrote the entry.
        /// BlogInfo.CurrentUser must not be null; RenderActionBtn checks this before calling.
        /// </summary>
        public bool CanEdit(GuestBook item)
        {
            int edit = Power.Edit;
            return (edit > 1) || ((edit == 1) && (BlogInfo.CurrentUser.UserID == item.UserID)) || (BlogInfo.CurrentUser.UserID == item.UserID);
        }

        public GuestBookPresenter Presenter
        {
            get
            {
                if (this._presenter == null)
                {
                    this._presenter = new GuestBookPresenter();
                }
                this._presenter.View = this;
                return this._presenter;
            }
        }

        public List<GuestBook> GBookList
        {
            get
            {
                return this._gbookList;
            }
            set
            {
                this._gbookList = value;
            }
        }

        public bool EnableGBook
        {
            get
            {
                return this._enableGBook;
            }
            set
            {
                this._enableGBook = value;
            }
        }
    }
}
