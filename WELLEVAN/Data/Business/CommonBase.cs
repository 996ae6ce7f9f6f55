/*
 * Keeps groups of cache keys: GetKeyList returns the shared List<string> cached under a group key,
 * creating an empty one if needed, and RemoveKeyList removes each listed entry from ContentCache,
 * then clears that same list in place so it stays cached for new keys.
 */
using System.Collections.Generic;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 缓存键列表：一组缓存项的键记在一个列表里，写入时按列表一起清除。
    /// </summary>
    public class CommonBase
    {
        /// <summary>
        /// 每次取用都重新放入缓存，使列表不早于其中记录的缓存项过期
        /// </summary>
        protected static List<string> GetKeyList(string key)
        {
            ContentCache cache = ContentCache.Instantiate();
            List<string> keys = (List<string>)cache[key];
            if (keys == null)
            {
                keys = new List<string>();
            }
            cache.Insert(key, keys, CacheDuration.Long);
            return keys;
        }

        protected static void RemoveKeyList(string key)
        {
            ContentCache cache = ContentCache.Instantiate();
            List<string> keys = GetKeyList(key);
            foreach (string item in keys)
            {
                cache.Remove(item);
            }
            keys.Clear();
        }
    }
}
