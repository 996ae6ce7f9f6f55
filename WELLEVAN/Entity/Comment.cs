/*
 * Property bag for one comment. LogID and the Article reference are separate properties and
 * nothing here ties them together, so code that fills one must fill the other itself.
 */
using System;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 评论 (blog_Comment)
    /// </summary>
    public class Comment
    {
        public int CommentID { get; set; }
        public int LogID { get; set; }
        public Article Article { get; set; }
        public string Content { get; set; }
        public int AuthorID { get; set; }
        public string Author { get; set; }
        public string EditMark { get; set; }
        public bool Hidden { get; set; }
        public string UbbFlags { get; set; }
        public DateTime PostTime { get; set; }
        public string IP { get; set; }
    }
}
