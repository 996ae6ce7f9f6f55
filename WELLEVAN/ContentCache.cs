/*
 * Keeps an in-process store of objects keyed by string, each with an absolute expiry time set on
 * insert, behind one shared instance. Expired entries are not swept; Get drops one only when it is
 * read after its time. The generic class reads through that shared instance and returns default(T)
 * when the stored object is missing, expired or of another type. Its Update writes through the
 * same instance with the Long duration.
 */
using System;
using System.Collections.Generic;

namespace WELLEVAN
{
    public class ContentCache<T>
    {
        /// <summary>
        /// 返回指定类型的对象
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static T Get(string Key)
        {
            object value =ContentCache.Instantiate().Get(Key);

            // The is-test also rejects null, so a missing or expired entry yields default(T),
            // which is null for reference types.
            if (value is T)
                return (T)value ;
            return default(T);
        }


        /// <summary>
        /// 更新缓存对象的值，从此按 CacheDuration.Long 过期
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static bool Update(string Key, T Value)
        {
            if (Get(Key) == null) return false;
            ContentCache.Instantiate().Insert(Key, Value, CacheDuration.Long);
            return true;
        }
    }

    /// <summary>
    /// 进程内的无类型缓存，每项按 CacheDuration 的秒数绝对过期
    /// </summary>
    public class ContentCache
    {
        /// <summary>
        /// One instance per process, so every caller, typed or not, shares this dictionary.
        /// </summary>
        private static readonly ContentCache instance = new ContentCache();
        private readonly Dictionary<string, KeyValuePair<DateTime, object>> items =
            new Dictionary<string, KeyValuePair<DateTime, object>>();

        public static ContentCache Instantiate()
        {
            return instance;
        }

        public object this[string key]
        {
            get { return Get(key); }
        }

        /// <summary>
        /// 没有或已过期的项为 null
        /// </summary>
        public object Get(string key)
        {
            // All access locks the dictionary itself, since Dictionary is not meant for concurrent
            // use.
            lock (items)
            {
                KeyValuePair<DateTime, object> item;
                // An entry counts only while its stored expiry is strictly later than now; a stale
                // or absent key is removed and null is returned.
                if (items.TryGetValue(key, out item) && item.Key > DateTime.Now)
                    return item.Value;
                items.Remove(key);
                return null;
            }
        }

        public void Insert(string key, object value, CacheDuration duration)
        {
            lock (items)
            {
                // Overwrites any existing entry and restarts its clock, taking the duration's
                // numeric value as seconds from now.
                items[key] = new KeyValuePair<DateTime, object>(DateTime.Now.AddSeconds((int)duration), value);
            }
        }

        public void Remove(string key)
        {
            lock (items)
            {
                items.Remove(key);
            }
        }

        public void Clear()
        {
            lock (items)
            {
                items.Clear();
            }
        }
    }
}
