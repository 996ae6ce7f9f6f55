/*
 * Shortens text for display by cutting it to a character count and adding an ellipsis.
 */
namespace WELLEVAN.Text
{
    public static class StringHelper
    {
        /// <summary>
        /// 超过length个字符时截取并加上“...”
        /// </summary>
        public static string SubStr(int length, string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            if (text.Length <= length)
                return text;
            // For example, length 5 and "abcdefgh" give "abcde...", so a truncated result is
            // always length + 3 characters long.
            return text.Substring(0, length) + "...";
        }
    }
}
