/*
 * Keeps all user groups in one cached list filled from DbProvider, and GetUserGroupByID searches
 * it, giving null for an unknown ID. Every insert, update or delete writes to the database and
 * then calls RemoveCache, which drops both the group list and the cached user list.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 用户组：整个列表缓存。写入后清除它和用户列表（用户的 Group 随用户一起读出）。
    /// </summary>
    public class UserGroupData
    {
        private static readonly string UserGroupKey = "UserGroupKey";
        /// <summary>
        /// Same string CommentFacade also removes from the cache.
        /// </summary>
        private static readonly string UserListKey = "UserList";

        public static List<UserGroup> GetUserGroup()
        {
            ContentCache cache = ContentCache.Instantiate();
            List<UserGroup> list = (List<UserGroup>)cache[UserGroupKey];
            if (list == null)
            {
                list = new List<UserGroup>(DbProvider.Instance().GetUserGroup());
                cache.Insert(UserGroupKey, list, CacheDuration.Long);
            }
            return list;
        }

        /// <summary>
        /// 没有该组时为 null
        /// </summary>
        public static UserGroup GetUserGroupByID(int keyID)
        {
            // BlogInfo uses this with ID 2 to give guests their group.
            return GetUserGroup().Find(g => g.GroupID == keyID);
        }

        public static void InsertUserGroup(UserGroup entity)
        {
            DbProvider.Instance().InsertUserGroup(entity);
            RemoveCache();
        }

        public static void UpdateUserGroup(UserGroup entity)
        {
            DbProvider.Instance().UpdateUserGroup(entity);
            RemoveCache();
        }

        public static void DeleteUserGroup(int keyID)
        {
            DbProvider.Instance().DeleteUserGroup(keyID);
            RemoveCache();
        }

        private static void RemoveCache()
        {
            ContentCache cache = ContentCache.Instantiate();
            cache.Remove(UserGroupKey);
            // Removing the user list as well means users are read again along with their changed
            // group.
            cache.Remove(UserListKey);
        }
    }
}
