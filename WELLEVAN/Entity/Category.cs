/*
 * Property bag for one category: name, sort order, entry count and two flags.
 */
namespace WELLEVAN.Entity
{
    /// <summary>
    /// 日志分类 (blog_Category)
    /// </summary>
    public class Category
    {
        public int CategoryID { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public int ArticleCount { get; set; }
        public bool Hidden { get; set; }
        public bool Locked { get; set; }
    }
}
