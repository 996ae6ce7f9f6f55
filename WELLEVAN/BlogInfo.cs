/*
 * Gives pages a single shared object for the current user and for named site settings. Each
 * setting property passes its key to GetSetting, which reads the long-duration settings collection
 * from Cacher, and returns the row's Value0 as an int or Value1 as a string. The counter setters
 * go through SetCounter, which edits that Setting object and saves it with DbProvider. CurrentUser
 * is resolved at most once per request after authentication and kept in HttpContext.Items.
 */
using System.Web;
using System.Web.Security;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;

namespace WELLEVAN
{
    /// <summary>
    /// 博客全局设置与当前用户。
    /// 设置每次都经 Cacher.GetSetting（缓存键 settings）读取，缓存清除后即读到数据库中的新值。
    /// </summary>
    public class BlogInfo
    {
        /// <summary>
        /// Created when the type is first used; the class keeps no instance fields, so every caller
        /// shares the same behaviour.
        /// </summary>
        private static readonly BlogInfo instance = new BlogInfo();
        /// <summary>
        /// HttpContext.Items key holding the resolved user; the entry lives only for the current
        /// request.
        /// </summary>
        private static readonly string CurrentUserKey = "BlogInfoCurrentUser";

        public static BlogInfo Instance()
        {
            return instance;
        }

        /// <summary>
        /// The key is the set_name of a stored setting, such as blogTitle for Title; the collection
        /// is fetched again on every call.
        /// </summary>
        public Setting GetSetting(string name)
        {
            return Cacher.GetSetting(CacheDuration.Long)[name];
        }

        /// <summary>
        /// Integer half of a setting, used by the count, size and Enable* properties.
        /// </summary>
        private int GetValue0(string name)
        {
            return GetSetting(name).Value0;
        }

        private string GetValue1(string name)
        {
            return GetSetting(name).Value1;
        }

        /// <summary>
        /// 计数器同时改缓存中的设置和数据库
        /// </summary>
        private void SetCounter(string name, int value)
        {
            Setting setting = GetSetting(name);
            setting.Value0 = value;
            DbProvider.Instance().UpdateSettings(setting);
        }

        #region 当前用户

        /// <summary>
        /// Forms 认证的登录用户，未登录（或认证尚未进行）时为第 2 组（游客）的用户。
        /// 每个请求取一次，存在 HttpContext.Items 中。
        /// </summary>
        public User CurrentUser
        {
            get
            {
                // Without a request, a new guest is built on every access and nothing is kept.
                HttpContext context = HttpContext.Current;
                if (context == null)
                    return CreateGuest();
                User user = (User)context.Items[CurrentUserKey];
                if (user == null)
                {
                    // An authenticated identity is looked up by name; an identity that is present
                    // but not authenticated skips the cookie and ends as a guest.
                    if (context.User != null && context.User.Identity.IsAuthenticated)
                        user = UserData.GetUserByName(context.User.Identity.Name);
                    else if (context.User == null)
                        user = GetCookieUser(context);
                    // A name with no matching account, a bad or expired ticket, or an anonymous
                    // visit all end here.
                    if (user == null)
                        user = CreateGuest();
                    // BeginRequest 时认证还未进行，那时读到的用户不保存
                    if (context.User != null)
                        context.Items[CurrentUserKey] = user;
                }
                return user;
            }
            // Replaces the user for the rest of this request only; nothing is written to the
            // database or cookie.
            set { HttpContext.Current.Items[CurrentUserKey] = value; }
        }

        /// <summary>
        /// 认证之前（如 BeginRequest）由 Forms 认证票据取得登录用户
        /// </summary>
        private static User GetCookieUser(HttpContext context)
        {
            HttpCookie cookie = context.Request.Cookies[FormsAuthentication.FormsCookieName];
            // No cookie, or one with an empty value, means not logged in.
            if (cookie == null || string.IsNullOrEmpty(cookie.Value))
                return null;
            try
            {
                FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(cookie.Value);
                // Decrypt can return null; that and an expired ticket both count as not logged in,
                // otherwise the ticket's Name is the user name.
                return ticket == null || ticket.Expired ? null : UserData.GetUserByName(ticket.Name);
            }
            catch (System.ArgumentException)
            {
                // A value that cannot be decrypted raises ArgumentException, which is also treated
                // as not logged in.
                return null;
            }
        }

