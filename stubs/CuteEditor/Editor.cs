// Stand-in for CuteEditor (the commercial rich-text editor, not available here): a plain multi-line
// text area that posts its HTML, with the members WELLEVAN's CuteEditorProvider calls.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CuteEditor
{
    public enum AutoConfigure
    {
        Default,
        Minimal
    }

    public class Editor : WebControl, IPostBackDataHandler
    {
        private ArrayList _toolNames = new ArrayList();
        private ArrayList _tools = new ArrayList();
        private Style _frameStyle = new Style();

        public Editor() : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>
        /// This stub only stores AutoConfigure and never uses it, whereas in CuteEditor the value
        /// selects the toolbar set.
        /// </summary>
        public AutoConfigure AutoConfigure { get; set; }

        public Style FrameStyle
        {
            get { return _frameStyle; }
        }

        /// <summary>
        /// Names of the toolbar controls, in order.
        /// </summary>
        public IList ToolControls
        {
            get { return _toolNames; }
        }

        public string Text
        {
            get { return (string)ViewState["Text"] ?? String.Empty; }
            set { ViewState["Text"] = value; }
        }

        public string XHTML
        {
            get { return Text; }
        }

        /// <summary>
        /// This stub ignores imageName and returns a plain input button, whereas CuteEditor builds
        /// an image button from that image.
        /// </summary>
        public WebControl CreateCommandButton(string name, string imageName, string toolTip)
        {
            WebControl button = new WebControl(HtmlTextWriterTag.Input);
            button.ID = name;
            button.Attributes["type"] = "button";
            button.Attributes["value"] = toolTip;
            button.ToolTip = toolTip;
            return button;
        }

        public void InsertToolControl(int index, string name, WebControl control)
        {
            index = Math.Max(0, Math.Min(index, _tools.Count));
            _toolNames.Insert(index, name);
            _tools.Insert(index, control);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            foreach (WebControl tool in _tools)
                tool.RenderControl(writer);
            writer.RenderEndTag();

            _frameStyle.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_text");
            writer.AddAttribute(HtmlTextWriterAttribute.Rows, "15");
            writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
            writer.Write(HttpUtility.HtmlEncode(Text));
            writer.RenderEndTag();
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Text)
                return false;
            Text = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
