/*
 * Loads extension links from the database through a read-through cache, keeping one list entry per
 * link type and one entry per link ID. Loading a type's list also stores each of its links under
 * its own ID key, so later GetExtensionLinkByID calls for them skip the database. Insert, update
 * and delete write to the database first and then evict both the type list and the single link
 * entry, so the next read reloads them. GetExtensionLinkList adds an ascending sort by Order on
 * top of the cached list.
 */
using System;
using System.Collections.Generic;
using WELLEVAN.Entity;
namespace WELLEVAN.Data.Business
{
    public class ExtensionLinkData
    {
        //建立Cache用于缓存扩展链接
        private static readonly string ExtensionLinkListKey =
            "extensionLinkKey{0}";
        /// <summary>
        /// Both keys are filled by string.Format: the list key takes the link type and this one the
        /// LinkID, so type 3 and link 7 give "extensionLinkKey3" and "extensionLink7".
        /// </summary>
        private static readonly string ExtensionLinkKey =
            "extensionLink{0}";//在DB中获取扩展链接
        public static List<ExtensionLink> GetExtensionLink(int type)
        {
            string key = string.Format(ExtensionLinkListKey, type);
            ContentCache cache = ContentCache.Instantiate();
            List<ExtensionLink> extensionLinkList = (List<ExtensionLink>)cache[key];
            if (extensionLinkList == null)
            {
                // On a miss the database result is copied into a new list, cached for the long
                // duration, and each link in it is also cached under its own ID key.
                extensionLinkList = new List<ExtensionLink>(
                    DbProvider.Instance().GetExtensionLink(type));
                if (extensionLinkList != null)
                {
                    cache.Insert(key, extensionLinkList, CacheDuration.Long);
                    foreach (ExtensionLink extensionLink in extensionLinkList)
                    {
                        cache.Insert(string.Format(ExtensionLinkKey, extensionLink.LinkID),
                            extensionLink, CacheDuration.Long);
                    }
                }
            }
            return extensionLinkList;
        }
        /// <summary>
        /// 根据Type获取扩展链接的数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<ExtensionLink> GetExtensionLinkList(int type)
        {
            List<ExtensionLink> extensionLinkList = GetExtensionLink(type);
            // List.Sort reorders the list returned by GetExtensionLink in place, using Compare
            // below.
            extensionLinkList.Sort(Compare);
            return extensionLinkList;

        }
        /// <summary>
        /// 通过链接ID获得链接的具体内容
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static ExtensionLink GetExtensionLinkByID(int id)
        {
            string key = string.Format(ExtensionLinkKey, id);
            ContentCache cache = ContentCache.Instantiate();
            ExtensionLink extensionLink = (ExtensionLink)cache[key];
            if (extensionLink == null)
            {
                extensionLink = DbProvider.Instance().GetExtensionLinkDetail(id);
                if (extensionLink != null)
                {
                    cache.Insert(key, extensionLink, CacheDuration.Long);
                }
            }
            return extensionLink;
        }
        /// <summary>
        /// 插入扩展链接
        /// </summary>
        /// <param name="link"></param>
        public static void InsertExtensionLink(ExtensionLink link)
        {
            // The database assigns the new ID, which is written back to the caller's link before
            // the cache keys for its type and ID are evicted.
            int id = DbProvider.Instance().InsertExtensionLink(link);
            link.LinkID = id;
            RemoveCache(link.Type, id);
        }

        /// <summary>
        /// 写入后清除缓存的列表和该链接
        /// </summary>
        private static void RemoveCache(int type, int id)
        {
            ContentCache cache = ContentCache.Instantiate();
            cache.Remove(string.Format(ExtensionLinkListKey, type));
            cache.Remove(string.Format(ExtensionLinkKey, id));
        }
        //进行类型排序的方法
        public static int Compare(ExtensionLink x, ExtensionLink y)
        {
            // Null links sort before non-null ones and two nulls are equal; otherwise links order
            // by ascending Order, e.g. Order 2 against Order 5 returns a negative value.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    int retval = x.Order.CompareTo(y.Order);
                    if (retval != 0)
                    {
                        return retval;
                    }
                    else
                    {
                        return x.Order.CompareTo(y.Order);
                    }
                }
            }
        }
        /// <summary>
        /// 更新扩展链接
        /// </summary>
        /// <param name="link"></param>
        public static void UpdateExtensionLink(ExtensionLink link)
        {
            DbProvider.Instance().UpdateExtensionLink(link);
            RemoveCache(link.Type, link.LinkID);
        }
        /// <summary>
        /// 删除扩展链接
        /// </summary>
        /// <param name="linkid"></param>
        public static void DeleteExtensionLink(int linkid)
        {
            DbProvider.Instance().DeleteExtensionLink(linkid);
            // Only the type-1 list key is evicted here, since the link's type is not passed in;
            // the single-link key uses the given ID.
            RemoveCache(1, linkid);
        }
    }
}
