/*
 * Property bag for one user. GroupID, GroupName and the Group object are three separate properties
 * with nothing linking them. Password and Salt are plain strings whose format is decided by the
 * code that fills them.
 */
using System;

namespace WELLEVAN.Entity
{
    /// <summary>
    /// 用户 (blog_User)
    /// </summary>
    public class User
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Salt { get; set; }
        public int GroupID { get; set; }
        public string GroupName { get; set; }
        public UserGroup Group { get; set; }
        public int Gender { get; set; }
        public string Email { get; set; }
        public bool HideEmail { get; set; }
        public string Homepage { get; set; }
        public int ArticleCount { get; set; }
        public int CommentCount { get; set; }
        public DateTime LastVisit { get; set; }
        public string IP { get; set; }
    }
}
