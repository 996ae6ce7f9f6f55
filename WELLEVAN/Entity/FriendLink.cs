/*
 * Property bag for one link: name, URL, logo, an ordering value and two boolean flags, with no
 * logic.
 */
namespace WELLEVAN.Entity
{
    /// <summary>
    /// 友情链接 (blog_Link)
    /// </summary>
    public class FriendLink
    {
        public int LinkID { get; set; }
        public string LinkName { get; set; }
        public string LinkURL { get; set; }
        public string LinkLogo { get; set; }
        public bool IsMain { get; set; }
        public int LinkOrder { get; set; }
        public bool IsArrow { get; set; }
    }
}
