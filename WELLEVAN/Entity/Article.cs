/*
 * Data holder for one blog entry, with its category, counters, flags, visibility mode and tag
 * list.
 */
using System;
using System.Collections.Generic;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 日志 (blog_Article)
    /// </summary>
    public class Article
    {
        /// <summary>
        /// Category and Tags start non-null, so callers can fill category fields or add tags
        /// without creating these objects first.
        /// </summary>
        public Article()
        {
            Category = new Category();
            Tags = new List<string>();
        }

        public int ArticleID { get; set; }
        public int CategoryID { get; set; }
        public Category Category { get; set; }
        public string Title { get; set; }
        public int AuthorID { get; set; }
        public string Author { get; set; }
        public string EditMark { get; set; }
        public string TrackbackURL { get; set; }
        public string Content0 { get; set; }
        public string Content1 { get; set; }
        /// <summary>
        /// 1 公开, 2 登录可见, 3 隐藏, 4 个人
        /// </summary>
        public int Mode { get; set; }
        public bool Locked { get; set; }
        public bool Selected { get; set; }
        public string UbbFlags { get; set; }
        public DateTime PostTime { get; set; }
        public string IP { get; set; }
        public int CommentCount { get; set; }
        public int ViewCount { get; set; }
        public int TrackBackCount { get; set; }
        public bool IsTop { get; set; }
        public bool EnableInRss { get; set; }
        public bool EnableComment { get; set; }
        public IList<string> Tags { get; set; }

        /// <summary>
        /// Read-only and not stored: reads through the Category object and gives an empty string if
        /// Category has been set to null.
        /// </summary>
        public string CategoryName
        {
            get { return Category == null ? string.Empty : Category.Name; }
        }
    }
}
