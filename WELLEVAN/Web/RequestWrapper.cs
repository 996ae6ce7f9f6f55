/*
 * Reads query, form and client values from the current HttpContext request. String reads return
 * empty strings or the control's own value instead of null. Boolean reads accept checkbox "on" as
 * true.
 */
using System.Web;
using System.Web.UI.HtmlControls;
using WELLEVAN.Common;

namespace WELLEVAN.Web
{
    /// <summary>
    /// 读取当前请求的查询、表单和客户端信息
    /// </summary>
    public static class RequestWrapper
    {
        public static string GetQueryString(string name)
        {
            // Delegates to WebRequest in WELLEVAN.Common.
            return WebRequest.GetQueryString(name);
        }

        /// <summary>
        /// 没有该查询时返回-1
        /// </summary>
        public static int GetQueryInt(string name)
        {
            return WebRequest.GetQueryInt(name);
        }

        public static string GetFormString(string name)
        {
            // A missing field returns an empty string, not null.
            return HttpContext.Current.Request.Form[name] ?? string.Empty;
        }

        /// <summary>
        /// 表单值为 true 或 on(选中的复选框)时返回true
        /// </summary>
        public static bool GetFormbool(string name)
        {
            string text = HttpContext.Current.Request.Form[name];
            bool value;
            // "on" is true. bool.TryParse ignores case, so "True" is also true, while a missing
            // field, "false" or any other text is false.
            return text == "on" || (bool.TryParse(text, out value) && value);
        }

        /// <summary>
        /// 输入框的name被控件适配器改写为ID，所以按ID读取表单
        /// </summary>
        public static string GetFormString(HtmlInputText input)
        {
            // When the field was not posted, this falls back to the control's Value.
            return HttpContext.Current.Request.Form[input.ID] ?? input.Value;
        }

        public static bool GetCheckForm(HtmlInputCheckBox checkBox)
        {
            // True if the control is already checked or if its ID appears in the posted form.
            return checkBox.Checked || HttpContext.Current.Request.Form[checkBox.ID] != null;
        }

        public static string IP
        {
            get { return HttpContext.Current.Request.UserHostAddress; }
        }

        /// <summary>
        /// 应用程序的虚拟路径，不带结尾的“/”（根目录时为空字符串）
        /// </summary>
        public static string ApplicationPath
        {
            // "/" becomes "" and "/blog/" becomes "/blog", so callers append paths that begin with
            // "/".
            get { return HttpContext.Current.Request.ApplicationPath.TrimEnd('/'); }
        }
    }
}
