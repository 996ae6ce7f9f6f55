/*
 * Every read tries ContentCache first, falls back to DbProvider on a miss and then stores what it
 * got. Three schemes are used: one entry per article ID, position-based ID pages through
 * PageCacheHelp for the home and category listings, and whole-page entries under formatted keys
 * for user and date listings. Single articles and whole pages are stored only when the provider
 * returns non-null, so an unknown article ID reaches the database on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 文章读取。单篇文章缓存在 ArticleFacade.OneArticleKey 下；首页（分类 0）和分类列表经 PageCacheHelp
    /// 缓存为 ID 数组加单篇文章，ArticleFacade 在添加文章时把新 ID 插到数组前面。
    /// 其余分页列表的键记在 Cacher.GetArticleKey() 中，由 ArticleFacade 经 Cacher.RemoveArticleKey() 清除。
    /// </summary>
    public class ArticleData
    {
        private static readonly string TopArticleKey = "TopArticleKey";
        /// <summary>
        /// Formatted with start index, page size and user ID, e.g. 1, 10 and 5 give
        /// ArticleUserPage:Index1PageSize10UserID5.
        /// </summary>
        private static readonly string ArticleUserPageKey = "ArticleUserPage:Index{0}PageSize{1}UserID{2}";
        /// <summary>
        /// Year, month and day pages share this pattern; the date part is the year, year-month
        /// without padding, or yyyy-MM-dd, so the three kinds never share a key.
        /// </summary>
        private static readonly string ArticleDatePageKey = "ArticleDatePage:Index{0}PageSize{1}Date{2}";

        public static Article GetArticleByID(int logID)
        {
            // Same key CommentFacade removes when a comment on this article changes.
            string key = string.Format(ArticleFacade.OneArticleKey, logID);
            ContentCache cache = ContentCache.Instantiate();
            Article art = (Article)cache[key];
            if (art == null)
            {
                art = DbProvider.Instance().GetArticleByID(logID);
                if (art != null)
                {
                    cache.Insert(key, art, CacheDuration.Long);
                }
            }
            return art;
        }

        public static IPagedCollection<Article> GetPageArticle(int startIndex, int pageSize, CacheDuration cacheDuration)
        {
            return GetPageFromCache(0, startIndex, pageSize);
        }

        public static IPagedCollection<Article> GetPageArticleByCatID(int startIndex, int pageSize, int cat)
        {
            return GetPageFromCache(cat, startIndex, pageSize);
        }

        /// <summary>
        /// catID 为 0 时是全部文章
        /// </summary>
        private static IPagedCollection<Article> GetPageFromCache(int catID, int startIndex, int pageSize)
        {
            // 分页控件的 startIndex 从 1 数起，ID 数组的位置从 0 数起
            PageCacheHelp help = new PageCacheHelp(catID, null,
                new PageSetting(startIndex - 1, startIndex - 1 + pageSize, PageCacheHelp.OneArticleKey));
            // Any empty slice is treated as a miss and reloaded from the database.
            IPagedCollection<Article> list = help.GetPageFromCatCatche<Article>();
            if (!list.Any())
            {
                // The provider calls take the 1-based startIndex; only the cache positions are
                // 0-based.
                if (catID == 0)
                    list = DbProvider.Instance().GetAllArticleByPage(startIndex, pageSize);
                else
                    list = DbProvider.Instance().GetCatArticleByPage(startIndex, pageSize, catID);
                help.List = list;
                // The range is rebuilt from the rows returned: start 11 with page size 10 but 4
                // rows left covers positions 10 to 14, not 10 to 20.
                help.Setting = new PageSetting(startIndex - 1, startIndex - 1 + list.Count(), PageCacheHelp.OneArticleKey);
                help.SetCache();
            }
            return list;
        }

        public static IPagedCollection<Article> GetPageArticleBySelected(int startIndex, int pageSize)
        {
            // Selected articles are paged and cached by Cacher, not here.
            return Cacher.GetPageArticleBySelected(startIndex, pageSize);
        }

        public static IPagedCollection<Article> GetPageArticleByUserID(int startIndex, int pageSize, int user)
        {
            // User pages are always cached for the long duration; the date methods take the
            // duration from the caller.
            return GetCachedPage(string.Format(ArticleUserPageKey, startIndex, pageSize, user), CacheDuration.Long,
                () => DbProvider.Instance().GetArticleByUserID(startIndex, pageSize, user));
        }

        public static IPagedCollection<Article> GetArticleByYear(int startIndex, int pageSize, int year, CacheDuration cacheDuration)
        {
            return GetCachedPage(string.Format(ArticleDatePageKey, startIndex, pageSize, year), cacheDuration,
                () => DbProvider.Instance().GetPagedArticleByYear(startIndex, pageSize, year));
        }

        public static IPagedCollection<Article> GetArticleByMonth(int startIndex, int pageSize, int year, int month, CacheDuration cacheDuration)
        {
            return GetCachedPage(string.Format(ArticleDatePageKey, startIndex, pageSize, year + "-" + month), cacheDuration,
                () => DbProvider.Instance().GetPagedArticleByMonth(startIndex, pageSize, year, month));
        }

        public static IPagedCollection<Article> GetArticleByDay(int startIndex, int pageSize, DateTime date, CacheDuration cacheDuration)
        {
            return GetCachedPage(string.Format(ArticleDatePageKey, startIndex, pageSize, date.ToString("yyyy-MM-dd")), cacheDuration,
                () => DbProvider.Instance().GetPagedArticleByDay(startIndex, pageSize, date));
        }

        /// <summary>
        /// 缓存中没有时由 load 读出，并记入文章缓存键（文章变动时一起清除）
        /// </summary>
        private static IPagedCollection<Article> GetCachedPage(string key, CacheDuration cacheDuration, Func<IPagedCollection<Article>> load)
        {
            IPagedCollection<Article> list = (IPagedCollection<Article>)ContentCache.Instantiate()[key];
            if (list == null)
            {
                // load runs only on a miss, and its closure uses the same arguments as the key, so
                // key and query match.
                list = load();
                if (list != null)
                {
                    ContentCache.Instantiate().Insert(key, list, cacheDuration);
                    // Only stored pages are registered, so the key list never names entries that
                    // were not inserted.
                    Cacher.GetArticleKey().Add(key);
                }
            }
            return list;
        }

        /// <summary>
        /// 最新文章，条数为设置 recentArticleList
        /// </summary>
        public static List<Article> GetTopArticle()
        {
            return GetTopArticle(BlogInfo.Instance().RecentArticleList);
        }

        /// <summary>
        /// 所有条数共用一个缓存键，第一次读取的条数决定缓存的列表
        /// </summary>
        public static List<Article> GetTopArticle(int count)
        {
            ContentCache cache = ContentCache.Instantiate();
            List<Article> list = (List<Article>)cache[TopArticleKey];
            if (list == null)
            {
                // The provider's result is copied into a List<Article> so the cast on the cached
                // value succeeds next time.
                list = new List<Article>(DbProvider.Instance().GetTopArticle(count));
                cache.Insert(TopArticleKey, list, CacheDuration.Long);
                // Registered so article writes clear the recent list together with the other
                // pages.
                Cacher.GetArticleKey().Add(TopArticleKey);
            }
            return list;
        }
    }
}
