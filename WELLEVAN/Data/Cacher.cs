/*
 * Read-through cache helpers for blog settings, previous/next article links, RSS and paged article
 * lists, and the monthly archive, each fetched from the database only on a cache miss and stored
 * only when the result is not null. Article-related keys are registered in a shared key list kept
 * in the cache under ArticleKey, and RemoveArticleKey evicts every registered entry in one call.
 * The settings and archive entries are not registered there, so that call leaves them cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using WELLEVAN.Entity;
namespace WELLEVAN.Data
{
    public static class Cacher
    {
        //缓存的Key
        private static readonly string SettingKey = "settings";
        public static readonly string PreviousAndNextArticleLinkKey =
            "PreviousAndNextArticleLinkKey:articleID{0}";
        public static readonly string ArticleKey = "ArticleDateKey";
        public static readonly string RssArticlePageKey="RssArticlePageKey";
        public static readonly string ArticleSelectedPageKey =
            "ArticleSelectedPage:Index{0}PageSize{1}";
        public static readonly string ArchiveKey = "ArchiveList";

        //获得博客的全局设置
        public static Dictionary<string, Setting> GetSetting(CacheDuration cacheDuration)
        {
            //初始化缓存的名称
            string settingsCacheKey = string.Format(CultureInfo.InvariantCulture, SettingKey);

            //如果缓存存在直接返回缓存
            ContentCache cache = ContentCache.Instantiate();
            Dictionary<string, Setting> settings = (Dictionary<string, Setting>)cache[settingsCacheKey];

            //如果缓存不存在
            if (settings == null)
            {
                //从数据库中获取博客设置
                settings = DbProvider.Instance().GetSettings();
                //如果设置正确的获取了
                if (settings != null)
                {
                    // The caller chooses how long settings stay cached; the other entries here use
                    // CacheDuration.Long except the RSS page, which also takes the caller's
                    // duration.
                    cache.Insert(settingsCacheKey, settings, cacheDuration);
                }
            }
            return settings;
        }
        //获得文章的上一篇下一篇链接
        public static IList<ArticleLink> GetPreviousAndNextArticleLink(int articleID)
        {
            string cacheKey = string.Format(CultureInfo.InvariantCulture, 
                PreviousAndNextArticleLinkKey, articleID);
            ContentCache cache = ContentCache.Instantiate();
            IList<ArticleLink> linkList = (List<ArticleLink>)cache[cacheKey];
            if (linkList == null)
            {
                linkList = DbProvider.Instance().GetPreviousAndNextArticle(articleID);
                if(linkList != null)
                {
                    cache.Insert(cacheKey, linkList, CacheDuration.Long);
                    // Registering the key lets RemoveArticleKey evict this entry later; the same
                    // is done for the RSS and paged article lists.
                    GetArticleKey().Add(cacheKey);
                }
            }
            return linkList;
        }
        //这个方法用来保存所有关于文章的Key
        public static IList<string> GetArticleKey()
        {
            ContentCache cache = ContentCache.Instantiate();
            // The key list lives in the cache itself; if it is missing or has been evicted a new
            // empty list is cached, so keys registered before that are no longer tracked.
            IList<string> listKeys = (List<string>)cache[ArticleKey];
            if(listKeys == null)
            {
                listKeys = new List<string>();
                if (listKeys != null)
                {
                    cache.Insert(ArticleKey, listKeys, CacheDuration.Long);
                }
            }
            return listKeys;
        }
        //这个方法用来获得RSS文章集合
        public static IPagedCollection<Article> GetRssArticle(int pageSize,
            CacheDuration cacheDuration)
        {
            // The key has no placeholder, so there is one RSS entry whatever pageSize is; a later
            // call with a different pageSize gets the collection cached by the first call.
            string cacheKey = string.Format(RssArticlePageKey);
            ContentCache cache = ContentCache.Instantiate();
            IPagedCollection<Article> rssArticleList = 
                (PagedCollection<Article>)cache[cacheKey];
            if (rssArticleList == null)
            {
                rssArticleList = DbProvider.Instance().GetRssArticleByPage( pageSize);
                if (rssArticleList != null)
                {
                    cache.Insert(cacheKey, rssArticleList, cacheDuration);
                    GetArticleKey().Add(cacheKey);
                }
            }
            return rssArticleList;
        }
        //这个方法通过Page对象获得文章集合
        public static IPagedCollection<Article> GetPageArticleBySelected(int startIndex, 
            int pageSize)
        {
            // Each start index and page size pair has its own entry, e.g. startIndex 10 and
            // pageSize 5 give "ArticleSelectedPage:Index10PageSize5".
            string cacheKey = string.Format(ArticleSelectedPageKey, startIndex, pageSize);
            ContentCache cache = ContentCache.Instantiate();
            IPagedCollection<Article> articleListSelect =
                (PagedCollection<Article>)cache[cacheKey];
            if (articleListSelect == null)
            {
                articleListSelect = DbProvider.Instance().
                    GetSelectedArticleByPage(startIndex,pageSize);
                if (articleListSelect != null)
                {
                    cache.Insert(cacheKey, articleListSelect, CacheDuration.Long);
                    GetArticleKey().Add(cacheKey);
                }
            }
            return articleListSelect;
        }
        //这个方法用来删除所有以Article开头的Key
        public static void RemoveArticleKey()
        {
            ContentCache cache = ContentCache.Instantiate();
            // Each pass re-reads the registered key list from the cache and removes the entry
            // stored under that key; the key list itself is left in place.
            for (int i = 0; i < GetArticleKey().Count; i++)
            {
                cache.Remove(GetArticleKey()[i]);
            }
        }
        //这个方法用来获得文章归档
        public static IList<Archive> GetArticleArchive()
        {
            string cacheKey = ArchiveKey;
            ContentCache cache = ContentCache.Instantiate();
            IList<Archive> archiveList = (List<Archive>)cache[cacheKey];
            if (archiveList == null)
            {
                archiveList = DbProvider.Instance().GetArticleMonthArchive();
                if (archiveList != null)
                {
                    cache.Insert(cacheKey, archiveList, CacheDuration.Long);
                }
            }
            return archiveList;
        }

    }
}
