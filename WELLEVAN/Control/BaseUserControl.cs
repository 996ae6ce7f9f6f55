/*
 * Base class for the site's user controls. It gives them shortcuts to blog settings, the current
 * user's rights, language strings, URL builders and the signed-in name. It also adds an error
 * display that replaces the control's content, and a security-code check that uses that display.
 * Settings are fetched from BlogInfo.Instance() on each call, so the control does not cache them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using WELLEVAN.Entity;
using WELLEVAN.Resources;
using WELLEVAN.Security;
using WELLEVAN.Web;
using WELLEVAN.Web.UI;

namespace WELLEVAN.Control
{
    public class BaseUserControl : System.Web.UI.UserControl
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Returns Value1 when isvalue1 is true and Value0 otherwise, each as a string; if
        /// GetSetting gives back no object, the member access throws.
        /// </summary>
        public string GetSettingValue(string setName, bool isvalue1)
        {
            Setting set = GetSetting(setName);
            string value;
            if (isvalue1)
            {
                value = set.Value1.ToString();
            }
            else
            {
                value = set.Value0.ToString();

            }
            return value;
        }

        /// <summary>
        /// Prefers Value1 and falls back to Value0 when Value1 is null or empty; for example,
        /// Value1 "" and Value0 "20" gives "20". The non-empty branch looks the setting up a second
        /// time through the two-argument overload.
        /// </summary>
        public string GetSettingValue(string setName)
        {
            Setting set = GetSetting(setName);
            if (set.Value1==null||set.Value1==string.Empty)
            {
                return set.Value0.ToString();
            }
            else
            {
                return GetSettingValue(setName, true);
            }

        }

        public string GetSettings(string setName)
        {
            return GetSettingValue(setName);
        }
        public BlogInfo BlogInfo
        {
            get { return BlogInfo.Instance(); }
        }

        /// <summary>
        /// Needs a current user that has a group; if either is missing, the property chain throws.
        /// </summary>
        public Right Power
        {
            get { return BlogInfo.CurrentUser.Group.Power; }
        }

        public Setting GetSetting(string setName)
        {
            return BlogInfo.Instance().GetSetting(setName);
        }
        public Dictionary<string, string> lang
        {
            get { return Language.Instance().getLanguage(); }
        }

        public UrlFormatsProvider urlFormats
        {
            get { return UrlFormatsProvider.Instance(); }
        }

        public ReWriteUrls reUrlFormats
        {
            get { return ReWriteUrls.Instance(); }
        }

        public string BaseUrl
        {
            get
            {
                return BlogInfo.Instance().BaseUrl;
            }
        }

        public string UserName
        {
            get
            {
                return HttpContext.Current.User.Identity.Name;
            }
        }

        /// <summary>
        /// Removes every child control first, so only the message box renders in this control's
        /// place.
        /// </summary>
        public void ShowError(string error)
        {
            Controls.Clear();
            Controls.Add(new MessageBox(WELLEVAN.Web.UI.MessageType.Error, "错误", error, "返回"));
        }

        /// <summary>
        /// 检测验证码，错误时显示错误并返回 false
        /// </summary>
        public bool CheckSecurityCode()
        {
            try
            {
                // The code is read from the posted scode field; any exception from the check
                // counts as a failure, and its message is shown through ShowError.
                StringSecurity.CheckSecurityCode(Request.Form["scode"]);
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
                return false;
            }
            return true;
        }
    }
}
