// Stand-in for Wuqi.Webdiyer.AspNetPager (the third-party ASP.NET paging control, not available here):
// renders page links (UrlRewritePattern with {0} = page number, or postback links) and raises PageChanged on postback.
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public class AspNetPager : Panel, IPostBackEventHandler
    {
        public event EventHandler PageChanged;

        public int RecordCount
        {
            get { object o = ViewState["RecordCount"]; return o == null ? 0 : (int)o; }
            set { ViewState["RecordCount"] = value; }
        }

        public int PageSize
        {
            get { object o = ViewState["PageSize"]; return o == null ? 10 : (int)o; }
            set { ViewState["PageSize"] = value; }
        }

        /// <summary>
        /// Current page (from 1). Until set, it is read from the query string key "page".
        /// </summary>
        public int CurrentPageIndex
        {
            get
            {
                object o = ViewState["CurrentPageIndex"];
                if (o != null)
                    return (int)o;
                int page;
                HttpContext context = HttpContext.Current;
                if (context != null && int.TryParse(context.Request.QueryString["page"], out page) && page > 0)
                    return page;
                return 1;
            }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public int PageCount
        {
            get { return PageSize <= 0 ? 0 : (RecordCount + PageSize - 1) / PageSize; }
        }

        /// <summary>
        /// Index (from 1) of the first record of the current page.
        /// </summary>
        public int StartRecordIndex
        {
            get { return (CurrentPageIndex - 1) * PageSize + 1; }
        }

        public bool EnableUrlRewriting
        {
            get { object o = ViewState["EnableUrlRewriting"]; return o != null && (bool)o; }
            set { ViewState["EnableUrlRewriting"] = value; }
        }

        public string UrlRewritePattern
        {
            get { return (string)ViewState["UrlRewritePattern"]; }
            set { ViewState["UrlRewritePattern"] = value; }
        }

        public bool AlwaysShow
        {
            get { object o = ViewState["AlwaysShow"]; return o != null && (bool)o; }
            set { ViewState["AlwaysShow"] = value; }
        }

        public int NumericButtonCount
        {
            get { object o = ViewState["NumericButtonCount"]; return o == null ? 10 : (int)o; }
            set { ViewState["NumericButtonCount"] = value; }
        }

        public string FirstPageText
        {
            get { return (string)ViewState["FirstPageText"] ?? "&lt;&lt;"; }
            set { ViewState["FirstPageText"] = value; }
        }

        public string PrevPageText
        {
            get { return (string)ViewState["PrevPageText"] ?? "&lt;"; }
            set { ViewState["PrevPageText"] = value; }
        }

        public string NextPageText
        {
            get { return (string)ViewState["NextPageText"] ?? "&gt;"; }
            set { ViewState["NextPageText"] = value; }
        }

        public string LastPageText
        {
            get { return (string)ViewState["LastPageText"] ?? "&gt;&gt;"; }
            set { ViewState["LastPageText"] = value; }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            CurrentPageIndex = int.Parse(eventArgument);
            OnPageChanged(EventArgs.Empty);
        }

        protected virtual void OnPageChanged(EventArgs e)
        {
            if (PageChanged != null)
                PageChanged(this, e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (PageCount > 1 || AlwaysShow)
                base.Render(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int count = PageCount;
            int current = Math.Max(1, Math.Min(CurrentPageIndex, count));
            int first = Math.Max(1, current - NumericButtonCount / 2);
            int last = Math.Min(count, first + NumericButtonCount - 1);
            first = Math.Max(1, last - NumericButtonCount + 1);

            RenderLink(writer, 1, FirstPageText, current > 1);
            RenderLink(writer, current - 1, PrevPageText, current > 1);
            for (int i = first; i <= last; i++)
                RenderLink(writer, i, i.ToString(), i != current);
            RenderLink(writer, current + 1, NextPageText, current < count);
            RenderLink(writer, count, LastPageText, current < count);
        }

        private void RenderLink(HtmlTextWriter writer, int page, string text, bool enabled)
        {
            if (enabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, PageUrl(page));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
            }
            else
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
            }
            writer.Write(text);
            writer.RenderEndTag();
            writer.Write(" ");
        }

        private string PageUrl(int page)
        {
            if (EnableUrlRewriting && !String.IsNullOrEmpty(UrlRewritePattern))
                return String.Format(UrlRewritePattern, page);
            return Page.ClientScript.GetPostBackClientHyperlink(this, page.ToString());
        }
    }
}
