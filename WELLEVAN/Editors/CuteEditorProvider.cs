using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
using CuteEditor;
using WELLEVAN.Providers;

namespace WELLEVAN.Editors
{
    /// <summary>
    /// CuteEditorProvider provides the logic for integrating the CuteEdit control within web pages.
    /// </summary>
    public class CuteEditorProvider : BlogEntryEditorProvider
    {
        //Member variables
        private Editor _cuteCtl;
        private int _rows;
        private int _cols;
        private string _cssClass;

        //Property Accessors
        public override System.Web.UI.Control RichTextEditorControl
        {
            get { return _cuteCtl; }
        }

        /// <summary>
        /// Provides a well-known name to use when referring to the provider.
        /// </summary>
        /// <param name="name">Friendly name of the provider.</param>
        /// <param name="configValue">NameValueCollection representing the provider's config values.</param>
        public override void Initialize(string name, NameValueCollection configValue)
        {
            base.Initialize(name, configValue);          
        }

        /// <summary>
        /// Creates and appropriately initializes the editor control.
        /// </summary>
        public override void InitializeControl()
        {
            _cuteCtl = new Editor();
            _cuteCtl.ID = ControlId;
            _cuteCtl.Width = Unit.Parse("100%");
            _cuteCtl.AutoConfigure = AutoConfigure.Minimal;

            _cuteCtl.FrameStyle.BackColor = System.Drawing.Color.White;
            System.Web.UI.WebControls.WebColorConverter conv = new System.Web.UI.WebControls.WebColorConverter();
            _cuteCtl.FrameStyle.BorderColor = (System.Drawing.Color)conv.ConvertFrom("#DDDDDD");
            _cuteCtl.FrameStyle.BorderWidth = Unit.Parse("1px");
            _cuteCtl.FrameStyle.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
            _cuteCtl.FrameStyle.CssClass = "CuteEditorFrame";
            _cuteCtl.FrameStyle.Height = Unit.Parse("250px");
            _cuteCtl.FrameStyle.Width = Unit.Parse("100%");

            int loc = _cuteCtl.ToolControls.IndexOf("Italic") + 20;
            WebControl button = _cuteCtl.CreateCommandButton("myinsertbutton", "csharp.gif", "插入代码");
            button.Attributes.Add("onclick", "ShowMyDialog(this)");
            _cuteCtl.InsertToolControl(loc, "myinsertbutton", button);
        }

        /// <summary>
        /// Returns/Sets the text content of the rich text editor control.
        /// </summary>
        public override string Text
        {
            set
            {
                _cuteCtl.Text = value;
            }
            get
            {
                return _cuteCtl.Text;
            }
        }

        /// <summary>
        /// Retrieves the XHTML-compliant HTML from the rich text editor control.
        /// </summary>
        public override string Xhtml
        {
            get
            {
                return _cuteCtl.XHTML;
            }
        }
    }
}
