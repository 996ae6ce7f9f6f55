/*
 * A date paired with an integer count, with no logic.
 */
using System;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 月份归档
    /// </summary>
    public class Archive
    {
        public DateTime Date { get; set; }
        public int Count { get; set; }
    }
}
