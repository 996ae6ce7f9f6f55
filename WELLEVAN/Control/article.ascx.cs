/*
 * Article editor view driven by a PostArticlePresenter through the events it raises. On load the
 * presenter is initialised on the first request and loaded on every request. Then, on a first
 * request with no error message, checkAction prepares the form for a new post or, when "act" is
 * given, fills it from currentArticle. On submit it raises InitArticle, copies the form into
 * currentArticle, raises EditArticle or PostArticle and redirects to articleManage.aspx. Events
 * are raised with null arguments, so handlers must work from this view's properties, and each must
 * have a subscriber or raising it throws.
 */
namespace WELLEVAN.Control
{
    using WELLEVAN;
    using WELLEVAN.Entity;
    using WELLEVAN.Views;
    using WELLEVAN.Web;
    using System;
    using System.Collections.Generic;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class article : BaseUserControl, IPostArticleView, IErrorView
    {
        protected Label actionTxt;
        protected Label author;
        protected CategoryDropDownList CategoryDropDownList1;
        private Article _currentArticle;
        /// <summary>
        /// Backs ErrorMsg, the message ShowArticleError checks. It is separate from _errormsg,
        /// which backs errorMsg.
        /// </summary>
        private string _errorMsg;
        private PostArticlePresenter _presenter;
        /// <summary>
        /// Set on submit: true when the form leaves the trackback URL unchanged.
        /// </summary>
        private bool _trackAgain;
        private string _errormsg;
        private string[] _errorMsgs;
        private bool _enableTrackBack;
        protected HtmlAnchor deletehref;
        protected HtmlInputCheckBox log_enableComment;
        protected HtmlInputCheckBox log_enableRss;
        protected HtmlInputCheckBox log_isTop;
        protected HtmlInputCheckBox log_locked;
        protected ModeDropDownList log_mode;
        protected HtmlInputCheckBox log_selected;
        protected HtmlInputText log_tag;
        protected HtmlInputText log_title;
        protected HtmlInputText log_trackbackurl;
        protected ResourceButton ResourceButton1;
        protected WELLEVAN.Web.UI.RichTextEditor richTextEditor;

        public event EventHandler DeleteArticle;

        public event CallError errorHandler;

        public event EventHandler InitArticle;

        public event EventHandler PostArticle;

        public event EventHandler EditArticle;

        public event EventHandler CheckActionError;

        /// <summary>
        /// Fills every form control from currentArticle and shows the delete link built from the
        /// "id" query value. Tags are joined with commas, for example ["a","b"] becomes "a,b",
        /// which FillTag splits back on save. currentArticle must be set; checkAction checks this
        /// before calling.
        /// </summary>
        private void BindEditArticle()
        {
            this.actionTxt.Text = "修改日志";
            this.deletehref.Visible = true;
            this.deletehref.HRef = base.Request.ApplicationPath + "articleManage.aspx?act=delete&id=" + this.articleID.ToString();
            this.author.Text = this.currentArticle.Author;
            this.CategoryDropDownList1.SelectedValue = this.currentArticle.CategoryID.ToString();
            this.log_mode.SelectedValue = this.currentArticle.Mode.ToString();
            this.log_locked.Checked = this.currentArticle.Locked;
            this.log_title.Value = this.currentArticle.Title;
            this.log_selected.Checked = this.currentArticle.Selected;
            this.log_isTop.Checked = this.currentArticle.IsTop;
            this.log_enableRss.Checked = this.currentArticle.EnableInRss;
            this.log_enableComment.Checked = this.currentArticle.EnableComment;
            this.log_trackbackurl.Value = this.currentArticle.TrackbackURL;
            this.richTextEditor.Text = this.currentArticle.Content1;
            this.log_tag.Value = string.Join(",", new List<string>(this.currentArticle.Tags).ToArray());
        }

        /// <summary>
        /// The order matters. InitArticle runs first so currentArticle exists, and the old
        /// trackback URL is read before FillCommonForm overwrites it. For example, an old "x" with
        /// a form value "x" gives trackAgain true, while a form value "y" gives false.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            this.InitArticle(null, null);
            string trackbackURL = this.currentArticle.TrackbackURL;
            this.FillCommonForm();
            this.trackAgain = trackbackURL == this.currentArticle.TrackbackURL;
            // Any other act value, including none, posts a new article.
            if (this.act == "edit")
            {
                this.EditArticle(null, null);
                // Response.Redirect ends the request here, so nothing after it runs.
                base.Response.Redirect("/articleManage.aspx?act=update&id=" + this.currentArticle.ArticleID.ToString());
            }
            else
            {
                this.PostArticle(null, null);
                base.Response.Redirect("articleManage.aspx?act=save");
            }
        }

        /// <summary>
        /// With no act, the form is set up for a new article: heading text, the current user as
        /// author, and the delete link hidden. Otherwise CheckActionError is raised, and the form
        /// is filled only if no error message is then set and currentArticle is not null.
        /// </summary>
        private void checkAction()
        {
            if (string.IsNullOrEmpty(this.act))
            {
                this.actionTxt.Text = "发表日志";
                this.author.Text = BlogInfo.CurrentUser.UserName;
                this.deletehref.Visible = false;
            }
            else
            {
                this.CheckActionError(null, null);
                if (this.ShowArticleError() && (this.currentArticle != null))
                {
                    this.BindEditArticle();
                }
            }
        }

