/*
 * Reads and writes blog users in blog_User, together with their group from blog_UserGroup. A login
 * check compares the given name and password with the stored columns and stamps user_lastVisit on
 * success. Lookups by id or name join the group and fill both User and Group from one row. Inserts
 * start both per-user counters at zero, and updates leave the counters, last visit and IP
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using WELLEVAN.Entity;
namespace WELLEVAN.Data
    {
    /// <summary>
    /// User
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {
        #region User methods

        /// <summary>
        /// To determine whether legitimate user.
        /// </summary>
        /// <param name="username">username.</param>
        /// <param name="password">password.</param>
        /// <returns></returns>
        public override bool ValidateUser(string username, string password)
            {
            // The password is compared with user_password exactly as passed, so any hashing or
            // salting must happen before this call.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT   user_name, user_password FROM blog_User WHERE (user_name = ?) AND (user_password = ?)");
            db.AddInParameter(dbCommand, "username", DbType.String, username);
            db.AddInParameter(dbCommand, "password", DbType.String, password);

            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                // True when at least one row matches; a match stamps user_lastVisit.
                if (dr.Read())
                    {
                    // The reader is closed before the update command runs.
                    dr.Close();
                    DbCommand dbCommandUpdate = db.GetSqlStringCommand("UPDATE blog_User SET user_lastVisit = ? WHERE (user_name = ?)");
                    // The visit time is the server's local time from DateTime.Now.
                    db.AddInParameter(dbCommandUpdate, "lastVisit", DbType.DateTime, DateTime.Now);
                    db.AddInParameter(dbCommandUpdate, "username", DbType.String, username);
                    db.ExecuteNonQuery(dbCommandUpdate);
                    return true;
                    }
                }
            // False when no row matches both the name and the password.
            return false;
            }


        /// <summary>
        /// Get the user details by id.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public override User GetUserByID(int userID)
            {
            // Inner join: a user whose user_groupID has no group row is not found, and the method
            // returns null.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT blog_User.*, blog_UserGroup.*,blog_UserGroup.group_name as groupName FROM (blog_User INNER JOIN blog_UserGroup ON blog_User.user_groupID = blog_UserGroup.group_id) WHERE (blog_User.user_id = ?)");
            db.AddInParameter(dbCommand, "userID", DbType.Int32, userID);
            User user = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    user = CommonDataProvider.PopulateUserViewAndEditFromIDataReader(dr);
                    // Group is filled from the blog_UserGroup columns of the same row.
                    user.Group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                    }
                }
            return user;
            }


        /// <summary>
        /// Gets the user details by username.
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public override User GetUserByName(string userName)
            {
            // The same join and result as GetUserByID, matched on user_name. When names repeat,
            // only the first row read is returned.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT blog_User.*, blog_UserGroup.*,blog_UserGroup.group_name as groupName FROM (blog_User INNER JOIN blog_UserGroup ON blog_User.user_groupID = blog_UserGroup.group_id) WHERE (blog_User.user_name = ?)");
            db.AddInParameter(dbCommand, "userName", DbType.String, userName);
            User user = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    user = CommonDataProvider.PopulateUserViewAndEditFromIDataReader(dr);
                    user.Group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                    }
                }
            return user;
            }

        /// <summary>
        /// Updates the user.
        /// </summary>
        /// <param name="user">The user.</param>  
        public override void UpdateUser(User user)
            {
            // Nine markers, with user_id last. The counters, last visit and IP are not part of
            // this update.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE  blog_User SET user_name = ?, user_password = ?, user_salt = ?, user_groupID = ?, user_gender = ?, user_email = ?, user_hideEmail = ?, user_homepage = ? WHERE   (user_id = ?)");
            db.AddInParameter(dbCommand, "user_Name", DbType.String, user.UserName);
            db.AddInParameter(dbCommand, "user_password", DbType.String, user.Password);
            db.AddInParameter(dbCommand, "user_salt", DbType.String, user.Salt);
            db.AddInParameter(dbCommand, "user_groupID", DbType.Int32, user.GroupID);
            db.AddInParameter(dbCommand, "user_gender", DbType.Int32, user.Gender);
            db.AddInParameter(dbCommand, "user_email", DbType.String, user.Email);
            db.AddInParameter(dbCommand, "user_hideEmail", DbType.Boolean, user.HideEmail);
            db.AddInParameter(dbCommand, "user_homepage", DbType.String, user.Homepage);
            db.AddInParameter(dbCommand, "user_ID", DbType.Int32, user.UserID);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Gets the user all.
        /// </summary>
        /// <returns></returns>
        public override IList<User> GetUser()
            {
            // Every user whose group exists; the inner join drops users whose group is missing.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT blog_User.*, blog_UserGroup.*,blog_User.user_groupID as user_groupID,blog_UserGroup.group_name as groupName FROM (blog_User INNER JOIN blog_UserGroup ON blog_User.user_groupID = blog_UserGroup.group_id)");
            IList<User> users = new List<User>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    User user = CommonDataProvider.PopulateUserViewAndEditFromIDataReader(dr);
                    user.Group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                    users.Add(user);
                    }
                }

            return users;
            }

        /// <summary>
        /// User added.
        /// </summary>
        /// <param name="user"></param>
        public override void InsertUser(User user)
            {
            // Twelve markers, bound in column order.
            DbCommand dbCommand = db.GetSqlStringCommand("INSERT INTO `blog_User` (`user_name`, `user_password`, `user_salt`, `user_groupID`, `user_gender`, `user_email`, `user_hideEmail`, `user_homepage`, `user_articleCount`, `user_commentCount`, `user_lastVisit`, `user_ip`) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
            db.AddInParameter(dbCommand, "user_name", DbType.String, user.UserName);
            db.AddInParameter(dbCommand, "user_password", DbType.String, user.Password);
            db.AddInParameter(dbCommand, "user_salt", DbType.String, user.Salt);
            db.AddInParameter(dbCommand, "user_groupID", DbType.Int32, user.GroupID);
            db.AddInParameter(dbCommand, "user_gender", DbType.Int32, user.Gender);
            db.AddInParameter(dbCommand, "user_email", DbType.String, user.Email);
            db.AddInParameter(dbCommand, "user_hideEmail", DbType.Boolean, user.HideEmail);
            db.AddInParameter(dbCommand, "user_homepage", DbType.String, user.Homepage);
            // New users start with no articles and no comments, the state CleanInactiveUserAccount
            // looks for together with an old last visit.
            db.AddInParameter(dbCommand, "user_articleCount", DbType.Int32, 0);
            db.AddInParameter(dbCommand, "user_commentCount", DbType.Int32, 0);
            db.AddInParameter(dbCommand, "user_lastVisit", DbType.DateTime, user.LastVisit);
            db.AddInParameter(dbCommand, "user_ip", DbType.String, user.IP);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Deletes the user.
        /// </summary>
        /// <param name="userID">The user id</param>
        public override void DeleteUser(int userID)
            {
            // Only the user row is deleted. Their articles, their comments and the counterUser
            // setting are left as they are.
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM blog_User WHERE   (blog_User.user_id = ?)");
            db.AddInParameter(dbCommand, "user_ID", DbType.Int32, userID);
            db.ExecuteNonQuery(dbCommand);
            }
        #endregion
        }
    }
