/*
 * Handles announcement callbacks: "announce" just renders announce.ascx into e.Output, while
 * "updateAnnounce" first saves the text, a server-time date stamp and the show flag as three
 * settings through DbProvider and then renders the same view.
 */
namespace WELLEVAN.Web.UI
{
    using System;

    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using System.Web.UI;
    using WELLEVAN.WebControls.UI;
    public class AnnounceCallBack : CallBack
    {
        protected override void OnLoad(EventArgs e)
        {
            base.ExtendClientID = "announceContent";
            base.Callback += new CallBackEventHanlder(this.AnnounceCallBack_Callback);
            base.OnLoad(e);
        }

        private void AnnounceCallBack_Callback(object sender, CallBackEventArgs e)
        {
            Control control = base.Page.LoadControl("Control/announce.ascx");
            switch (e.Parameter)
            {
                case "announce":
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;

                case "updateAnnounce":
                {
                    string[] announceKeys = new string[] { "announce", "announceDate", "announceShow" };
                    // e.Parameters[2] is the text and e.Parameters[1] the show flag; the date is
                    // DateTime.Now formatted in the server's current culture.
                    string[] announceValues = new string[] { e.Parameters[2], DateTime.Now.ToString(), e.Parameters[1] };
                    for (int i = 0; i < announceKeys.Length; i++)
                    {
                        Setting setting = BlogInfo.Instance().GetSetting(announceKeys[i]);
                        // announceShow is the only integer setting, kept in Value0;
                        // Convert.ToInt32 throws on a non-numeric flag.
                        if (i == 2)
                        {
                            setting.Value0 = Convert.ToInt32(announceValues[i]);
                        }
                        else
                        {
                            setting.Value1 = announceValues[i];
                        }
                        DbProvider.Instance().UpdateSettings(setting);
                    }
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
                }
            }
        }
    }
}
