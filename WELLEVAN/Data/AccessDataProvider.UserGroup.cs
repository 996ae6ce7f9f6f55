/*
 * Reads and writes user groups in blog_UserGroup, each with a name and a rights value. Rows become
 * UserGroup objects through PopulateUserGroupFromIDataReader, and inserts return the new group_id,
 * read with @@IDENTITY on the insert's own connection and transaction.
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
    /// User group
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {

        #region User group methods
        /// <summary>
        /// Gets all the user group
        /// </summary>
        /// <returns></returns>
        public override IList<UserGroup> GetUserGroup()
            {
            // Every group, with no ORDER BY.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT group_id, group_name, group_rights FROM blog_UserGroup");
            IList<UserGroup> groups = new List<UserGroup>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    UserGroup group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                    groups.Add(group);
                    }
                }
            return groups;
            }

        /// <summary>
        /// Inserts the user group.
        /// </summary>
        /// <param name="group">The user group.</param>
        public override int InsertUserGroup(UserGroup group)
            {
            using (DbConnection conn = db.CreateConnection())
                {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                    {
                    DbCommand dbCommand = db.GetSqlStringCommand("INSERT INTO `blog_UserGroup` (`group_name`, `group_rights`) VALUES (?, ?)");
                    db.AddInParameter(dbCommand, "group_Name", DbType.String, group.Name);
                    db.AddInParameter(dbCommand, "group_Rights", DbType.String, group.Rights);
                    db.ExecuteNonQuery(dbCommand, tran);
                    dbCommand.Parameters.Clear();
                    dbCommand.CommandText = "SELECT @@IDENTITY";
                    // The new group_id, read on the same connection and transaction as the insert.
                    int result = (int)db.ExecuteScalar(dbCommand, tran);
                    tran.Commit();
                    return result;
                    }
                catch
                    {
                    // A failure is rolled back and not rethrown, so the caller gets 0.
                    tran.Rollback();
                    }
                conn.Close();
                }
            return 0;
            }

        /// <summary>
        /// Updates the user group.
        /// </summary>
        /// <param name="group">The user group.</param>
        public override void UpdateUserGroup(UserGroup group)
            {
            // group_id is the last marker, so its parameter is added last.
            DbCommand dbCommand = db.GetSqlStringCommand("UPDATE `blog_UserGroup` SET `group_name` = ?, `group_rights` = ? WHERE ((`group_id` = ?))");
            db.AddInParameter(dbCommand, "group_Name", DbType.String, group.Name);
            db.AddInParameter(dbCommand, "group_Rights", DbType.String, group.Rights);
            db.AddInParameter(dbCommand, "group_Id", DbType.String, group.GroupID);            
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Gets the user group detail by user group id.
        /// </summary>
        /// <param name="groupID"></param>
        /// <returns></returns>
        public override UserGroup GetUserGroupByID(int groupID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT group_id, group_name, group_rights FROM blog_UserGroup WHERE   (group_id = ?)");
            db.AddInParameter(dbCommand, "group_id", DbType.Int32, groupID);
            // Stays null when no group has groupID.
            UserGroup group = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                    }
                }
            return group;
            }


        /// <summary>
        /// Deletes the user group.
        /// </summary>
        /// <param name="groupID"></param>
        public override void DeleteUserGroup(int groupID)
            {
            // Only the group row is removed. Users still pointing to it are then dropped by the
            // inner joins in GetUser, GetUserByID and GetUserByName.
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM `blog_UserGroup` WHERE ((`group_id` = ?))");
            db.AddInParameter(dbCommand, "group_Id", DbType.String, groupID);           
            db.ExecuteNonQuery(dbCommand);
            }
        #endregion

        }
    }
