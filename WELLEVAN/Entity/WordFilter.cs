/*
 * Property bag for one word filter row: a byte Mode, Text, Replace and a RegExp flag, with no
 * logic.
 */
namespace WELLEVAN.Entity
{
    /// <summary>
    /// 文字过滤 (blog_WordFilter)
    /// </summary>
    public class WordFilter
    {
        public int WordFilterID { get; set; }
        public byte Mode { get; set; }
        public string Text { get; set; }
        public string Replace { get; set; }
        public bool RegExp { get; set; }
    }
}
