/*
 * Keeps the smiley list under SmileKey for the long duration, filling it from DbProvider on a
 * miss. Insert, update and delete write to the database before removing the key, so the next read
 * after the write reloads the list, while a read between the two steps still sees the old one.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 表情：整个列表缓存，写入后清除。
    /// </summary>
    public class SmileData
    {
        private static readonly string SmileKey = "SmileKey";

        public static List<Smile> GetSmile()
        {
            ContentCache cache = ContentCache.Instantiate();
            List<Smile> list = (List<Smile>)cache[SmileKey];
            if (list == null)
            {
                list = new List<Smile>(DbProvider.Instance().GetSmile());
                cache.Insert(SmileKey, list, CacheDuration.Long);
            }
            return list;
        }

        public static void InsertSmile(Smile smile)
        {
            DbProvider.Instance().InsertSmile(smile);
            ContentCache.Instantiate().Remove(SmileKey);
        }

        public static void UpdateSmile(Smile smile)
        {
            DbProvider.Instance().UpdateSmile(smile);
            ContentCache.Instantiate().Remove(SmileKey);
        }

        public static void DeleteSmile(int smID)
        {
            DbProvider.Instance().DeleteSmile(smID);
            ContentCache.Instantiate().Remove(SmileKey);
        }
    }
}
