/*
 * Dispatches one callback by name. The constructor records the source control, its page and the
 * raw parameters, builds a table that maps command names to ICommand objects, and executes the
 * entry named by the first parameter. Every request rebuilds the whole table, so every command
 * object is constructed even though only one runs; this includes seven panel controls. Commands
 * get either the parameters array directly or this callback object. CommentCommand and UserCommand
 * read the page request from the callback object when they execute.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.Caching;
using WELLEVAN.Resources;
using WELLEVAN.Data.Business;
using WELLEVAN.Properties;
using WELLEVAN.WebControls.UI;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 后台用户入口类
    /// </summary>
    public class AdminCallBackHelp:CallBackBase
    {

        /// <summary>
        /// Lookups use the default case-sensitive string comparer, so a client must send names such
        /// as savesmile or Install exactly as they are registered.
        /// </summary>
        public Dictionary<string, ICommand> commands;
       /// <summary>
       /// parameters must hold at least one element, because an empty array fails on the first
       /// index. The first element is the command name, and the full array is still stored for the
       /// commands that read their arguments from it.
       /// </summary>
       public AdminCallBackHelp(System.Web.UI.Control control, string[] parameters)
        {
            this.SourceControl = control;				
			this.Page = control.Page;
			parameter =parameters[0];		
			this.parameters = parameters;
            if (CheckControlLength)
                CreateCommand();
            // An unknown name makes the dictionary indexer throw KeyNotFoundException. Nothing
            // catches it here, so the exception leaves the constructor.
            commands[parameter].Excute();  //这样所有的命令都会由一个
        }
        public void CreateCommand() {
            // A fresh dictionary is created on each call. Add rejects duplicate keys, so
            // registering the same name twice would throw ArgumentException while the table is
            // being built.
            commands = new Dictionary<string, ICommand>();
            #region 工厂来模拟
            // Each ControlCommand entry pairs a name with a .ascx path; the admin ones all sit
            // under /Admin/control/.
            commands.Add("message", new ControlCommand("/Admin/control/message.ascx", this));
            commands.Add("settings", new ControlCommand("/Admin/control/settings.ascx", this));
            commands.Add("categoryContent", new ControlCommand("/Admin/control/categoryContent.ascx", this));
            commands.Add("group", new ControlCommand("/Admin/control/userGroup.ascx", this));
            commands.Add("smile", new ControlCommand("/Admin/control/smile.ascx", this));
            commands.Add("wordFilter", new ControlCommand("/Admin/control/wordFilter.ascx", this));
            commands.Add("database", new ControlCommand("/Admin/control/database.ascx", this));
            commands.Add("attachments", new ControlCommand("/Admin/control/attachments.ascx", this));
            commands.Add("announce", new ControlCommand("/Admin/control/announce.ascx", this));
            commands.Add("linkContent", new ControlCommand("/Admin/control/linkContent.ascx", this));
            commands.Add("misc", new ControlCommand("/Admin/control/misc.ascx", this));
            commands.Add("widget", new ControlCommand("/Admin/control/widget.ascx", this));
            commands.Add("extensionLink", new ControlCommand("/Admin/control/extensionLink.ascx", this));
            commands.Add("plugins", new ControlCommand("/Admin/control/Plugins.ascx", this));
            commands.Add("comment", new ControlCommand("/Admin/control/comment.ascx", this));
            commands.Add("theme", new ControlCommand("/Admin/control/theme.ascx", this));
            #endregion

            #region 保存栏目命令
            //栏目命令 category
            commands.Add("saveCategory", new CategoryCommand(Action.Insert, parameters));
            // Category insert, delete and move share one class and differ only in the Action
            // passed. Like the other data commands here, they get the parameters array but not the
            // page.
            commands.Add("deleteCategory", new CategoryCommand(Action.Delete, parameters));
            commands.Add("moveCategory", new CategoryCommand(Action.Update, parameters));
            #endregion

            #region 保存smile命令
            commands.Add("deleteSmile", new SmileCommand(Action.Delete, parameters));
            commands.Add("savesmile", new SmileCommand(Action.Insert, parameters));
            #endregion

            #region 修改保存删除 用户组命令
            commands.Add("updateUserGroup", new UserGroupCommand(Action.Insert, parameters));
            commands.Add("deleteUserGroup", new UserGroupCommand(Action.Delete, parameters));
            #endregion

            #region 修改保存删除 过滤词命令
            commands.Add("saveWordFilter", new WordFilterCommand(Action.Insert, parameters));
            commands.Add("deleteWordFilter", new WordFilterCommand(Action.Delete, parameters));
            #endregion

            #region 保存挂件窗口
            commands.Add("saveWidget", new WidgetCommand(Action.Insert, parameters));
            commands.Add("deleteWidget", new WidgetCommand(Action.Delete, parameters));
            #endregion

            #region 保存扩展连接
            commands.Add("saveExtensionLink", new ExtensionLinkCommand(Action.Insert, parameters));
            commands.Add("deleteExtensionLink", new ExtensionLinkCommand(Action.Delete, parameters));
            #endregion

            #region 安装插件
            // Plugin commands pass their verb as a string instead of an Action value.
            commands.Add("Install", new PluginCommand("Install", parameters));
            commands.Add("UnInstall", new PluginCommand("UnInstall", parameters));
            #endregion

            #region 命令  //misc
            // Each misc entry passes its own key as the parameter, and MiscCommand switches on
            // that key to pick the maintenance event to raise.
            commands.Add("resync_g", new MiscCommand("resync_g"));
            commands.Add("resync_c", new MiscCommand("resync_c"));
            commands.Add("resync_a", new MiscCommand("resync_a"));
            commands.Add("resync_u", new MiscCommand("resync_u"));
            commands.Add("clean_u", new MiscCommand("clean_u"));
            commands.Add("clean_vc", new MiscCommand("clean_vc"));
            commands.Add("clean_gb", new MiscCommand("clean_gb"));
            #endregion

            #region 系统设置命令
            // These seven names are constructed identically. The only thing that tells them apart
            // is the parameters array, whose first entry is the matched name.
            commands.Add("updateLink", new SettingCommand(parameters));
            commands.Add("updateAnnounce", new SettingCommand(parameters));
            commands.Add("updateSettings", new SettingCommand(parameters));
            commands.Add("changeTheme", new SettingCommand(parameters));
            commands.Add("openSite", new SettingCommand(parameters));
            commands.Add("closedSite", new SettingCommand(parameters));
            commands.Add("clearCache", new SettingCommand(parameters));
            #endregion

            ////创建管理员模块控件            
            commands.Add("panelCategory", new ControlCommand(new WELLEVAN.Control.PanelCategory(), this));
            // Panel entries wrap control instances created right here, so every panel control's
            // constructor runs on each request. panelUser instead uses an .ascx path.
            commands.Add("panelArticle", new ControlCommand(new WELLEVAN.Control.PanelArticle(), this));
            commands.Add("panelComment", new ControlCommand(new WELLEVAN.Control.PanelComment(), this));
            commands.Add("panelArchive", new ControlCommand(new WELLEVAN.Control.PanelArchive(), this));
            commands.Add("panelGuestBook", new ControlCommand(new WELLEVAN.Control.PanelGuestBook(), this));
            commands.Add("panelLink", new ControlCommand(new WELLEVAN.Control.PanelLink(), this));
            commands.Add("panelStats", new ControlCommand(new WELLEVAN.Control.PanelStatus(), this));
            commands.Add("panelUser", new ControlCommand("/Control/panelUser.ascx", this));
            ////页面控件
            commands.Add("articleList", new ControlCommand("/Control/content.ascx", this));  //加入相应的command 再区分ascx文档
            commands.Add("singleArticle", new ControlCommand("/Control/firstContent.ascx", this));
            commands.Add("guestbooklist", new ControlCommand("/Control/guestbook.ascx", this));
            commands.Add("commentlist", new ControlCommand("/Control/comment.ascx", this));
            commands.Add("trackbacklist", new ControlCommand("/Control/trackBack.ascx", this));
            commands.Add("userlist", new ControlCommand("/Control/user.ascx", this));
            commands.Add("userDetails", new ControlCommand("/Control/userDetails.ascx", this));
            commands.Add("registerView", new ControlCommand("/Control/register.ascx", this));
            
            commands.Add("articleCommentList", new ControlCommand("/Control/commentList.ascx", this));

            //评论
            commands.Add("addcomment", new CommentCommand(Action.Insert, this));
            // From here on, the commands take this callback and an Action. CommentCommand, for
            // example, reads the form from this object's Page.Request when Excute runs.
            commands.Add("deleteComment", new CommentCommand(Action.Delete, this));
            commands.Add("deleteMulitComment", new CommentCommand(Action.DeleteMulit, this));

            //留言
            commands.Add("addGuestBook", new GuestBookCommand(Action.Insert, this));
            commands.Add("deleteGuestBook", new GuestBookCommand(Action.Delete, this));
            commands.Add("deleteMulitGuestbook", new GuestBookCommand(Action.DeleteMulit, this));

            //用户模块
            commands.Add("validateUser", new UserCommand(Action.Select, this));
            // validateUser maps to Action.Select, which UserCommand treats as a login check.
            commands.Add("registerUser", new UserCommand(Action.Insert, this));
            commands.Add("updateUser", new UserCommand(Action.Update, this));
            commands.Add("deleteUser", new UserCommand(Action.Delete, this));

            //trackback
            commands.Add("deleteTrackBack", new TrackBackCommand(Action.Delete, this));
            commands.Add("deleteMulitTrackback", new TrackBackCommand(Action.DeleteMulit, this));
        }
    }
}
