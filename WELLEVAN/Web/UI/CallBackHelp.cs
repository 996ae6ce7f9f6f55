/*
 * Dispatches a callback by name. CallBackHelp builds a table from string keys to ICommand objects
 * and runs the one named by the parameter. Commands that show content are ControlCommand instances
 * built from a panel control or an .ascx path; the others perform data actions. CallBackBase holds
 * the control whose children are replaced and the page used to load user controls.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Web.UI;

#endregion
namespace WELLEVAN.Web.UI
{
    public class CallBackBase
    {
        public System.Web.UI.Control SourceControl;

        protected string parameter;
        protected string[] parameters;

        private System.Web.UI.Page _page;
        private System.Web.UI.Control _readyControl;
        public System.Web.UI.Page Page { get { return _page; } set { _page = value; } }

        public bool CheckControlLength { get { return SourceControl.Controls.Count == 0; } }

        #region 控件加载
        /// <summary>
        /// Each LoadControl overload replaces all children of SourceControl with a single control,
        /// which ReadyControl then returns.
        /// </summary>
        public void LoadControl(System.Web.UI.Control control)
        {
            _readyControl = control;
            SourceControl.Controls.Clear();
            SourceControl.Controls.Add(ReadyControl);
        }

        public void LoadControl(string controlName)
        {
            LoadControl("control", controlName);
        }

        /// <summary>
        /// The user control is loaded from controlName through Page.LoadControl, so Page must be
        /// set first.
        /// </summary>
        public void LoadControl(String path, String controlName)
        {
            _readyControl = Page.LoadControl(controlName);
            SourceControl.Controls.Clear();
            SourceControl.Controls.Add(ReadyControl);
        }

        public System.Web.UI.Control ReadyControl
        {
            get
            {
                // Created on first read when nothing has been loaded, so callers always get a
                // control.
                if (_readyControl == null)
                {
                    _readyControl = new LiteralControl();
                }

                return _readyControl;
            }
        }
        #endregion
    }

    public class CallBackHelp : CallBackBase
    {
        public Dictionary<string, ICommand> commands;

        /// <summary>
        /// Keys are case-sensitive and must be unique, since Dictionary.Add throws
        /// ArgumentException on a duplicate. Every call builds fresh instances of all commands.
        /// </summary>
        public void CreateCommand()
        {
            commands = new Dictionary<string, ICommand>();

            // Panel commands wrap a new panel instance; the view commands below pass an .ascx path
            // instead.
            commands.Add("panelCategory", new ControlCommand(new WELLEVAN.Control.PanelCategory(), this));
            commands.Add("panelArticle", new ControlCommand(new WELLEVAN.Control.PanelArticle(), this));
            commands.Add("panelComment", new ControlCommand(new WELLEVAN.Control.PanelComment(), this));
            commands.Add("panelArchive", new ControlCommand(new WELLEVAN.Control.PanelArchive(), this));
            commands.Add("panelGuestBook", new ControlCommand(new WELLEVAN.Control.PanelGuestBook(), this));
            commands.Add("panelLink", new ControlCommand(new WELLEVAN.Control.PanelLink(), this));
            commands.Add("panelStats", new ControlCommand(new WELLEVAN.Control.PanelStatus(), this));
            commands.Add("panelUser", new ControlCommand("/Control/panelUser.ascx", this));

            // View UserControl
            commands.Add("articleList", new ControlCommand("/Control/content.ascx", this));
            commands.Add("singleArticle", new ControlCommand("/Control/firstContent.ascx", this));
            commands.Add("guestbooklist", new ControlCommand("/Control/guestbook.ascx", this));
            commands.Add("commentlist", new ControlCommand("/Control/comment.ascx", this));
            commands.Add("trackbacklist", new ControlCommand("/Control/trackBack.ascx", this));
            commands.Add("userlist", new ControlCommand("/Control/user.ascx", this));
            commands.Add("userDetails", new ControlCommand("/Control/userDetails.ascx", this));
            commands.Add("registerView", new ControlCommand("/Control/register.ascx", this));
            commands.Add("articleCommentList", new ControlCommand("/Control/commentList.ascx", this));

            commands.Add("visitors", new ControlCommand("/Control/stats.ascx", this));
            commands.Add("tagcloud", new ControlCommand("/Control/tags.ascx", this));

            // Data Delete,Insert,Update
            commands.Add("addcomment", new CommentCommand(Action.Insert, this));
            commands.Add("deleteComment", new CommentCommand(Action.Delete, this));
            commands.Add("addGuestBook", new GuestBookCommand(Action.Insert, this));
            commands.Add("deleteGuestBook", new GuestBookCommand(Action.Delete, this));
            commands.Add("validateUser", new UserCommand(Action.Select, this));
            commands.Add("registerUser", new UserCommand(Action.Insert, this));
            commands.Add("updateUser", new UserCommand(Action.Update, this));
            commands.Add("deleteUser", new UserCommand(Action.Delete, this));
            commands.Add("deleteTrackBack", new TrackBackCommand(Action.Delete, this));
        }

        /// <summary>
        /// SourceControl, Page and parameter are set before the table is built and run, because
        /// every command receives this helper. A parameter not in the table throws
        /// KeyNotFoundException.
        /// </summary>
        public CallBackHelp(System.Web.UI.Control control, string parameter)
        {
            this.SourceControl = control;
            Page = control.Page;
            this.parameter = parameter;
            CreateCommand();
            commands[parameter].Excute();
        }
    }

    /// <summary>
    /// Installs or uninstalls a plugin. parameters[1] names the plugin, whose control is loaded
    /// from /Plugins/{name}/{name}.ascx and cast to IPlugin.
    /// </summary>
    public class PluginCommand : ICommand
    {
        string param;

        string controlName;
        public PluginCommand(string param, string[] parameters)
        {
            this.param = param;
            if (parameters.Length > 1)
                this.controlName = parameters[1];
        }

        public void Excute()
        {

            IPlugin plugin = (IPlugin)ViewManager.LoadControl("/Plugins/" + controlName + "/" + controlName + ".ascx");
            // param must be exactly "Install" or "UnInstall"; any other value loads the control
            // but calls nothing.
            switch (param)
            {
                case "Install":
                    plugin.Install();
                    break;

                case "UnInstall":
                    plugin.UnInstall();
                    break;
            }
        }
    }
}
