/*
 * Property bag for one trackback. LogID and the Article reference are set independently, and no
 * field is validated here.
 */
using System;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 引用通告 (blog_Trackback)
    /// </summary>
    public class TrackBack
    {
        public int ID { get; set; }
        public int LogID { get; set; }
        public Article Article { get; set; }
        public string Url { get; set; }
        public string Title { get; set; }
        public string BlogName { get; set; }
        public string Excerpt { get; set; }
        public DateTime Time { get; set; }
        public string IP { get; set; }
    }
}
