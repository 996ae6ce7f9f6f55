/*
 * Handles the general settings panel: "settings" renders settings.ascx and "message" renders
 * message.ascx. "updateSettings" writes 41 blog settings from the request through DbProvider and
 * then renders settings.ascx into e.Output.
 */
namespace WELLEVAN.Web.UI
{
    using System;
    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using WELLEVAN.WebControls.UI;
    using System.Web.UI;

    public class SettingsCallBack : CallBack
    {
        protected override void OnLoad(EventArgs e)
        {
            base.Callback += new CallBackEventHanlder(this.SettingsCallBack_Callback);
            base.OnLoad(e);
        }

        public void SettingsCallBack_Callback(object sender, CallBackEventArgs e)
        {
            Control control = base.Page.LoadControl("Control/settings.ascx");
            switch (e.Parameter)
            {
                case "settings":
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;

                case "updateSettings":
                {
                    // Order matters: key i is read from e.Parameters[i + 1], so blogTitle comes
                    // from index 1 and foot from index 41, and the request must carry at least 42
                    // entries.
                    string[] blogSettingKeys = new string[] { 
                        "blogTitle", "blogDescription", "baseURL", "logoImage", "blogWebMaster", "blogWebMasterEmail", "blogLanguage", "defaultViewMode", "articlePerPageNormal", "articlePerPageList", "listEntryPerPage", "commentPerPage", "commentTimeOrder", "showTrackbackWithComment", "showTrackbackPosition", "recentArticleList", 
                        "recentCommentList", "enableDynamicCalendar", "enableContentAutoSplit", "contentAutoSplitChars", "enableRegister", "enableSecurityCode", "enableTrackbackIn", "enableTrackbackOut", "enableComment", "maxCommentLength", "maxCommentURLCount", "enableGuestBook", "entryPerPageGuestBook", "styleSheet", "imageFolder", "smiliesFolder", 
                        "smiliesPerRow", "minPostDuration", "enableVisitorRecord", "maxVisitorRecord", "enableUpload", "uploadSize", "uploadPath", "uploadTypes", "foot"
                     };
                    for (int i = 0; i < blogSettingKeys.Length; i++)
                    {
                        Setting setting = BlogInfo.Instance().GetSetting(blogSettingKeys[i]);
                        // Type 0 settings are integers in Value0 and throw FormatException on
                        // non-numeric text; all other types keep the raw string in Value1.
                        if (setting.Type == 0)
                        {
                            setting.Value0 = Convert.ToInt32(e.Parameters[i + 1]);
                        }
                        else
                        {
                            setting.Value1 = e.Parameters[i + 1];
                        }
                        // Saved one key at a time, so a failure part-way leaves the earlier keys
                        // written.
                        DbProvider.Instance().UpdateSettings(setting);
                    }
                    // Added to Controls before rendering so ASP.NET runs its lifecycle catch-up on
                    // the view.
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
                }
                case "message":
                {
                    Control child = base.Page.LoadControl("Control/message.ascx");
                    base.Controls.Add(child);
                    child.RenderControl(e.Output);
                    return;
                }
            }
        }
    }
}
