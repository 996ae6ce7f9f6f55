/*
 * Count is only the number of items on this page. MaxItems is set separately by the caller, and
 * nothing here keeps the two consistent.
 */
using System.Collections.Generic;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 一页数据, MaxItems 为总记录数
    /// </summary>
    public interface IPagedCollection<T> : IList<T>
    {
        int MaxItems { get; set; }
    }

    public class PagedCollection<T> : List<T>, IPagedCollection<T>
    {
        public int MaxItems { get; set; }
    }
}
