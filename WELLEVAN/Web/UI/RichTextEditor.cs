/*
 * Wraps a pluggable rich-text editor as a web control. OnInit gets the BlogEntryEditorProvider
 * instance, gives it this control's ID, initializes it, copies any width or height set earlier and
 * adds the provider's editor control as a child. Text and Xhtml read and write through that
 * provider, so they work only after OnInit has run. Argument, invalid-operation and access
 * failures during setup are raised through the Error event rather than thrown.
 */
using System;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Providers;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// ValidationProperty lets page validators check the value of Text.
    /// </summary>
    [ValidationProperty("Text")]
    public class RichTextEditor : WebControl, INamingContainer
    {
        public event ErrorEventHandler Error;
        public delegate void ErrorEventHandler(object sender, RichTextEditorErrorEventArgs e);

        /// <summary>
        /// Raises Error with the exception wrapped in event args; with no subscriber the exception
        /// is dropped silently.
        /// </summary>
        public void OnError(Exception ex)
        {
            if (Error != null)
            {
                RichTextEditorErrorEventArgs e = new RichTextEditorErrorEventArgs(ex);
                Error(this, e);
            }
        }

        #region RichTextEditor Properties

        public string Text
        {
            set { provider.Text = value; }
            get { return provider.Text; }
        }

        /// <summary>
        /// Unit.Empty marks "not set", so OnInit leaves the provider's own size in place. A size
        /// set after OnInit is stored here but never reaches the provider.
        /// </summary>
        private Unit _height = Unit.Empty;

        public override Unit Height
        {
            set { _height = value; }
            get { return _height; }
        }

        private Unit _width = Unit.Empty;

        public override Unit Width
        {
            set { _width = value; }
            get { return _width; }
        }

        public string Xhtml
        {
            get { return provider.Xhtml; }
        }

        #endregion

        System.Web.UI.Control editor;
        BlogEntryEditorProvider provider;

        /// <summary>
        /// The provider receives this control's ID before InitializeControl runs, and the sizes are
        /// applied only after it. Because base.OnInit sits inside the try, it runs only when setup
        /// succeeds.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            try
            {
                provider = BlogEntryEditorProvider.Instance();
                provider.ControlId = this.ID;

                provider.InitializeControl();

                if (_height != Unit.Empty)
                    provider.Height = _height;
                if (_width != Unit.Empty)
                    provider.Width = _width;

                editor = provider.RichTextEditorControl;

                this.Controls.Add(editor);
                base.OnInit(e);
            }
            catch (ArgumentNullException ex)
            {
                OnError(ex);
            }
            catch (InvalidOperationException ex)
            {
                OnError(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                OnError(ex);
            }
        }
    }

    /// <summary>
    /// Carries the exception passed to OnError to the Error handlers, and handlers may replace it
    /// through the setter.
    /// </summary>
    public class RichTextEditorErrorEventArgs : EventArgs
    {
        private Exception _ex;

        public RichTextEditorErrorEventArgs(Exception ex)
        {
            _ex = ex;
        }
        public Exception Exception
        {
            set { _ex = value; }
            get { return _ex; }
        }
    }
}
