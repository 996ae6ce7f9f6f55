/*
 * Applies one administrative settings action, chosen by parameters[0]. Most actions follow the
 * same round trip: put a Setting with only Name filled into Entity, raise DataSelectSingle so its
 * handler can load the stored row into Entity, change a value, then raise DataUpdate to save it.
 * Excute calls PresenterInit first because the Data* events are raised without a null check. The
 * site open/closed flag lives in Application state, and the link lists are written straight to an
 * XML file.
 */
using System;
using System.Web;
using System.Xml;
using WELLEVAN.Control;
using WELLEVAN.Resources;
using WELLEVAN.Views;
using WELLEVAN.Views.Admin;

namespace WELLEVAN.Web.UI
{
    public class SettingCommand : ICommand, IAction<WELLEVAN.Entity.Setting>
    {
        private SettingPresenter _presenter;
        private String[] parameters;


        #region IAction<Entity.Setting> Members

        /// <summary>
        /// Creates the presenter once but reassigns Action = this on every access, so the presenter
        /// always points back at this command.
        /// </summary>
        public SettingPresenter Presenter
        {
            get
            {
                if (_presenter == null)
                    _presenter = new SettingPresenter();
                _presenter.Action = this;
                return _presenter;
            }
        }

        private void PresenterInit()
        {
            // Called at the start of Excute, before any Data* event is raised.
            Presenter.OnActionLoaded();
        }

        #endregion


        public SettingCommand(String[] parameters)
        {
            this.parameters = parameters;
        }

        public void Excute()
        {
            PresenterInit();
            // parameters must hold at least one entry. An unknown action name matches no case, so
            // nothing is changed beyond the presenter set-up.
            switch (parameters[0])
            {
                case "updateLink":
                    updateLink();
                    break;
                case "updateAnnounce":
                    updateAnnounce();
                    break;
                case "updateSettings":
                    updateSettings();
                    break;
                // Rewrites only the styleSheet setting's Value1; themeName "blue" gives
                // "/styles/blue/styles.css". The theme name comes from the posted form, not from
                // parameters.
                case "changeTheme":
                    this.Entity = new Entity.Setting();
                    this.Entity.Name = "styleSheet";
                    DataSelectSingle(null, null);
                    this.Entity.Value1 = "/styles/" + RequestWrapper.GetFormString("themeName") + "/styles.css";
                    DataUpdate(null, null);
                    break;
                // Lock and UnLock serialize this write against other requests that touch
                // Application state; openSite stores null under the same key to clear the flag.
                case "closedSite":
                    HttpContext.Current.Application.Lock();
                    HttpContext.Current.Application["WellevanSiteClosed"] = true;
                    HttpContext.Current.Application.UnLock();
                    break;
                case "openSite":
                    HttpContext.Current.Application.Lock();
                    HttpContext.Current.Application["WellevanSiteClosed"] = null;
                    HttpContext.Current.Application.UnLock();
                    break;
                case "clearCache":
                    ContentCache.Instantiate().Clear();
                    break;
            }
        }

