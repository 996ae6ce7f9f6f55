/*
 * Plain data holder for one extension link: ID, name, URL, extension text, a type number and a
 * sort order.
 */
namespace WELLEVAN.Entity
{
    /// <summary>
    /// 扩展链接 (blog_ExtensionLink)
    /// </summary>
    public class ExtensionLink
    {
        public int LinkID { get; set; }
        public string LinkName { get; set; }
        public string LinkURL { get; set; }
        public string Extensions { get; set; }
        public int Type { get; set; }
        public int Order { get; set; }
    }
}
