/*
 * Reads and writes guestbook entries in the Guestbook table: full and top-ten lists, single
 * entries, inserts that return the new id, reply and text updates, deletion, counting, paging and
 * keyword search. Entries become GuestBook objects through PopulateGuestBookFromIDataReader.
 * Paging uses the saved query GetAllGuestBookByPage2000, whose reader also carries the total.
 * Search builds the TOP bound on gb_id itself and counts matches with a separate query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using WELLEVAN.Entity;
namespace WELLEVAN.Data
    {
    /// <summary>
    /// Guest book
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {
        #region Guest book methods

        /// <summary>
        /// Gets all the guest book entries.
        /// </summary>
        /// <returns></returns>
        public override IList<GuestBook> GetGuestBook()
            {
            // All guestbook entries, sorted newest first after reading (as the SQL Server provider
            // orders them).
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT * FROM Guestbook");
            List<GuestBook> gbooks = new List<GuestBook>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    GuestBook gbook = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                    gbooks.Add(gbook);
                    }
                }
            // Newest PostTime first; entries with the same time are ordered by descending
            // GuestBookID. Example: two entries with equal times and ids 5 and 8 come out as 8,
            // then 5.
            gbooks.Sort(delegate(GuestBook a, GuestBook b)
                {
                int c = b.PostTime.CompareTo(a.PostTime);
                return c != 0 ? c : b.GuestBookID.CompareTo(a.GuestBookID);
                });
            return gbooks;
            }

        /// <summary>
        /// Gets the top guest book entries.
        /// </summary>
        /// <returns></returns>
        public override IList<GuestBook> GetTopGuestBook()
            {
            // TOP 10 with no ORDER BY, so which ten entries come back is left to Jet.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT TOP 10 gb_id, gb_username, gb_userID, gb_content, gb_editMark, gb_ubbFlags, gb_postTime, gb_replyUsername, gb_reply, gb_replyTime, gb_hidden, gb_ip FROM Guestbook");
            IList<GuestBook> gbooks = new List<GuestBook>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    GuestBook gbook = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                    gbooks.Add(gbook);
                    }
                }
            return gbooks;
            }

        /// <summary>
        /// Gets the guest book entry by id.
        /// </summary>
        /// <param name="gbookID">The guest book id.</param>
        /// <returns></returns>
        public override GuestBook GetGuestBookByID(int gbookID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT * FROM Guestbook WHERE (gb_id = ?)");
            db.AddInParameter(dbCommand, "gbookID", DbType.Int32, gbookID);
            // Stays null when no entry has gbookID.
            GuestBook gbook = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    gbook = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                    }
                }
            return gbook;
            }

        /// <summary>
        /// Inserts the guest book entry.
        /// </summary>
        /// <param name="gbook">The guest book entry.</param>
        public override int InsertGuestBook(GuestBook gbook)
            {
            using (DbConnection conn = db.CreateConnection())
                {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                    {
                    // Eleven markers; the parameters follow the column list, and the reply fields
                    // are stored as given even for a new entry.
                    DbCommand dbCommand = db.GetSqlStringCommand("INSERT INTO Guestbook (gb_username, gb_userID, gb_content, gb_editMark, gb_ubbFlags, gb_postTime, gb_replyUsername, gb_reply, gb_replyTime, gb_hidden, gb_ip) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                    db.AddInParameter(dbCommand, "userName", DbType.String, gbook.UserName);
                    db.AddInParameter(dbCommand, "userID", DbType.Int32, gbook.UserID);
                    db.AddInParameter(dbCommand, "content", DbType.String, gbook.Content);
                    db.AddInParameter(dbCommand, "editMark", DbType.String, gbook.EditMark);
                    db.AddInParameter(dbCommand, "ubbFlags", DbType.String, gbook.UbbFlags);
                    db.AddInParameter(dbCommand, "postTime", DbType.DateTime, gbook.PostTime);
                    db.AddInParameter(dbCommand, "replyUserName", DbType.String, gbook.ReplyUserName);
                    db.AddInParameter(dbCommand, "reply", DbType.String, gbook.Reply);
                    db.AddInParameter(dbCommand, "replyTime", DbType.DateTime, gbook.ReplyTime);
                    db.AddInParameter(dbCommand, "hidden", DbType.Boolean, gbook.Hidden);
                    db.AddInParameter(dbCommand, "ip", DbType.String, gbook.IP);
                    db.ExecuteNonQuery(dbCommand, tran);
                    dbCommand.Parameters.Clear();
                    dbCommand.CommandText = "SELECT @@IDENTITY";
                    // The new gb_id, read on the same connection and transaction as the insert.
                    int result = (int)db.ExecuteScalar(dbCommand, tran);
                    tran.Commit();
                    return result;
                    }
                catch
                    {
                    // Errors are rolled back and not rethrown, so the method returns 0.
                    tran.Rollback();
                    }
                conn.Close();
                }
            return 0;
            }

        /// <summary>
        /// Updates the reply of the guest book entry.
        /// </summary>
        /// <param name="gbook">The guest book entry.</param>
        public override void UpdateGuestBook(GuestBook gbook)
            {
            // The reply fields, then the entry's text (as edited on gbook.aspx?act=edit).
            DbCommand dbCommand = db.GetSqlStringCommand("UPDATE  Guestbook SET gb_replyUsername = ?, gb_reply = ?, gb_replyTime = ? WHERE   (gb_id = ?)");
            db.AddInParameter(dbCommand, "replyUserName", DbType.String, gbook.ReplyUserName);
            db.AddInParameter(dbCommand, "reply", DbType.String, gbook.Reply);
            db.AddInParameter(dbCommand, "replyTime", DbType.DateTime, gbook.ReplyTime);
            db.AddInParameter(dbCommand, "gbookID", DbType.Int32, gbook.GuestBookID);
            // The two updates run as separate statements with no transaction, so if the second one
            // fails the reply is already saved.
            db.ExecuteNonQuery(dbCommand);
            // gb_content is rewritten from gbook.Content on every call, so the caller has to pass
            // the entry's current text even when only replying.
            dbCommand = db.GetSqlStringCommand("UPDATE Guestbook SET gb_content = ? WHERE (gb_id = ?)");
            db.AddInParameter(dbCommand, "content", DbType.String, gbook.Content);
            db.AddInParameter(dbCommand, "gbookID", DbType.Int32, gbook.GuestBookID);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Deletes the guest book entry.
        /// </summary>
        /// <param name="gbookID">The guest book id.</param>
        public override void DeleteGuestBook(int gbookID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM `Guestbook` WHERE ((`gb_id` = ?))");
            db.AddInParameter(dbCommand, "gbookID", DbType.Int32, gbookID);
            // An unknown id deletes nothing.
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Gets the number of guest book entries.
        /// </summary>
        /// <returns></returns>
        public override int GetAllGuestBookCount()
            {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT COUNT(gb_id) FROM Guestbook");
            // Counts every entry, hidden ones too, since there is no filter.
            return Convert.ToInt32(db.ExecuteScalar(dbCommand));
            }

        /// <summary>
        /// Gets the guest book entries paging set.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        public override IPagedCollection<GuestBook> GetAllGuestBookByPage(int startIndex, int pageSize)
            {
            // Runs the saved query "GetAllGuestBookByPage2000"; the page arguments are passed as
            // parameters.
            DbCommand dbCommand = db.GetStoredProcCommand("GetAllGuestBookByPage2000");
            db.AddInParameter(dbCommand, "startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "pageSize", DbType.Int32, pageSize);
            IPagedCollection<GuestBook> gbooks = new PagedCollection<GuestBook>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    GuestBook gbook = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                    gbooks.Add(gbook);
                    }
                // After the rows, PopulateTotalRecordsFromIDataReader reads the total from the
                // same reader into MaxItems.
                gbooks.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                }
            return gbooks;
            }

        /// <summary>
        /// Gets the guest book entries by search.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="prefix">The prefix.</param>
        public override IPagedCollection<GuestBook> GetGuestBookBySearch(int startIndex, int pageSize, string prefix)
            {
            StringBuilder sb = new StringBuilder();

            // Each space-separated word adds one gb_content LIKE test, and the tests are joined
            // with AND. Example: "hello world" gives gb_content LIKE '%hello%'AND gb_content LIKE
            // '%world%'.
            string[] keywords = prefix.Split(' ');

            for (int i = 0; i < keywords.Length; i++)
                {
                if (i > 0)
                    {
                    sb.Append("AND ");
                    }
                // Single quotes are doubled so the word stays inside its quoted pattern.
                sb.AppendFormat("gb_content LIKE '%{0}%'", keywords[i].Replace("'", "''"));
                }
            // The paging bound is taken from the matching entries only, and the same keyword
            // filter is applied to the page.
            DbCommand dbCommand = db.GetSqlStringCommand(string.Format(@"SELECT top {0} gb.* 
            FROM [Guestbook] gb 
            WHERE gb_id<=(select min(gb_id) 
            from (select top {1} gb_id from Guestbook where {2} order by gb_id desc) as T) AND {2} 
            ORDER BY gb_postTime DESC;
            ", pageSize, startIndex, sb.ToString()));
            IPagedCollection<GuestBook> gbooks = new PagedCollection<GuestBook>();
            // MaxItems uses the same filter text and counts every matching entry.
            gbooks.MaxItems = base.ExecuteScalar(string.Format("SELECT COUNT(gb_id) AS TotalRecords from Guestbook where {0}", sb.ToString()));
            GuestBook gbook = null;
            // The page's rows are ordered by gb_postTime, newest first.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    gbook = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                    gbooks.Add(gbook);
                    }
                }
            return gbooks;
            }
        #endregion
        }
    }
