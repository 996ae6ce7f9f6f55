/*
 * Builds the onclick script strings for page links. Each string is a return statement that calls a
 * client function, with the given IDs or values formatted in. The class holds no state and only
 * formats strings, so the same arguments always give the same script.
 */
namespace WELLEVAN.Web
{
    /// <summary>
    /// 生成界面链接的onclick脚本，调用站点脚本 js/WELLEVAN.js 中加载回调命令的函数
    /// (返回false，不再打开链接的href)
    /// </summary>
    public class UrlFormatsProvider
    {
        /// <summary>
        /// Created once when the class is first used; Instance always returns this same object.
        /// </summary>
        private static readonly UrlFormatsProvider instance = new UrlFormatsProvider();

        public static UrlFormatsProvider Instance()
        {
            return instance;
        }

        /// <summary>
        /// articleList 第一页
        /// </summary>
        public string Index()
        {
            // Links that take no arguments are fixed strings.
            return "return WELLEVANPage.Index()";
        }

        /// <summary>
        /// singleArticle ?ID=
        /// </summary>
        public string ArticleConent(int articleID)
        {
            // For example, articleID 12 gives return WELLEVANPage.ArticleContent(12).
            return string.Format("return WELLEVANPage.ArticleContent({0})", articleID);
        }

        /// <summary>
        /// articleList ?catID=
        /// </summary>
        public string ArticleCategoryUrl(int categoryID)
        {
            // The leading 1 is the page number, so category links always open the first page. For
            // example, categoryID 5 gives ArticleCall(1,'cat',5).
            return string.Format("return WELLEVANPage.ArticleCall(1,'cat',{0})", categoryID);
        }

        /// <summary>
        /// articleList ?mode=normal|list，由Cookie.SetModeCookie保存
        /// </summary>
        public string ArticleModeUrl(string mode)
        {
            // mode is placed between single quotes without escaping, so it must not contain a
            // quote or a backslash.
            return string.Format("return WELLEVANPage.ArticleMode('{0}')", mode);
        }

        /// <summary>
        /// articleList ?date=yyyy-MM
        /// </summary>
        public string ArticleDateUrl(string date)
        {
            // date is written between single quotes as it stands, in the yyyy-MM form the summary
            // names.
            return string.Format("return WELLEVANPage.ArticleCall(1,'date','{0}')", date);
        }

        /// <summary>
        /// trackbacklist ?id=
        /// </summary>
        public string ArticleTrackBack(int articleID)
        {
            return string.Format("return WELLEVANPage.TrackBackCall({0})", articleID);
        }

        /// <summary>
        /// userDetails ?id= (不含引号，也用在单引号的属性中)
        /// </summary>
        public string UserDetail(int userID)
        {
            return string.Format("return WELLEVANUser.detail({0})", userID);
        }

        /// <summary>
        /// articleList ?user=
        /// </summary>
        public string UserArticle(int userID)
        {
            return string.Format("return WELLEVANPage.ArticleCall(1,'user',{0})", userID);
        }

        /// <summary>
        /// commentlist ?user=
        /// </summary>
        public string UserComment(int userID)
        {
            // Same pattern as the category link, with the 'user' filter. For example, userID 3
            // gives CommentCall(1,'user',3).
            return string.Format("return WELLEVANPage.CommentCall(1,'user',{0})", userID);
        }

        public string UserList()
        {
            return "return WELLEVANPage.UserList()";
        }

        public string Comment()
        {
            return "return WELLEVANPage.Comments()";
        }

        public string Visitors()
        {
            return "return WELLEVANPage.Visitors()";
        }

        public string TagCloud()
        {
            return "return WELLEVANPage.TagCloud()";
        }

        public string CommentEditUrl(int commentID, int logID)
        {
            // The comment ID comes first and logID second. For example, commentID 8 with logID 2
            // gives EditComment(8,2).
            return string.Format("return WELLEVANPage.EditComment({0},{1})", commentID, logID);
        }

        /// <summary>
        /// deleteComment 表单id
        /// </summary>
        public string CommentDeleteUrl(int commentID, int logID)
        {
            return string.Format("return WELLEVANPage.DeleteComment({0},{1})", commentID, logID);
        }

        /// <summary>
        /// deleteGuestBook 表单id
        /// </summary>
        public string GuestBookDeleteUrl(int guestBookID)
        {
            return string.Format("return WELLEVANPage.DeleteGuestBook({0})", guestBookID);
        }

        /// <summary>
        /// deleteTrackBack 表单id
        /// </summary>
        public string TrackBackDeleteUrl(int trackBackID)
        {
            return string.Format("return WELLEVANPage.DeleteTrackBack({0})", trackBackID);
        }
    }
}