        private static User CreateGuest()
        {
            // A fresh object on each call, so a guest changed in one request does not affect
            // another.
            User guest = new User();
            // 游客的 UserID 为 -1，不与匿名内容的作者 ID 0 相同
            guest.UserID = -1;
            guest.UserName = "游客";
            guest.GroupID = 2;
            // Group 2's rights come from the cached group list; Group is null if no group 2
            // exists.
            guest.Group = UserGroupData.GetUserGroupByID(2);
            return guest;
        }

        #endregion

        #region 站点设置

        public string Title
        {
            get { return GetValue1("blogTitle"); }
        }

        public string SubTitle
        {
            get { return GetValue1("blogDescription"); }
        }

        public string BaseUrl
        {
            get { return GetValue1("baseURL"); }
        }

        public string LogoImage
        {
            get { return GetValue1("logoImage"); }
        }

        public string Language
        {
            get { return GetValue1("blogLanguage"); }
        }

        public string SkinPath
        {
            get { return GetValue1("styleSheet"); }
        }

        public string SmiliePath
        {
            get { return GetValue1("smiliesFolder"); }
        }

        public int ArticlePerPageNormal
        {
            get { return GetValue0("articlePerPageNormal"); }
        }

        public int ArticlePerPageList
        {
            get { return GetValue0("articlePerPageList"); }
        }

        public int RecentArticleList
        {
            get { return GetValue0("recentArticleList"); }
        }

        public int RecentCommentList
        {
            get { return GetValue0("recentCommentList"); }
        }

        /// <summary>
        /// Switches are returned as int from Value0, not bool, so callers decide how to test them.
        /// </summary>
        public int EnableContentAutoSplit
        {
            get { return GetValue0("enableContentAutoSplit"); }
        }

        public int EnableRegister
        {
            get { return GetValue0("enableRegister"); }
        }

        public int EnableSecurityCode
        {
            get { return GetValue0("enableSecurityCode"); }
        }

        public int EnableTrackbackIn
        {
            get { return GetValue0("enableTrackbackIn"); }
        }

        public int EnableComment
        {
            get { return GetValue0("enableComment"); }
        }

        public int MaxCommentURLCount
        {
            get { return GetValue0("maxCommentURLCount"); }
        }

        public int EnableGuestBook
        {
            get { return GetValue0("enableGuestBook"); }
        }

        public int EnableUpLoad
        {
            get { return GetValue0("enableUpload"); }
        }

        /// <summary>
        /// 字节数
        /// </summary>
        public int UpLoadSize
        {
            get { return GetValue0("uploadSize"); }
        }

        public string UploadPath
        {
            get { return GetValue1("uploadPath"); }
        }

        /// <summary>
        /// 逗号分隔的扩展名，如 jpg,gif,zip
        /// </summary>
        public string UploadType
        {
            get { return GetValue1("uploadTypes"); }
        }

        #endregion

        #region 公告

        public string Announce
        {
            get { return GetValue1("announce"); }
        }

        public int AnnounceShow
        {
            get { return GetValue0("announceShow"); }
        }

        public string AnnounceDate
        {
            get { return GetValue1("announceDate"); }
        }

        /// <summary>
        /// 公告按全部 UBB 标记解析，与文章相同
        /// </summary>
        public string announceUBBFlags
        {
            // A constant, not read from the settings table.
            get { return "111111"; }
        }

        #endregion

        #region 计数器

        public int ArticleCount
        {
            get { return GetValue0("counterArticle"); }
            set { SetCounter("counterArticle", value); }
        }

        /// <summary>
        /// Read-only here: comment counts are recounted in the database by CommentFacade, which
        /// then drops the settings cache.
        /// </summary>
        public int CommentCount
        {
            get { return GetValue0("counterComment"); }
        }

        public int UserCount
        {
            get { return GetValue0("counterUser"); }
            set { SetCounter("counterUser", value); }
        }

        public int PingTrackCount
        {
            get { return GetValue0("counterTrackback"); }
            set { SetCounter("counterTrackback", value); }
        }

        #endregion
    }
}
