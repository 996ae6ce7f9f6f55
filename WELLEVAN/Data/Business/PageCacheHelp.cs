/*
 * Caches a category's article listing page by page. It keeps a per-category array of article IDs
 * sized to the category's total count, and stores each article under its own key. SetCache's steps
 * must run in order, because the ID array has to exist before a page's IDs are written into it. A
 * later request rebuilds a page from the array by looking each ID up again, and treats any hole as
 * a miss. PageSetting.End is lowered in place when it overruns the array.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
    public class PageCacheHelp
    {
        public static readonly string OneArticleKey = "OneArticleKey:ID{0}";
        public static readonly string ArticleCatPageKey = "ArticleCatPage:Index{0}PageSize{1}CatID{2}";
        public static readonly string ArticleArrayKey = "ArticleCatArray{0}";
        private int _catID;
        private IPagedCollection<Article> _list;
        private PageSetting _setting;
        #region 读取缓存

       /// <summary>
       /// 读取缓存
       /// </summary>
       /// <typeparam name="T"></typeparam>
       /// <returns></returns>
        public IPagedCollection<T> GetPageFromCatCatche<T>()
        {
            var setting = Setting;
            var cache = ContentCache.Instantiate();
            // The array has one slot per article in the category, and a slot still at zero was
            // never filled.
            var IDlist = (List<int>)cache[string.Format(ArticleArrayKey, CatID)];
            IPagedCollection<T> list = new PagedCollection<T>();
            if (IDlist != null)
            {
                list.MaxItems = IDlist.Count;
                // End is clamped so that a page past the end reads only the remaining slots. With
                // 25 IDs, Start 20 and End 30, slots 20 to 24 give five items.
                if (setting.End > IDlist.Count)
                {
                    setting.End = IDlist.Count;
                }
                for (int i = setting.Start; i < setting.End; i++)
                {
                    var item = (T)cache[string.Format(setting.Replicekey, IDlist[i])];
                    if (item != null )
                    {
                        list.Add(item);
                    }
                    else
                    {
                        // One uncached article voids the whole page, so an empty list signals a
                        // miss instead of a partial page.
                        list.Clear();
                        return list;
                    }
                }
            }
            return list;
        }
        #endregion
        public PageCacheHelp(int catID, IPagedCollection<Article> lists, PageSetting settings)
        {
            CatID = catID;
            List = lists;
            Setting = settings;
        }

        /// <summary>
        /// 缓存设置
        /// </summary>
        public void SetCache()
        {
            InitListLength<Article>();
            AddArticleIDCache();
            AddArticleCacheKey();
        }

        #region 属性
        public int CatID
        {
            get { return _catID; }
            set { _catID = value; }
        }

        public IPagedCollection<Article> List
        {
            get { return _list; }
            set { _list = value; }
        }

        public PageSetting Setting
        {
            get { return _setting; }
            set { _setting = value; }
        }
        #endregion

        /// <summary>
        /// 初始化ID List
        /// </summary>
        public void InitListLength<T>()
        {
            var cache = ContentCache.Instantiate();
            var idList = (List<int>)cache[string.Format(ArticleArrayKey, CatID)];
            // An existing array is kept so that IDs cached by other pages survive. It keeps its
            // old length even if MaxItems has since changed, so ArticleFacade drops the arrays when
            // an article is deleted or edited (moved).
            if (idList == null)
            {
                idList = new List<int>();
                for (int i = 0; i < List.MaxItems; i++)
                {
                    idList.Add(0);
                }
            }
            // Inserting again, even when the array already existed, restarts its Long expiry.
            cache.Insert(string.Format(ArticleArrayKey, CatID), idList, CacheDuration.Long);
        }

        /// <summary>
        /// 添加ID列表缓存
        /// </summary>
        public void AddArticleIDCache()
        {
            var cache = ContentCache.Instantiate();
            var idList = (List<int>)cache[string.Format(ArticleArrayKey, CatID)];
            // The array must already be cached, so InitListLength has to run first. The same
            // clamping applies: the loop stops at the array's length.
            if (Setting.End > idList.Count)
            {
                Setting.End = idList.Count;
            }
            for (int i = Setting.Start; i < Setting.End; i++)
            {
                // Page items are zero-based while slots are absolute, so with Start 20 the page's
                // first article goes into slot 20.
                var id = List[i - Setting.Start].ArticleID;
                // Non-positive IDs leave the slot at zero.
                if (id > 0)
                {
                    idList[i] = id;
                }
            }
        }

        /// <summary>
        /// 添加文章缓存
        /// </summary>
        public void AddArticleCacheKey()
        {
            var cache = ContentCache.Instantiate();
            foreach (var article in List)
            {
                // Each article is stored under OneArticleKey with its ID, overwriting an older
                // copy and restarting its expiry.
                cache.Insert(string.Format(OneArticleKey, article.ArticleID), article, CacheDuration.Long);
            }
        }

    }

}
