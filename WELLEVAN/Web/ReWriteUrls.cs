/*
 * Builds friendly URLs under the application path. Because ApplicationPath has no trailing slash,
 * each format adds its own. At "/blog", ArticleConent(5) gives "/blog/article/5.aspx"; at the root
 * it gives "/article/5.aspx".
 */
namespace WELLEVAN.Web
{
    /// <summary>
    /// 生成友好网址，SiteUrls.config 中的规则把它们改写回实际页面
    /// </summary>
    public class ReWriteUrls
    {
        /// <summary>
        /// Created once, eagerly. The class holds no state, so the one instance serves every
        /// request.
        /// </summary>
        private static readonly ReWriteUrls instance = new ReWriteUrls();

        public static ReWriteUrls Instance()
        {
            return instance;
        }

        /// <summary>
        /// 首页：/ -> default.aspx
        /// </summary>
        public string Index()
        {
            // At the root this gives "/", and at "/blog" it gives "/blog/".
            return RequestWrapper.ApplicationPath + "/";
        }

        /// <summary>
        /// /article/5.aspx -> article.aspx?id=5
        /// </summary>
        public string ArticleConent(int id)
        {
            return string.Format("{0}/article/{1}.aspx", RequestWrapper.ApplicationPath, id);
        }

        /// <summary>
        /// /category/3.aspx -> default.aspx?catID=3
        /// </summary>
        public string ArticleCategoryUrl(int id)
        {
            return string.Format("{0}/category/{1}.aspx", RequestWrapper.ApplicationPath, id);
        }

        /// <summary>
        /// /guestbook.aspx -> gbook.aspx
        /// </summary>
        public string GuestBook()
        {
            return RequestWrapper.ApplicationPath + "/guestbook.aspx";
        }
    }
}
