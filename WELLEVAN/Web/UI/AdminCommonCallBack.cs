/*
 * Serves the admin panel's asynchronous callbacks from one control. Each request names an action
 * in e.Parameter. The handler either renders one of several user-control views, or first writes
 * changes to settings, links, the announcement, categories or word filters through DbProvider and
 * then renders the matching view into e.Output. Request data arrives in e.Parameters: every update
 * path skips index 0 and reads from index 1 on. The per-area logic mirrors what the single-area
 * callback classes beside it do.
 */
namespace WELLEVAN.Web.UI
{
    using System;
    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using WELLEVAN.WebControls.UI;
    using System.Web.UI;

    public class AdminCommonCallBack : CallBack
    {
        /// <summary>
        /// Sets ExtendClientID to "admincommon" and attaches the handler before base.OnLoad, so
        /// both are in place when the base class's load logic runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.ExtendClientID = "admincommon";
            base.Callback += new CallBackEventHanlder(this.AdminCommonCallBack_Callback);
            base.OnLoad(e);
        }

        /// <summary>
        /// Dispatches on e.Parameter; an action name matching no case writes nothing to the output.
        /// </summary>
        private void AdminCommonCallBack_Callback(object sender, CallBackEventArgs e)
        {
            // All views are loaded on every callback, though each case adds and renders only one
            // of them.
            Control settingsControl = base.Page.LoadControl("Control/settings.ascx");
            Control wordFilterControl = base.Page.LoadControl("Control/wordFilter.ascx");
            Control announceControl = base.Page.LoadControl("Control/announce.ascx");
            Control categoryControl = base.Page.LoadControl("Control/categoryContent.ascx");
            Control linkControl = base.Page.LoadControl("control/linkContent.ascx");
            Control messageControl = base.Page.LoadControl("Control/message.ascx");
            Control linkContentControl = base.Page.LoadControl("control/linkContent.ascx");
            Control miscControl = base.Page.LoadControl("control/misc.ascx");
            switch (e.Parameter)
            {
                case "misc":
                    // Each view is added to this control's Controls before RenderControl, so
                    // ASP.NET brings it through its Init and Load catch-up before its HTML goes to
                    // e.Output.
                    base.Controls.Add(miscControl);
                    miscControl.RenderControl(e.Output);
                    return;

                case "settings":
                    base.Controls.Add(settingsControl);
                    settingsControl.RenderControl(e.Output);
                    return;

                case "updateSettings":
                    // The keys must match, in order, the values the client sends from
                    // e.Parameters[1] on. There are 41 keys, so e.Parameters needs at least 42
                    // entries; blogTitle comes from e.Parameters[1] and foot from
                    // e.Parameters[41].
                    string[] settingKeys = new string[] { 
                        "blogTitle", "blogDescription", "baseURL", "logoImage", "blogWebMaster", "blogWebMasterEmail", "blogLanguage", "defaultViewMode", "articlePerPageNormal", "articlePerPageList", "listEntryPerPage", "commentPerPage", "commentTimeOrder", "showTrackbackWithComment", "showTrackbackPosition", "recentArticleList", 
                        "recentCommentList", "enableDynamicCalendar", "enableContentAutoSplit", "contentAutoSplitChars", "enableRegister", "enableSecurityCode", "enableTrackbackIn", "enableTrackbackOut", "enableComment", "maxCommentLength", "maxCommentURLCount", "enableGuestBook", "entryPerPageGuestBook", "styleSheet", "imageFolder", "smiliesFolder", 
                        "smiliesPerRow", "minPostDuration", "enableVisitorRecord", "maxVisitorRecord", "enableUpload", "uploadSize", "uploadPath", "uploadTypes", "foot"
                     };
                    for (int i = 0; i < settingKeys.Length; i++)
                    {
                        Setting setting = BlogInfo.Instance().GetSetting(settingKeys[i]);
                        // Type 0 settings hold an integer in Value0 and go through
                        // Convert.ToInt32, which throws on non-numeric text; every other type
                        // stores the raw string in Value1.
                        if (setting.Type == 0)
                        {
                            setting.Value0 = Convert.ToInt32(e.Parameters[i + 1]);
                        }
                        else
                        {
                            setting.Value1 = e.Parameters[i + 1];
                        }
                        // Each setting is saved on its own, so an exception part-way leaves the
                        // earlier keys already written.
                        DbProvider.Instance().UpdateSettings(setting);
                    }
                    base.Controls.Add(settingsControl);
                    settingsControl.RenderControl(e.Output);
                    return;

                case "message":
                    base.Controls.Add(messageControl);
                    messageControl.RenderControl(e.Output);
                    return;

                case "linkContent":
                    base.Controls.Add(linkContentControl);
                    linkContentControl.RenderControl(e.Output);
                    return;

                case "updateLink":
                {
                    // The whole link list is one string in the "links" setting's Value1, replaced
                    // wholesale by e.Parameters[1].
                    Setting linkSetting = BlogInfo.Instance().GetSetting("links");
                    linkSetting.Value1 = e.Parameters[1];
                    DbProvider.Instance().UpdateSettings(linkSetting);
                    base.Controls.Add(linkContentControl);
                    linkContentControl.RenderControl(e.Output);
                    return;
                }
                case "announce":
                    base.Controls.Add(announceControl);
                    announceControl.RenderControl(e.Output);
                    return;

                case "updateAnnounce":
                {
                    // Keys and values pair by index: e.Parameters[2] is the text, the date is the
                    // server's current time as text, and e.Parameters[1] is the show flag. For
                    // example, {"updateAnnounce", "1", "Hello"} saves "Hello", the current time
                    // and announceShow = 1.
                    string[] announceKeys = new string[] { "announce", "announceDate", "announceShow" };
                    string[] announceValues = new string[] { e.Parameters[2], DateTime.Now.ToString(), e.Parameters[1] };
                    for (int k = 0; k < announceKeys.Length; k++)
                    {
                        Setting announceSetting = BlogInfo.Instance().GetSetting(announceKeys[k]);
                        // Only announceShow at index 2 is numeric and goes into Value0; text and
                        // date go into Value1.
                        if (k == 2)
                        {
                            announceSetting.Value0 = Convert.ToInt32(announceValues[k]);
                        }
                        else
                        {
                            announceSetting.Value1 = announceValues[k];
                        }
                        DbProvider.Instance().UpdateSettings(announceSetting);
                    }
                    base.Controls.Add(announceControl);
                    announceControl.RenderControl(e.Output);
                    return;
                }
                case "categoryContent":
                    base.Controls.Add(categoryControl);
                    categoryControl.RenderControl(e.Output);
                    return;

                case "updateCategory":
                    // An empty id list skips both the update and the render, so the callback
                    // returns no markup.
                    if (e.Parameters[1].Length > 0)
                    {
                        // The five lists are parallel comma lists, and entry m of each belongs to
                        // one category. Only names are URI-unescaped, so a name can carry a comma
                        // as %2C. For example, ids "4,9", hidden "true,false" and orders "1,2"
                        // make category 4 hidden at order 1 and category 9 visible at order 2. A
                        // list shorter than the ids throws IndexOutOfRangeException.
                        string[] categoryIds = e.Parameters[1].Split(new char[] { ',' });
                        string[] categoryNames = Array.ConvertAll(e.Parameters[2].Split(new char[] { ',' }), Uri.UnescapeDataString);
                        string[] categoryHidden = e.Parameters[3].Split(new char[] { ',' });
                        string[] categoryLocked = e.Parameters[4].Split(new char[] { ',' });
                        string[] categoryOrders = e.Parameters[5].Split(new char[] { ',' });
                        for (int m = 0; m < categoryIds.Length; m++)
                        {
                            // The stored category is loaded first, so fields the request does not
                            // carry keep their current values.
                            Category categoryByID = DbProvider.Instance().GetCategoryByID(Convert.ToInt32(categoryIds[m]));
                            categoryByID.CategoryID = Convert.ToInt32(categoryIds[m]);
                            categoryByID.Name = categoryNames[m];
                            categoryByID.Hidden = bool.Parse(categoryHidden[m]);
                            categoryByID.Locked = bool.Parse(categoryLocked[m]);
                            categoryByID.Order = int.Parse(categoryOrders[m]);
                            DbProvider.Instance().UpdateCategory(categoryByID);
                        }
                        base.Controls.Add(categoryControl);
                        categoryControl.RenderControl(e.Output);
                    }
                    return;

                case "addCategory":
                {
                    // Unlike the update path, the new name is used without URI unescaping.
                    Category category = new Category();
                    category.Name = e.Parameters[1];
                    category.Hidden = bool.Parse(e.Parameters[2]);
                    category.Locked = bool.Parse(e.Parameters[3]);
                    category.Order = Convert.ToInt32(e.Parameters[4]);
                    DbProvider.Instance().InsertCategory(category);
                    base.Controls.Add(categoryControl);
                    categoryControl.RenderControl(e.Output);
                    return;
                }
                case "deleteCategory":
                {
                    // Every entry after index 0 is a category id to delete; with only the action
                    // name present, nothing is deleted and the view is just re-rendered.
                    for (int n = 0; n < e.Parameters.Length; n++)
                    {
                        if (n > 0)
                        {
                            DbProvider.Instance().DeleteCategory(Convert.ToInt32(e.Parameters[n]));
                        }
                    }
                    base.Controls.Add(categoryControl);
                    categoryControl.RenderControl(e.Output);
                    return;
                }
                case "addWordFilter":
                {
                    // e.Parameters[1..4] are text, replacement, regex flag and mode;
                    // Convert.ToBoolean accepts "true"/"false" in any case, and Convert.ToByte
                    // throws outside 0 to 255.
                    WordFilter filter = new WordFilter();
                    filter.Text = e.Parameters[1];
                    filter.Replace = e.Parameters[2];
                    filter.RegExp = Convert.ToBoolean(e.Parameters[3]);
                    filter.Mode = Convert.ToByte(e.Parameters[4]);
                    DbProvider.Instance().InsertWordFilter(filter);
                    base.Controls.Add(wordFilterControl);
                    wordFilterControl.RenderControl(e.Output);
                    return;
                }
                case "deleteWordFilter":
                {
                    // Entries from index 1 on are word filter ids, deleted one at a time.
                    for (int deleteIndex = 0; deleteIndex < e.Parameters.Length; deleteIndex++)
                    {
                        if (deleteIndex > 0)
                        {
                            DbProvider.Instance().DeleteWordFilter(Convert.ToInt32(e.Parameters[deleteIndex]));
                        }
                    }
                    base.Controls.Add(wordFilterControl);
                    wordFilterControl.RenderControl(e.Output);
                    return;
                }
                case "updateWordFilter":
                    if (e.Parameters[1].Length > 0)
                    {
                        // Parallel comma lists as in updateCategory; match text and replacement
                        // are URI-unescaped, so they may hold encoded commas, while the regex and
                        // mode lists are used raw.
                        string[] filterIds = e.Parameters[1].Split(new char[] { ',' });
                        string[] filterTexts = Array.ConvertAll(e.Parameters[2].Split(new char[] { ',' }), Uri.UnescapeDataString);
                        string[] filterReplaces = Array.ConvertAll(e.Parameters[3].Split(new char[] { ',' }), Uri.UnescapeDataString);
                        string[] filterRegExps = e.Parameters[4].Split(new char[] { ',' });
                        string[] filterModes = e.Parameters[5].Split(new char[] { ',' });
                        for (int updateIndex = 0; updateIndex < filterIds.Length; updateIndex++)
                        {
                            WordFilter wordFilterByID = DbProvider.Instance().GetWordFilterByID(Convert.ToInt32(filterIds[updateIndex]));
                            wordFilterByID.Text = filterTexts[updateIndex];
                            wordFilterByID.Replace = filterReplaces[updateIndex];
                            wordFilterByID.RegExp = bool.Parse(filterRegExps[updateIndex]);
                            wordFilterByID.Mode = Convert.ToByte(filterModes[updateIndex]);
                            DbProvider.Instance().UpdateWordFilter(wordFilterByID);
                        }
                        base.Controls.Add(wordFilterControl);
                        wordFilterControl.RenderControl(e.Output);
                    }
                    return;

                // Plain view request with no data change.
                case "wordFilter":
                    base.Controls.Add(wordFilterControl);
                    wordFilterControl.RenderControl(e.Output);
                    return;
            }
        }
    }
}
