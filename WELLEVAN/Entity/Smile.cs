/*
 * Property bag holding an id, an image string and a code string, with no logic.
 */
namespace WELLEVAN.Entity
{
    /// <summary>
    /// 表情 (blog_Smilies)
    /// </summary>
    public class Smile
    {
        public int SmID { get; set; }
        public string Image { get; set; }
        public string Code { get; set; }
    }
}
