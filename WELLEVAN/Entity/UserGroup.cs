/*
 * Power parses Rights into a new Right on every read, so edits made to the returned object are not
 * kept.
 */
namespace WELLEVAN.Entity
{
    /// <summary>
    /// 用户组 (blog_UserGroup)
    /// </summary>
    public class UserGroup
    {
        public int GroupID { get; set; }
        public string Name { get; set; }
        public string Rights { get; set; }

        public Right Power
        {
            get { return new Right(Rights); }
        }
    }
}
