using System;
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
	/// <summary>
	/// 用户增删修改
	/// </summary>
	public class UserData : CommonBase
	{
		#region Static Get 读取部分
		/// <summary>
		/// Cache key under which the full user list is shared by every method in this class.
		/// </summary>
		private static readonly string UserPageKey = "UserList";

		/// <summary>
		/// Gets the user by ID.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <returns>The user info obj</returns>
		public static User GetUserByID(int userID)
		{
			// Searches the cached full list, so it loads every user from the provider on the first
			// call or after the cache entry expires.
			User user = GetPageUser().Find(
				// Set up our Predicate to search for the userID passed in
				delegate(User u)
				{
					return u.UserID == userID;
				});

			if (user != null)
				return user;

			return null;
		}

		/// <summary>
		/// 验证当前用户名在不在
		/// </summary>
		/// <param name="name">名称</param>
		/// <returns>user类</returns>
		public static User GetUserByName(string name)
		{
			// The name comparison is ordinal and case-sensitive, so names differing only in case
			// count as different users.
			User user = GetPageUser().Find(delegate(User u) { return u.UserName == name; });

			if (user != null)
				return user;

			return null;
		}

		/// <summary>
		/// 获取用户信息列表
		/// </summary>
		/// <returns></returns>
		public static List<User> GetPageUser()
		{
			// Grab our cache
			ContentCache cache = ContentCache.Instantiate();

			// Grab the list of users from the cache

			List<User> userList = (List<User>)cache[UserPageKey];

			// If there is nothing in the cache...
			if (userList == null)
			{
				// Grab the users
				userList = new List<User>(DbProvider.Instance().GetUser());

				// Add our users to the cache for later use
				if (userList != null)
				{
					// The cached list is the same instance that later calls change in place, so
					// Add and Remove here alter the cache without any new Insert.
					cache.Insert(UserPageKey, userList, CacheDuration.Long);
				}
			}

			return userList;
		}

        #endregion
		#region Update Delete Insert 修改、删除、添加部分
		/// <summary>
		/// Updates the user.
		/// </summary>
		/// <param name="user">The obj.</param>
		public static void UpdateUser(User user)
		{
			// The cached list is left as it is, so cached user objects that are separate instances
			// keep the old values until the cache expires.
			DbProvider.Instance().UpdateUser(user);
		}

		/// <summary>
		/// Deletes the user.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		public static void DeleteUser(int userID)
		{
			// When the id is not found, user is null and Contains(null) is false, yet the provider
			// delete and the count decrement still run.
			User user = GetUserByID(userID);

			if (GetPageUser().Contains(user))
			{
				GetPageUser().Remove(user);
			}

			// Tell our provider to do the destroying
			DbProvider.Instance().DeleteUser(userID);
			// Remove the user count
			BlogInfo.Instance().UserCount -= 1;
			
		}

		/// <summary>
		/// Inserts the user.
		/// </summary>
		/// <param name="user">The obj.</param>
		public static void InsertUser(User user)
		{
			// The list is read before the provider insert, so a list loaded here does not hold the
			// user yet; a failed insert throws before the cache and the user count are changed.
			List<User> userList = GetPageUser();
			DbProvider.Instance().InsertUser(user);
			userList.Add(user);
			// Add another for our User counter
			BlogInfo.Instance().UserCount += 1;
		}
		#endregion
	}
}
