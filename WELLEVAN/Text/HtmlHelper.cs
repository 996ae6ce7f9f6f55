/*
 * Text helpers for user content: HTML-encoding input, counting URL prefixes, and converting UBB
 * markup through LBSTextHelper. A null argument is treated as an empty string.
 */
using System.Text.RegularExpressions;
using System.Web;

namespace WELLEVAN.Text
{
    public static class HtmlHelper
    {
        /// <summary>
        /// 编码用户输入的HTML，保存后按UBB显示
        /// </summary>
        public static string HtmlSafe(string message)
        {
            return HttpUtility.HtmlEncode(message ?? string.Empty);
        }

        /// <summary>
        /// 文本中网址(http/https/ftp)的个数
        /// </summary>
        public static int CheckHyperlinkCount(string excerpt)
        {
            if (string.IsNullOrEmpty(excerpt))
                return 0;
            return Regex.Matches(excerpt, @"(https?|ftp)://", RegexOptions.IgnoreCase).Count;
        }

        /// <summary>
        /// 换行、UBB代码和表情转为HTML
        /// </summary>
        public static string UBBToHTML(string ubb)
        {
            return LBSTextHelper.lbsUBB(ubb ?? string.Empty, "111111");
        }
    }
}
