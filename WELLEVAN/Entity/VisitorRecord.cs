/*
 * Property bag for one visit: client IP, OS and browser strings, the time, the referring page and
 * the requested target.
 */
using System;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 访客记录 (blog_VisitorRecord)
    /// </summary>
    public class VisitorRecord
    {
        public string IP { get; set; }
        public string OS { get; set; }
        public string Browser { get; set; }
        public DateTime Time { get; set; }
        public string Referer { get; set; }
        public string Target { get; set; }
    }
}
