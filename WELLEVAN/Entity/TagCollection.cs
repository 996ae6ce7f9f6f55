/*
 * A dictionary with one extra integer, MaxItem, which callers set themselves. Adding or removing
 * entries never updates it.
 */
using System.Collections.Generic;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 标签集合, MaxItem 为最大的标签计数
    /// </summary>
    public interface ITagCollection<TKey, TValue> : IDictionary<TKey, TValue>
    {
        int MaxItem { get; set; }
    }

    public class TagCollection<TKey, TValue> : Dictionary<TKey, TValue>, ITagCollection<TKey, TValue>
    {
        public int MaxItem { get; set; }
    }
}
