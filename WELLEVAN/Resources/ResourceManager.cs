/*
 * Gives controls their text by key, through one TryGetValue lookup in the dictionary that
 * Language.Instance().getLanguage() returns.
 */
namespace WELLEVAN.Resources
{
    /// <summary>
    /// 控件使用的多语言文字，与 Language 读取同一组语言文件
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// 语言文件中没有该键时返回null
        /// </summary>
        public static string GetString(string resourceName)
        {
            string value;
            // The bool result is ignored, because a miss leaves value at its default.
            Language.Instance().getLanguage().TryGetValue(resourceName, out value);
            return value;
        }
    }
}
