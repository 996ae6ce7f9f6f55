/*
 * Carries only an entry's id, title and post time, not a whole Article.
 */
using System;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 上一篇/下一篇链接
    /// </summary>
    public class ArticleLink
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public DateTime PostTime { get; set; }
    }
}
