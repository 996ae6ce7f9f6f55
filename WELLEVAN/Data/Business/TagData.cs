/*
 * Returns the tag collection from the content cache, loading it from DbProvider on a miss and
 * caching it for the long duration; a null load is not cached, so the next call queries again.
 */
using WELLEVAN.Entity;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// Summary description for TagData
    /// </summary>
    public class TagData
    {
        private static readonly string TagKey = "TagKey";

        public static ITagCollection<string, Tag> GetTag()
        {
            ContentCache cache = ContentCache.Instantiate();

            ITagCollection<string, Tag> tagCol = 
                (TagCollection<string, Tag>)cache[TagKey];
            if (tagCol == null) {
                tagCol = DbProvider.Instance().GetTags();
                if (tagCol != null) {
                    cache.Insert(TagKey, tagCol, CacheDuration.Long);
                    // ArticleFacade calls Cacher.RemoveArticleKey() after each add and delete.
                    Cacher.GetArticleKey().Add(TagKey);
                }
            }
            return tagCol;
        }

    }
}