        /// <summary>
        /// Copies the form into currentArticle. Content0 and Content1 both receive the editor text,
        /// EditMark is cleared and UbbFlags is set to "111111" on every save. Convert.ToInt32
        /// throws if a dropdown value is not an integer.
        /// </summary>
        private void FillCommonForm()
        {
            this.currentArticle.CategoryID = Convert.ToInt32(this.CategoryDropDownList1.SelectedValue);
            this.currentArticle.Mode = Convert.ToInt32(this.log_mode.SelectedValue);
            this.currentArticle.Locked = RequestWrapper.GetCheckForm(this.log_locked);
            this.currentArticle.Title = RequestWrapper.GetFormString(this.log_title);
            this.currentArticle.Selected = RequestWrapper.GetCheckForm(this.log_selected);
            this.currentArticle.EditMark = string.Empty;
            this.currentArticle.UbbFlags = "111111";
            this.currentArticle.IP = RequestWrapper.IP;
            this.currentArticle.IsTop = RequestWrapper.GetCheckForm(this.log_isTop);
            this.currentArticle.EnableInRss = RequestWrapper.GetCheckForm(this.log_enableRss);
            this.currentArticle.EnableComment = RequestWrapper.GetCheckForm(this.log_enableComment);
            this.currentArticle.TrackbackURL = RequestWrapper.GetFormString(this.log_trackbackurl);
            this.currentArticle.Content0 = this.richTextEditor.Text;
            this.currentArticle.Content1 = this.richTextEditor.Text;
            this.FillTag();
        }

        /// <summary>
        /// Splits on commas, trims and lowercases each tag, and skips blank ones. For example, "
        /// Foo, ,Bar " becomes "foo","bar". An empty field leaves the existing tags untouched,
        /// because Clear runs only for non-empty input.
        /// </summary>
        private void FillTag()
        {
            string tagText = RequestWrapper.GetFormString(this.log_tag);
            if (!string.IsNullOrEmpty(tagText))
            {
                string[] tags = tagText.Split(new char[] { ',' });
                this.currentArticle.Tags.Clear();
                foreach (string tag in tags)
                {
                    if (!string.IsNullOrEmpty(tag.Trim().ToLowerInvariant()))
                    {
                        this.currentArticle.Tags.Add(tag.Trim().ToLowerInvariant());
                    }
                }
            }
        }

        /// <summary>
        /// checkAction runs only on the first request and only when no error message is set;
        /// otherwise the error is shown.
        /// </summary>
        private void PageInit()
        {
            if (this.ShowArticleError())
            {
                if (!base.IsPostBack)
                {
                    this.checkAction();
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.PresenterInit();
            this.PageInit();
        }

        /// <summary>
        /// OnViewInitialized runs only on the first request, while OnViewLoaded runs on every
        /// request. On postback that puts OnViewLoaded before btnSubmit_Click, since control events
        /// fire after Load.
        /// </summary>
        private void PresenterInit()
        {
            if (!base.IsPostBack)
            {
                this.Presenter.OnViewInitialized();
            }
            this.Presenter.OnViewLoaded();
        }

        public void ShowAjaxMsg(string error)
        {
        }

        public void ShowErrorMsg(string error)
        {
            base.ShowError(error);
        }

        /// <summary>
        /// Returns true when ErrorMsg is empty. Otherwise it shows the message through ShowError
        /// and returns false, so callers read true as "carry on".
        /// </summary>
        private bool ShowArticleError()
        {
            if (!string.IsNullOrEmpty(this.ErrorMsg))
            {
                base.ShowError(this.ErrorMsg);
                return false;
            }
            return true;
        }

        public Article currentArticle
        {
            get
            {
                return this._currentArticle;
            }
            set
            {
                this._currentArticle = value;
            }
        }

        /// <summary>
        /// Read from the query string on every access, never cached.
        /// </summary>
        public string act
        {
            get
            {
                return RequestWrapper.GetQueryString("act");
            }
        }

        public int articleID
        {
            get
            {
                return RequestWrapper.GetQueryInt("id");
            }
        }

        public string ErrorMsg
        {
            get
            {
                return this._errorMsg;
            }
            set
            {
                this._errorMsg = value;
            }
        }

        public string[] ErrorMsgs
        {
            get
            {
                return this._errorMsgs;
            }
            set
            {
                this._errorMsgs = value;
            }
        }

        public bool enableTrackBack
        {
            get
            {
                return this._enableTrackBack;
            }
            set
            {
                this._enableTrackBack = value;
            }
        }

        public string errorMsg
        {
            get
            {
                return this._errormsg;
            }
            set
            {
                this._errormsg = value;
            }
        }

        /// <summary>
        /// Created once per control instance; View is reassigned to this on every access.
        /// </summary>
        public PostArticlePresenter Presenter
        {
            get
            {
                if (this._presenter == null)
                {
                    this._presenter = new PostArticlePresenter();
                }
                this._presenter.View = this;
                return this._presenter;
            }
        }

        public bool trackAgain
        {
            get
            {
                return this._trackAgain;
            }
            set
            {
                this._trackAgain = value;
            }
        }
    }
}
