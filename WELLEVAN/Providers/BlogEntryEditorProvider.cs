/*
 * Abstract base for a rich-text editor provider chosen through the BlogEntryEditor section.
 * Subclasses supply the editor control, its initialization, and the text and XHTML going in and
 * out. The base stores Height and Width and copies them onto the control whenever it is a
 * WebControl.
 */
using System.Configuration.Provider;
using System.Web.UI.WebControls;
using WELLEVAN.Provider;

namespace WELLEVAN.Providers
{
    /// <summary>
    /// 文章编辑器提供程序 (配置节 "BlogEntryEditor")
    /// </summary>
    public abstract class BlogEntryEditorProvider : ProviderBase
    {
        /// <summary>
        /// Unit.Empty until set. The getters return these stored values, not the control's current
        /// size.
        /// </summary>
        private Unit _height = Unit.Empty;
        private Unit _width = Unit.Empty;

        /// <summary>
        /// 每次读取配置新建默认提供程序：提供程序持有本页面的编辑器控件，不能在请求之间共用
        /// </summary>
        public static BlogEntryEditorProvider Instance()
        {
            BlogEntryEditorProvider provider;
            // Creates and initializes every provider in the section on each call but returns only
            // the default one, which is null when the section names none that exists.
            ProviderConfigurationHelper.LoadProviderCollection<BlogEntryEditorProvider>("BlogEntryEditor", out provider);
            return provider;
        }

        public string ControlId { get; set; }

        public abstract System.Web.UI.Control RichTextEditorControl { get; }

        public abstract void InitializeControl();

        public abstract string Text { get; set; }

        public abstract string Xhtml { get; }

        public virtual Unit Height
        {
            get { return _height; }
            set
            {
                _height = value;
                // When the control is null or not a WebControl, the size is only stored. A size
                // set before the control exists is not reapplied later.
                WebControl editor = RichTextEditorControl as WebControl;
                if (editor != null)
                    editor.Height = value;
            }
        }

        public virtual Unit Width
        {
            get { return _width; }
            set
            {
                _width = value;
                WebControl editor = RichTextEditorControl as WebControl;
                if (editor != null)
                    editor.Width = value;
            }
        }
    }
}
