namespace WELLEVAN.Web
{
    /// <summary>
    /// Cookie 的名称
    /// </summary>
    public static class StateKey
    {
        /// <summary>
        /// 所选皮肤的样式表路径
        /// </summary>
        public static string SkinCookieKey
        {
            get { return "skin"; }
        }

        /// <summary>
        /// 文章列表的查看模式：normal 或 list
        /// </summary>
        public static string ArticleModeCookieKey
        {
            get { return "articleMode"; }
        }
    }
}
