/*
 * Property bag for one guestbook message together with its reply. A message that has no reply
 * leaves the reply fields at their defaults: null strings and DateTime.MinValue.
 */
using System;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 留言 (Guestbook)
    /// </summary>
    public class GuestBook
    {
        public int GuestBookID { get; set; }
        public string UserName { get; set; }
        public int UserID { get; set; }
        public string Content { get; set; }
        public string EditMark { get; set; }
        public string UbbFlags { get; set; }
        public DateTime PostTime { get; set; }
        public string ReplyUserName { get; set; }
        public string Reply { get; set; }
        public DateTime ReplyTime { get; set; }
        public bool Hidden { get; set; }
        public string IP { get; set; }
    }
}
