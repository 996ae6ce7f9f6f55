/*
 * Handles link-list callbacks: "linkContent" renders linkContent.ascx into e.Output, and
 * "updateLink" first replaces the "links" setting's Value1 with e.Parameters[1], saves it through
 * DbProvider, then renders the same view.
 */
namespace WELLEVAN.Web.UI
{
    using System;
    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using WELLEVAN.WebControls.UI;
    using System.Web.UI;

    public class LinkCallCallBack : CallBack
    {
        protected override void OnLoad(EventArgs e)
        {
            base.ExtendClientID = "linkContent";
            base.Callback += new CallBackEventHanlder(this.LinkCallCallBack_Callback);
            base.OnLoad(e);
        }

        public void LinkCallCallBack_Callback(object sender, CallBackEventArgs e)
        {
            Control control = base.Page.LoadControl("control/linkContent.ascx");
            switch (e.Parameter)
            {
                case "linkContent":
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;

                case "updateLink":
                {
                    Setting setting = BlogInfo.Instance().GetSetting("links");
                    // The string is stored exactly as sent, with no splitting or unescaping.
                    setting.Value1 = e.Parameters[1];
                    DbProvider.Instance().UpdateSettings(setting);
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
                }
            }
        }
    }
}