        /// <summary>
        /// Each name at index i takes its new value from parameters[i + 1], so the order of this
        /// array must match the order in which the caller sends values. With 41 names, parameters
        /// needs at least 42 entries: blogTitle reads parameters[1] and foot reads parameters[41].
        /// </summary>
        private void updateSettings()
        {
            String[] names = new String[] {"blogTitle",
                                                        "blogDescription",
                                                        "baseURL",
                                                        "logoImage",
                                                        "blogWebMaster",
                                                        "blogWebMasterEmail",
                                                        "blogLanguage",
                                                        "defaultViewMode",
                                                        "articlePerPageNormal",
                                                        "articlePerPageList",
                                                        "listEntryPerPage",
                                                        "commentPerPage",
                                                        "commentTimeOrder",
                                                        "showTrackbackWithComment",
                                                        "showTrackbackPosition",
                                                        "recentArticleList",
                                                        "recentCommentList",
                                                        "enableDynamicCalendar",
                                                        "enableContentAutoSplit",
                                                        "contentAutoSplitChars",
                                                        "enableRegister",
                                                        "enableSecurityCode",
                                                        "enableTrackbackIn",
                                                        "enableTrackbackOut",
                                                        "enableComment",
                                                        "maxCommentLength",
                                                        "maxCommentURLCount",
                                                        "enableGuestBook",
                                                        "entryPerPageGuestBook",
                                                        "styleSheet",
                                                        "imageFolder",
                                                        "smiliesFolder",
                                                        "smiliesPerRow",
                                                        "minPostDuration",
                                                        "enableVisitorRecord",
                                                        "maxVisitorRecord",
                                                        "enableUpload",
                                                        "uploadSize",
                                                        "uploadPath",
                                                        "uploadTypes",
                                                        "foot"
            };
            for (int i = 0; i < names.Length; i++)
            {
                this.Entity = new Entity.Setting();

                this.Entity.Name = names[i];
                DataSelectSingle(null, null);
                WELLEVAN.Entity.Setting setting = this.Entity;
                try
                {
                    // Type 0 settings store an integer in Value0, and every other type stores a
                    // string in Value1. A non-numeric value for a type-0 setting makes
                    // Convert.ToInt32 throw FormatException.
                    if (setting.Type == 0)
                    { setting.Value0 = Convert.ToInt32(parameters[i + 1]); }
                    else
                    { setting.Value1 = parameters[i + 1]; }
                    DataUpdate(null, null);
                }
                catch (Exception ex)
                {
                    // The exception is rethrown, so the loop stops at the first bad value while
                    // settings saved in earlier iterations stay saved.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// parameters[1] carries the show flag and parameters[2] the announcement text. The date is
        /// the server's current time, formatted in its current culture.
        /// </summary>
        private void updateAnnounce()
        {
            String[] name = new string[] { "announce", "announceDate", "announceShow" };
            String[] values = new string[] { parameters[2], DateTime.Now.ToString(), parameters[1] };

            for (int i = 0; i < name.Length; i++)
            {
                this.Entity = new Entity.Setting();
                this.Entity.Name = name[i];
                DataSelectSingle(null, null);
                WELLEVAN.Entity.Setting setting = this.Entity;
                // Only announceShow (index 2) is numeric and goes into Value0; the text and the
                // date go into Value1.
                if (i == 2)
                    setting.Value0 = Convert.ToInt32(values[i]);
                else
                    setting.Value1 = values[i];

                DataUpdate(null, null);
            }
        }

        /// <summary>
        /// Edits the links XML in place. Every child of the root whose LinkType is Menu gets
        /// parameters[1] as its first child's value, and every FriendLink child gets parameters[2].
        /// Each child must carry a LinkType attribute, or the lookup returns null and .Value
        /// throws.
        /// </summary>
        private void updateLink()
        {
            this.Entity = new Entity.Setting();
            this.Entity.Name = "links";
            this.Entity.Value1 = parameters[1];

            XmlDocument doc = SiteConfig.GetLinksXml();
            XmlNode root = doc.DocumentElement;

            foreach (XmlNode xnode in root.ChildNodes)
            {
                if (xnode.Attributes["LinkType"].Value == "Menu")
                {
                    xnode.FirstChild.Value = parameters[1];
                }
                if (xnode.Attributes["LinkType"].Value == "FriendLink")
                {
                    xnode.FirstChild.Value = parameters[2];
                }
            }
            // MapPath resolves the site-relative path to the physical file, which is overwritten.
            doc.Save(HttpContext.Current.Server.MapPath("/App_Data/Links.xml"));
        }

        #region ICommand 成员

        private Entity.Setting _entity;

        /// <summary>
        /// Hand-off between this command and the Data* event handlers: it is set before an event is
        /// raised and read back after DataSelectSingle.
        /// </summary>
        public Entity.Setting Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }

        private int _keyID;

        public int keyID
        {
            get { return _keyID; }
            set { _keyID = value; }
        }

        public event EventHandler DataInsert;

        public event EventHandler DataUpdate;

        public event EventHandler DataDelete;

        /// <summary>
        /// All four events are raised with a null sender and null args, so handlers work from
        /// Entity or keyID.
        /// </summary>
        public event EventHandler DataSelectSingle;

        #endregion
    }
}
