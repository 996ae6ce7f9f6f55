/*
 * Contract for a view that supplies a user ID and holds a user list and an error message string.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    public interface  IUserDetailView
    {
        /// <summary>
        /// 用户ID，用于查询文章，并显示
        /// </summary>
        int userID { get;}

        /// <summary>
        /// 用户列表
        /// </summary>
        IList<User> userList { get; set; }
        string errorMsg { get; set; }
    }
}
