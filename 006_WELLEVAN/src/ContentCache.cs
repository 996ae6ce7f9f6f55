namespace WELLEVAN
{
    /// <summary>
    /// Gives typed access to values stored in the untyped ContentCache.
    /// </summary>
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

            // A missing entry and an entry of another type both give default(T), so a stored null
            // or 0 looks the same as absent.
            if (value is T)
                return (T)value ;
            return default(T);
        }


        /// <summary>
        /// 更新缓存对象的值
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static bool Update(string Key, T Value)
        {
            var c = Get(Key);
            if (c == null) return false;
            c = Value;
            return true;
        }
    }
}
