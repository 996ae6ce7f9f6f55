/*
 * Renders a message box as one HTML string: a title, content and a bottom link, plus an optional
 * meta refresh that goes to the same link after 3 seconds. The message type picks the CSS class
 * prefix used by every inner div. Values come from the constructors or the properties, and all are
 * read only at render time.
 */
using System.Text;
using System.Web;
using System.Web.UI;

namespace WELLEVAN.Web.UI
{
    public class MessageBox : System.Web.UI.Control
    {
        private MessageType _msgType;
        private string _title;
        private string _content;
        private string _bottomContent;
        private bool _enableRefresh;
        private string _bottomContentUrl;

        public MessageBox()
        {
            // Only this constructor sets a default type, Success; the four-argument one leaves
            // BottomContentUrl null and EnableRefresh false.
            _msgType = MessageType.Success;
        }

        public MessageBox(MessageType msgType, string title, string content, string bottomContent)
        {
            this.msgType = msgType;
            this.Title = title;
            this.Content = content;
            this.BottomContent = bottomContent;
        }

        public MessageBox(MessageType msgType, string title, string content, string bottomContent, string bottomContentURL, bool reflash)
        {
            this.msgType = msgType;
            this.Title = title;
            this.Content = content;
            this.BottomContent = bottomContent;
            this.BottomContentUrl = bottomContentURL;
            this.EnableRefresh = reflash;
        }      

        #region properties

        public MessageType msgType
        {
            get { return _msgType; }
            set { _msgType = value; }
        }

        /// <summary>
        /// Any type other than Success gives "errorbox"; for example, Success gives "messagebox",
        /// so the title div gets class "messagebox-title".
        /// </summary>
        public string CssStart
        {
            get
            {
                if (_msgType == MessageType.Success)
                {
                    return "messagebox";
                }
                else
                    return "errorbox";
            }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public string BottomContent
        {
            get { return _bottomContent; }
            set { _bottomContent = value; }
        }

        public bool EnableRefresh
        {
            get { return _enableRefresh; }
            set { _enableRefresh = value; }
        }

        public string BottomContentUrl
        {
            get { return _bottomContentUrl; }
            set { _bottomContentUrl = value; }
        }
        #endregion

        protected override void Render(HtmlTextWriter writer)
        {      
            StringBuilder sb = new StringBuilder();
            sb.Append("<center>");
            sb.AppendFormat("<div class=\"{0}\">", CssStart);
            sb.AppendFormat("<div class=\"{0}\">{1}</div>", CssStart+"-title",Title);
            sb.AppendFormat("<div class=\"{0}\">{1}</div>", CssStart + "-content", Content);
            // Only the URL is attribute-encoded, and that one encoded value feeds both the link
            // href and the refresh target; Title, Content and BottomContent go into the markup as
            // given.
            string bottomUrl = HttpUtility.HtmlAttributeEncode(BottomContentUrl);
            // Placeholder {2} is the href and {1} is the link text, so the argument order differs
            // from the placeholder order.
            sb.AppendFormat("<div id=\"boxBottom\" class=\"{0}\"><a href=\"{2}\">{1}</a></div>", CssStart+"-bottom",BottomContent,bottomUrl);
            if (EnableRefresh)
            {
                // The refresh waits 3 seconds and is written inside the box's div, not in the page
                // head.
                sb.AppendFormat("<meta http-equiv=\"refresh\" content=\"3;url={0}\" />",bottomUrl);
            }
            sb.Append("</div></center>");
            writer.Write(sb.ToString());
            // Any child controls render after the box's closing tags.
            base.Render(writer);
        }
    }
}
