/*
 * Sets up the provider's db from the blogConnectionString connection and holds the blog-wide
 * operations: settings, recounting of cached counters, cleanups, smilies, and backup and restore
 * of the database file. The counter methods rebuild the values in blog_Settings, blog_Category,
 * blog_Article and blog_User from COUNT queries, so each can be run again to correct values that
 * drifted. UpdateCounter is the shared helper that counts rows for one id and writes the number
 * back. Initialize has to run first, since most methods of this class use db.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Collections.Specialized;

using Microsoft.Practices.EnterpriseLibrary.Data;

using WELLEVAN.Entity;
namespace WELLEVAN.Data
    {
    public partial class AccessDataProvider : DbProvider
        {
        /// <summary>
        /// Initializes the provider with the blog database.
        /// </summary>
        /// <param name="name">The provider name.</param>
        /// <param name="configValue">The configuration values.</param>
        public override void Initialize(string name, NameValueCollection configValue)
            {
            // Uses the connection string named blogConnectionString; every method that reads the
            // db field depends on this assignment.
            db = DatabaseFactory.CreateDatabase("blogConnectionString");
            base.Initialize(name, configValue);
            }

        #region Blog setting methods

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, Setting> GetSettings()
            {
            // Each row is keyed by set_name, and a repeated name makes Dictionary.Add throw
            // ArgumentException.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT set_name, set_type, set_value0, set_value1 FROM blog_Settings");
            Setting set = null;
            Dictionary<string, Setting> settings = new Dictionary<string, Setting>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    set = CommonDataProvider.PopulateSettingFromIDataReader(dr);
                    settings.Add(set.Name, set);
                    }
                }
            return settings;
            }

        /// <summary>
        /// Updates the settings.
        /// </summary>
        /// <param name="set">The set.</param>
        public override void UpdateSettings(Setting set)
            {
            // set_name identifies the row and is bound last. Value0 is sent as an Int32.
            DbCommand dbCommand = db.GetSqlStringCommand("UPDATE `blog_Settings` SET `set_type` = ?, `set_value0` = ?, `set_value1` = ? WHERE ((`set_name` = ?))");
            db.AddInParameter(dbCommand, "type", DbType.Int16, set.Type);
            db.AddInParameter(dbCommand, "value0", DbType.Int32, set.Value0);
            db.AddInParameter(dbCommand, "value1", DbType.String, set.Value1);
            db.AddInParameter(dbCommand, "name", DbType.String, set.Name);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Recounts articles, comments and users, and writes each total into set_value0 of
        /// counterArticle, counterComment and counterUser.
        /// </summary>
        public override void UpdateGlobalCounter()
            {
            DbCommand dbCommand = db.GetSqlStringCommand("select count(log_id) from blog_Article");
            int numOfArt = Convert.ToInt32(db.ExecuteScalar(dbCommand));

            // The count is an int formatted into the UPDATE text.
            dbCommand = db.GetSqlStringCommand(string.Format(@"UPDATE blog_Settings SET set_value0 ={0}  
            WHERE set_name='counterArticle'", numOfArt));
            db.ExecuteNonQuery(dbCommand);

            dbCommand = db.GetSqlStringCommand("select count(comm_id) from blog_Comment");
            int numOfComm = Convert.ToInt32(db.ExecuteScalar(dbCommand));

            dbCommand = db.GetSqlStringCommand(string.Format(@"UPDATE blog_Settings SET set_value0 ={0} 
            WHERE set_name='counterComment'", numOfComm));
            db.ExecuteNonQuery(dbCommand);

            dbCommand = db.GetSqlStringCommand("select count(user_id) from blog_User");
            int numOfUser = Convert.ToInt32(db.ExecuteScalar(dbCommand));

            dbCommand = db.GetSqlStringCommand(string.Format(@"UPDATE blog_Settings SET set_value0 ={0} 
            WHERE set_name='counterUser'", numOfUser));
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// One COUNT and one UPDATE per category from GetCategory, so n categories take 2n
        /// statements after the list query.
        /// </summary>
        public override void UpdateCategoryCounter()
            {
            IList<Category> cats = GetCategory();
            foreach (Category item in cats)
                {
                DbCommand dbCommand = db.GetSqlStringCommand(string.Format("select count(log_id) from blog_article where log_catID={0}", item.CategoryID));
                int count = (int)db.ExecuteScalar(dbCommand);
                DbCommand dbCommand2 =
                db.GetSqlStringCommand(string.Format("update blog_category set cat_articleCount={0} where cat_id={1}", count, item.CategoryID));
                db.ExecuteNonQuery(dbCommand2);
                }
            }

        /// <summary>
        /// Sets cat_articleCount of one category to the real number of articles in it.
        /// </summary>
        /// <param name="catID">The category id.</param>
        public override void UpdateCategoryCounter(int catID)
            {
            // Uses UpdateCounter, which binds the category id into both statements.
            UpdateCounter("select count(log_id) from blog_Article where log_catID=?",
            "update blog_Category set cat_articleCount=? where cat_id=?", catID);
            }

        /// <summary>
        /// Counts rows for one id and writes the count into a counter column of the same id; the
        /// count is read first because Jet cannot update from a subquery.
        /// </summary>
        private void UpdateCounter(string countSql, string updateSql, int id)
            {
            // Example: countSql counts 4 rows for id 7, then updateSql gets 4 as num and 7 as id,
            // in the order of its markers.
            DbCommand dbCommand = db.GetSqlStringCommand(countSql);
            db.AddInParameter(dbCommand, "id", DbType.Int32, id);
            int count = Convert.ToInt32(db.ExecuteScalar(dbCommand));
            dbCommand = db.GetSqlStringCommand(updateSql);
            // num is added before id because updateSql has its count marker first and the id
            // marker in its WHERE clause.
            db.AddInParameter(dbCommand, "num", DbType.Int32, count);
            db.AddInParameter(dbCommand, "id", DbType.Int32, id);
            db.ExecuteNonQuery(dbCommand);
            }

        public override void UpdateArticleCounter()
            {
            // All article ids are loaded into a DataSet first, so no reader is open while the
            // per-article queries run.
            DbCommand dbCommand = db.GetSqlStringCommand("select log_id from blog_article");
            DataSet ds = db.ExecuteDataSet(dbCommand);
            DataRowCollection logIDs = ds.Tables[0].Rows;
            foreach (DataRow row in logIDs)
                {
                // Each article's log_commentCount is set to the actual number of its comments,
                // with one COUNT and one UPDATE per article.
                DbCommand dbCommand2 = db.GetSqlStringCommand(string.Format("select count(comm_id) from blog_Comment where log_id={0}", (int)row["log_id"]));
                int numOfCom = (int)db.ExecuteScalar(dbCommand2);
                DbCommand dbCommand3 = db.GetSqlStringCommand(string.Format("update blog_article set log_commentCount={0} where log_id={1}", numOfCom, (int)row["log_id"]));
                db.ExecuteNonQuery(dbCommand3);
                }
            }
        public override void UpdateUserCounter()
            {
            // User ids are loaded into a DataSet before the per-user loop.
            DbCommand dbCommand = db.GetSqlStringCommand("select user_id from blog_user");
            DataSet ds = db.ExecuteDataSet(dbCommand);
            DataRowCollection userIDs = ds.Tables[0].Rows;
            foreach (DataRow row in userIDs)
                {
                // For each user, comments are counted by comm_authorid and articles by
                // log_authorid, and both are written in one UPDATE.
                DbCommand dbCommand2 = db.GetSqlStringCommand(string.Format("select count(comm_id) from blog_Comment where comm_authorid={0}", (int)row["user_id"]));
                int numOfCom = (int)db.ExecuteScalar(dbCommand2);
                DbCommand dbCommand3 = db.GetSqlStringCommand(string.Format("select count(log_id) from blog_Article where log_authorid={0}", (int)row["user_id"]));
                int numOfLog = (int)db.ExecuteScalar(dbCommand3);
                DbCommand dbCommand4 = db.GetSqlStringCommand(string.Format("update blog_user set user_commentCount={0},user_articleCount={1} where user_id={2}", numOfCom, numOfLog, (int)row["user_id"]));
                db.ExecuteNonQuery(dbCommand4);
                }
            }

        public override void CleanInactiveUserAccount()
            {
            // An account counts as inactive when both stored counters are 0 and user_lastVisit is
            // more than 30 days before now. The counters are read as stored; they are not
            // recounted here.
            DateTime lastday = DateTime.Now.AddDays(-30);
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM [blog_User] WHERE user_commentCount=0 AND user_articleCount=0 AND user_lastVisit<?");
            db.AddInParameter(dbCommand, "lastVisit", DbType.DateTime, lastday);
            db.ExecuteNonQuery(dbCommand);
            // counterUser is recounted after the delete so it matches the remaining rows.
            DbCommand dbCommand2 = db.GetSqlStringCommand("SELECT count(user_id) as cnt FROM [blog_User]");
            int result = (int)db.ExecuteScalar(dbCommand2);
            DbCommand dbCommand3 = db.GetSqlStringCommand(string.Format("UPDATE blog_settings set set_value0={0} where set_name='counterUser'",
            result));
            db.ExecuteNonQuery(dbCommand3);
            }

        public override void CleanVisitorCounter()
            {
            // Deletes every visitor record, with no condition.
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM [blog_VisitorRecord]");
            db.ExecuteNonQuery(dbCommand);
            }

        public override void CleanGuestBookEntries()
            {
            // Removes every entry posted more than 30 days before now, including replied and
            // hidden entries.
            DateTime lastday = DateTime.Now.AddDays(-30);
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM [Guestbook] WHERE gb_postTime<?");
            db.AddInParameter(dbCommand, "postTime", DbType.DateTime, lastday);
            db.ExecuteNonQuery(dbCommand);
            }        
        #endregion

        #region Smile methods

        /// <summary>
        /// Gets the smile.
        /// </summary>
        /// <returns></returns>
        public override IList<Smile> GetSmile()
            {
            // Every smiley, with no ORDER BY.
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_Smilies");
            IList<Smile> smiles = new List<Smile>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Smile sm = CommonDataProvider.PopulateSmileFromIDataReader(dr);
                    smiles.Add(sm);
                    }
                }
            return smiles;
            }


        /// <summary>
        /// Gets the smile by id.
        /// </summary>
        /// <param name="smID">The sm id.</param>
        /// <returns></returns>
        public override Smile GetSmileByID(int smID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_Smilies where sm_id=?");
            db.AddInParameter(dbCommand, "smID", DbType.Int32, smID);
            // Stays null when no smiley has smID.
            Smile sm = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    sm = CommonDataProvider.PopulateSmileFromIDataReader(dr);
                    }
                }
            return sm;
            }

        /// <summary>
        /// Inserts the specified sm.
        /// </summary>
        /// <param name="sm">The sm.</param>
        public override int InsertSmile(Smile sm)
            {
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO blog_Smilies (sm_image,sm_code) values (?,?)");
            db.AddInParameter(dbCommand, "image", DbType.String, sm.Image);
            db.AddInParameter(dbCommand, "code", DbType.String, sm.Code);
            // Returns the rows affected (1 on success), not the new sm_id.
            return db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Updates the specified sm.
        /// </summary>
        /// <param name="sm">The sm.</param>
        public override void UpdateSmile(Smile sm)
            {

            // sm_id is bound last, matching the marker order.
            DbCommand dbCommand = db.GetSqlStringCommand(@"update blog_Smilies set sm_image=?,sm_code=? where sm_id=?");
            db.AddInParameter(dbCommand, "image", DbType.String, sm.Image);
            db.AddInParameter(dbCommand, "code", DbType.String, sm.Code);
            db.AddInParameter(dbCommand, "smID", DbType.String, sm.SmID);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Deletes the specified sm id.
        /// </summary>
        /// <param name="smID">The sm id.</param>
        public override void DeleteSmile(int smID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand(@"delete from blog_Smilies where sm_id=?");
            db.AddInParameter(dbCommand, "smID", DbType.Int32, smID);
            db.ExecuteNonQuery(dbCommand);
            }
        #endregion

        #region Backup methods

        /// <summary>
        /// Copies the Access database file to strFileName in backuppath; the server, user,
        /// password and database name arguments only apply to SQL Server.
        /// </summary>
        /// <returns>The backup file.</returns>
        public override string BackUpDatabase(string backuppath, string ServerName, string UserName, string Password, string strDbName, string strFileName)
            {
            // Path.Combine joins the folder and the file name; if strFileName is a rooted path, it
            // is used as given.
            string backupFile = System.IO.Path.Combine(backuppath, strFileName);
            // GetDatabaseFile supplies the source path, taken from the connection's DataSource.
            SqlBackObject.Backup(GetDatabaseFile(), backupFile);
            return backupFile;
            }

        /// <summary>
        /// Puts the backup strFileName in backuppath back in place of the Access database file.
        /// </summary>
        /// <returns>The backup file that was restored.</returns>
        public override string RestoreDatabase(string backuppath, string ServerName, string UserName, string Password, string strDbName, string strFileName)
            {
            string backupFile = System.IO.Path.Combine(backuppath, strFileName);
            // Here the backup file is the source and the database file the target, the reverse of
            // BackUpDatabase.
            SqlBackObject.RecoverAccess(backupFile, GetDatabaseFile());
            return backupFile;
            }

        /// <summary>
        /// The connection is created only to read DataSource, which comes from the connection
        /// string, and is never opened. For a Jet connection string, that is the path of the
        /// database file.
        /// </summary>
        private string GetDatabaseFile()
            {
            using (DbConnection conn = db.CreateConnection())
                {
                return conn.DataSource;
                }
            }
        #endregion
        }
    }
