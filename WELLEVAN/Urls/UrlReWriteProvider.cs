/*
 * Maps a requested path to a rewritten URL. The path must first satisfy the filter expression;
 * LocationSet then picks the target, and the request's original query string is appended.
 * RewriteUrl then applies a URL and query to the current request.
 */
using System.Web;

namespace WELLEVAN.Urls
{
    /// <summary>
    /// 把友好网址改写为实际页面
    /// </summary>
    public class UrlReWriteProvider
    {
        private readonly LocationSet locations;
        private readonly ApplicationKeyMapping fileFilter;

        /// <param name="fileExpression">请求路径匹配此正则时才查找改写规则</param>
        public UrlReWriteProvider(LocationSet locations, string fileExpression)
        {
            this.locations = locations;
            this.fileFilter = new ApplicationKeyMapping("filter", fileExpression);
        }

        /// <summary>
        /// 返回改写后的 "路径?查询"，请求原有的查询附在后面；不需改写时返回null
        /// </summary>
        public string GetRewrittenUrl(HttpContext context)
        {
            string path = context.Request.Path;
            if (!fileFilter.IsMatch(path))
                return null;
            string url = locations.Rewrite(path);
            if (url == null)
                return null;
            string query = context.Request.Url.Query;
            // Query includes its leading '?', so a length of 1 or less means there is no query.
            // For example, target /show.aspx?id=42 with query ?page=2 gives
            // /show.aspx?id=42&page=2.
            if (query.Length > 1)
                url += (url.IndexOf('?') >= 0 ? "&" : "?") + query.Substring(1);
            return url;
        }

        public void RewriteUrl(HttpContext context, string url, string queryString)
        {
            // Passes an empty path info, so only the path and the query string are replaced; a
            // null query string becomes empty.
            context.RewritePath(url, string.Empty, queryString ?? string.Empty);
        }
    }
}
