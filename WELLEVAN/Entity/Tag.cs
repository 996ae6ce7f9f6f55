/*
 * The constructor makes ArtList an empty list so ids can be added right away. Count is a separate
 * property and is not derived from ArtList.Count.
 */
using System.Collections.Generic;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 标签, ArtList 为使用该标签的日志ID
    /// </summary>
    public class Tag
    {
        public Tag()
        {
            ArtList = new List<string>();
        }

        public int TagID { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
        public List<string> ArtList { get; set; }
    }
}
