/*
 * The category list is loaded from DbProvider on the first read and kept under CategoryKey for the
 * long duration; ID lookups search it, and each insert, update or delete writes to the database
 * first, then removes the key so the next read reloads it.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 分类：整个列表缓存在 CategoryKey 下（ArticleFacade 删除文章时也清除它），写入后清除。
    /// </summary>
    public class CategoryData
    {
        private static readonly string CategoryKey = "CategoryKey";

        public static List<Category> GetCategory()
        {
            ContentCache cache = ContentCache.Instantiate();
            List<Category> list = (List<Category>)cache[CategoryKey];
            if (list == null)
            {
                list = new List<Category>(DbProvider.Instance().GetCategory());
                cache.Insert(CategoryKey, list, CacheDuration.Long);
            }
            return list;
        }

        public static IList<Category> GetCategoryList()
        {
            return GetCategory();
        }

        /// <summary>
        /// 没有该分类时为 null
        /// </summary>
        public static Category GetCategoryByID(int categoryID)
        {
            // Linear search over the cached list; the match is the cached object itself, so
            // changing it alters what later readers get until the entry is reloaded.
            return GetCategory().Find(c => c.CategoryID == categoryID);
        }

        public static void InsertCategory(Category entity)
        {
            DbProvider.Instance().InsertCategory(entity);
            ContentCache.Instantiate().Remove(CategoryKey);
        }

        public static void UpdateCategory(Category entity)
        {
            DbProvider.Instance().UpdateCategory(entity);
            ContentCache.Instantiate().Remove(CategoryKey);
        }

        public static void DeleteCategory(int keyID)
        {
            DbProvider.Instance().DeleteCategory(keyID);
            ContentCache.Instantiate().Remove(CategoryKey);
        }
    }
}
