/*
 * Reads and writes blog comments in blog_Comment and keeps the comment counters on articles, users
 * and the blog settings. The list methods join blog_Article to attach the commented article, which
 * PopulateCommentArticleFromIDataReader fills from a few columns. Paging uses a TOP startIndex
 * bound on comm_id, with MaxItems taken from a COUNT. DeleteComment adjusts counters by one, while
 * UpdateCommentCount recounts them from the table.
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
    /// Comment
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {
        #region Comment methods

        /// <summary>
        /// Gets the all comment paging set by.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        public override IPagedCollection<Comment> GetAllCommentByPage(int startIndex, int pageSize)
            {
            // The bound is the startIndex-th newest comm_id over all comments; the outer query
            // then orders by comm_postTime. Example: with startIndex 11 and pageSize 10, the page
            // holds up to ten comments whose id is at or below the 11th newest id.
            string strSql = string.Format(@"select top {0} tComm.*, 
            tLog.log_id,tLog.log_catID,tLog.log_title,tLog.log_authorID,tLog.log_mode  
            FROM  [blog_Article] tLog, [blog_Comment] tComm 
            WHERE tLog.log_id=tComm.log_id AND tComm.comm_id<=(select min(comm_id) 
            from (select top {1} comm_id from blog_Comment order by comm_id desc) as T)
              order by tComm.comm_postTime desc;", pageSize, startIndex);
            // MaxItems counts every row in blog_Comment.
            string totalSql = "SELECT COUNT(log_id) AS TotalRecords from blog_Comment";


            DbCommand dbCommand = db.GetSqlStringCommand(totalSql);
            // The count runs on its own command before the page query.
            int totalComments = (int)db.ExecuteScalar(dbCommand);
            IPagedCollection<Comment> comments = new PagedCollection<Comment>();
            comments.MaxItems = totalComments;
            dbCommand = db.GetSqlStringCommand(strSql);
            db.AddInParameter(dbCommand, "startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "pageSize", DbType.Int32, pageSize);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Comment entry = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    comments.Add(entry);
                    }
                }
            return comments;
            }

        /// <summary>
        /// Gets the comment list.
        /// </summary>
        /// <returns></returns>
        public override IList<Comment> GetCommentList()
            {
            // The join drops comments whose log_id has no article. Newest comment first.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT tComm.*, 
            tLog.log_id as log_id,tLog.log_catID,tLog.log_title,tLog.log_authorID,tLog.log_mode 
            FROM [blog_Article] tLog, [blog_Comment] tComm WHERE tLog.log_id=tComm.log_id ORDER BY tComm.comm_postTime DESC");
            IList<Comment> comments = new List<Comment>();
            Comment comment = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    comment = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    // This Article holds only the id, category id, title, author id and mode, the
                    // article columns this select returns.
                    comment.Article = PopulateCommentArticleFromIDataReader(dr);
                    comments.Add(comment);
                    }
                }
            return comments;
            }

        /// <summary>
        /// Gets the comments of the article.
        /// </summary>
        /// <param name="articleID">The article id.</param>
        /// <returns></returns>
        public override IList<Comment> GetCommentListByArticleID(int articleID)
            {
            // Only this article's comments, newest first; an empty list when it has none.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT comm_id, log_id, comm_content, comm_authorID, 
            comm_author, comm_editMark, comm_hidden, comm_ubbFlags, 
            comm_postTime, comm_ip
            FROM      blog_Comment
            WHERE   (log_id = ?) ORDER BY comm_postTime DESC");
            db.AddInParameter(dbCommand, "articleID", DbType.Int32, articleID);
            IList<Comment> comments = new List<Comment>();
            Comment comment = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    comment = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    comments.Add(comment);
                    }
                }
            return comments;
            }


        /// <summary>
        /// All comments whose comm_authorID equals userID, newest first, read with the same
        /// populate helper as the other lists.
        /// </summary>
        public override IList<Comment> GetCommentListByUserID(int userID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT  * FROM blog_Comment
            WHERE   (comm_authorID = ?) ORDER BY comm_postTime DESC");
            db.AddInParameter(dbCommand, "userID", DbType.Int32, userID);
            IList<Comment> comments = new List<Comment>();
            Comment comment = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    comment = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    comments.Add(comment);
                    }
                }
            return comments;
            }

        /// <summary>
        /// Gets the comment by comment id.
        /// </summary>
        /// <param name="commID">The comm id.</param>
        /// <returns></returns>
        public override Comment GetCommentByID(int commID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT  * FROM blog_Comment
            WHERE   (comm_id = ?)");
            db.AddInParameter(dbCommand, "commID", DbType.Int32, commID);
            // Stays null when no comment has commID. DeleteComment uses the result without a
            // check, so it needs an id that exists.
            Comment comment = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    comment = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    }
                }
            return comment;
            }

        /// <summary>
        /// Inserts the comment.
        /// </summary>
        /// <param name="comm">The comment.</param>
        public override int InsertComment(Comment comm)
            {
            using (DbConnection conn = db.CreateConnection())
                {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                    {
                    // The nine parameters below follow this column order because the ? markers
                    // bind by position.
                    DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO `blog_Comment` 
           (`comm_content`, `comm_authorID`, `comm_author`, 
           `comm_editMark`, `comm_hidden`, `comm_ubbFlags`, `comm_postTime`, `comm_ip`, `log_id`) 
            VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)");
                    db.AddInParameter(dbCommand, "content", DbType.String, comm.Content);
                    db.AddInParameter(dbCommand, "authorID", DbType.Int32, comm.AuthorID);
                    db.AddInParameter(dbCommand, "author", DbType.String, comm.Author);
                    db.AddInParameter(dbCommand, "editMark", DbType.String, comm.EditMark);
                    db.AddInParameter(dbCommand, "hidden", DbType.Boolean, comm.Hidden);
                    db.AddInParameter(dbCommand, "ubbFlags", DbType.String, comm.UbbFlags);
                    db.AddInParameter(dbCommand, "postTime", DbType.DateTime, comm.PostTime);
                    db.AddInParameter(dbCommand, "ip", DbType.String, comm.IP);
                    db.AddInParameter(dbCommand, "logID", DbType.Int32, comm.LogID);
                    db.ExecuteNonQuery(dbCommand, tran);
                    dbCommand.Parameters.Clear();
                    dbCommand.CommandText = "SELECT @@IDENTITY";
                    // The new comm_id, read on the same connection and transaction as the insert.
                    int result = (int)db.ExecuteScalar(dbCommand, tran);
                    tran.Commit();
                    return result;
                    }
                catch
                    {
                    // Failures are rolled back and not rethrown, so the caller gets 0 instead of
                    // an id.
                    tran.Rollback();
                    }
                conn.Close();
                }
            return 0;
            }

        /// <summary>
        /// Updates the comment.
        /// </summary>
        /// <param name="comm">The comment.</param>
		public override void UpdateComment(Comment comm)
            {
            // Runs the saved query "UpdateComment"; all the values are passed only as parameters.
            DbCommand dbCommand = db.GetStoredProcCommand("UpdateComment");
            // The saved query receives commID first, then logID and the other fields, and they
            // bind in this order.
            db.AddInParameter(dbCommand, "commID", DbType.Int32, comm.CommentID);
            db.AddInParameter(dbCommand, "logID", DbType.Int32, comm.LogID);
            db.AddInParameter(dbCommand, "content", DbType.String, comm.Content);
            db.AddInParameter(dbCommand, "authorID", DbType.Int32, comm.AuthorID);
            db.AddInParameter(dbCommand, "author", DbType.String, comm.Author);
            db.AddInParameter(dbCommand, "editMark", DbType.String, comm.EditMark);
            db.AddInParameter(dbCommand, "hidden", DbType.Boolean, comm.Hidden);
            db.AddInParameter(dbCommand, "ubbFlags", DbType.String, comm.UbbFlags);
            db.AddInParameter(dbCommand, "postTime", DbType.DateTime, comm.PostTime);
            db.AddInParameter(dbCommand, "ip", DbType.String, comm.IP);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Deletes the comment.
        /// </summary>
        /// <param name="commID">The comm id.</param>
        public override void DeleteComment(int commID)
            {
            // The comment is loaded before the delete because its LogID and AuthorID are needed
            // for the counters afterwards.
            Comment comm = GetCommentByID(commID);

            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [blog_Comment] WHERE [comm_id] = @commID");
            db.AddInParameter(dbCommand, "commID", DbType.Int32, commID);
            db.ExecuteNonQuery(dbCommand);

            // Counters go down by one inside SQL rather than being recounted; UpdateCommentCount
            // rebuilds them from the table.
            base.ExecuteNonQuery(string.Format("UPDATE blog_Article SET log_commentCount =log_commentCount-1 WHERE log_id={0}", comm.LogID));
            base.ExecuteNonQuery("UPDATE blog_Settings SET set_value0 =set_value0-1 WHERE set_name='counterComment'");
            // Only registered authors (AuthorID above 0) have a user_commentCount to lower.
            if (comm.AuthorID > 0)
                {
                base.ExecuteNonQuery(string.Format("UPDATE blog_User SET user_commentCount =user_commentCount-1  WHERE user_id={0}", comm.AuthorID));
                }
            }


        /// <summary>
        /// Gets the comment by search.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="prefix">The prefix.</param>
        public override IPagedCollection<Comment> GetCommentBySearch(int startIndex, int pageSize, string prefix)
            {

            StringBuilder sb = new StringBuilder();

            // Split on single spaces. Each word adds one comm_content LIKE test, with single
            // quotes doubled, and the tests are joined with AND, so every word must appear.
            // Example: "good post" gives comm_content LIKE '%good%'AND comm_content LIKE '%post%'.
            string[] keywords = prefix.Split(' ');

            for (int i = 0; i < keywords.Length; i++)
                {
                if (i > 0)
                    {
                    sb.Append("AND ");
                    }
                sb.AppendFormat("comm_content LIKE '%{0}%'", keywords[i].Replace("'", "''"));
                }
            // The paging bound comes from the matching comments only, and the page is filtered by
            // the same keyword test. The second statement counts the matches.
            DbCommand dbCommand = db.GetSqlStringCommand(string.Format(@"SELECT top {0} tComm.*, 
            tLog.log_id,tLog.log_catID,tLog.log_title,tLog.log_authorID,tLog.log_mode 
            FROM [blog_Article] tLog, [blog_Comment] tComm 
            WHERE comm_id<=(select min(comm_id) 
            from (select top {1} comm_id from blog_Comment where {2} order by comm_id desc) as T) AND {2} 
            and tLog.log_id=tComm.log_id ORDER BY tComm.comm_postTime DESC;
            SELECT COUNT(comm_id) AS TotalRecords from blog_Comment where {2}"
                    , pageSize, startIndex, sb.ToString()));
            IPagedCollection<Comment> comments = new PagedCollection<Comment>();

            Comment comment = null;
            // One reader covers both statements. The page rows are read first, then
            // PopulateTotalRecordsFromIDataReader takes the count from the same reader.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    comment = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    comment.Article = PopulateCommentArticleFromIDataReader(dr);
                    comments.Add(comment);
                    }
                comments.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                }
            return comments;
            }


        /// <summary>
        /// Get the articles conforms to the requirements of comment
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private Article PopulateCommentArticleFromIDataReader(IDataReader dr)
            {
            // Fills only the five article columns the comment queries select. A caller's SELECT
            // must include log_id, log_catID, log_title, log_authorID and log_mode, or the indexer
            // lookups fail.
            Article logEntry = new Article();
            logEntry.ArticleID = Convert.ToInt32(dr["log_id"]);
            logEntry.CategoryID = Convert.ToInt32(dr["log_catID"]);
            logEntry.Title = Convert.ToString(dr["log_title"]);
            logEntry.AuthorID = Convert.ToInt32(dr["log_authorID"]);
            logEntry.Mode = Convert.ToInt16(dr["log_mode"]);
            return logEntry;
            }

        /// <summary>
        /// Gets the top comment.
        /// </summary>
        /// <param name="intCount">The int count.</param>
        public override IList<Comment> GetTopComment(int intCount)
            {
            // A count below 10 is raised to 10, so each of the two queries asks for at least 10
            // ids.
            if (intCount < 10)
                {
                intCount = 10;
                }
            List<string> commentIDs = new List<string>();
            // First list: the newest comments on articles with log_mode 1 whose category has
            // cat_hidden 0.
            DbCommand dbCommandFirst = db.GetSqlStringCommand("SELECT TOP " + intCount + @" tComm.comm_id FROM [blog_Article] tLog, [blog_Comment] tComm, [blog_Category] tCat WHERE tLog.log_id=tComm.log_id AND tLog.log_catid=tCat.cat_id AND tLog.log_mode=1 AND tCat.cat_hidden=0 ORDER BY tComm.comm_postTime DESC");
            using (IDataReader drFirst = db.ExecuteReader(dbCommandFirst))
                {
                while (drFirst.Read())
                    {
                    commentIDs.Add(Convert.ToString(drFirst["comm_id"]));
                    }
                }
            // Second list: the newest comments overall, with no mode or category filter.
            dbCommandFirst = db.GetSqlStringCommand("SELECT TOP " + intCount + @" comm_id FROM [blog_Comment] ORDER BY comm_postTime DESC");
            using (IDataReader drSecond = db.ExecuteReader(dbCommandFirst))
                {
                while (drSecond.Read())
                    {
                    commentIDs.Add(Convert.ToString(drSecond["comm_id"]));
                    }
                }
            IList<Comment> comments = new List<Comment>();
            if (commentIDs.Count == 0)
                {
                return comments;
                }
            else
                {
                // The ids are sorted as strings, which puts equal ids next to each other, and each
                // id equal to the one before it is removed. Example: 12, 9, 12 sorts to 12, 12, 9
                // and becomes 12, 9.
                commentIDs.Sort();
                string temp = commentIDs[0];
                for (int i = 1; i < commentIDs.Count; i++)
                    {
                    if (temp == commentIDs[i])
                        {
                        commentIDs.RemoveAt(i);
                        i--;
                        }
                    else
                        {
                        temp = commentIDs[i];
                        }
                    }
                // Returns up to twice intCount comments, newest first. The join with blog_Category
                // leaves out comments on articles whose category is missing.
                DbCommand dbCommand = db.GetSqlStringCommand(string.Format(@"SELECT tComm.*,tLog.*, tCat.*,tLog.log_id as log_id
FROM [blog_Article] tLog, [blog_Comment] tComm, [blog_Category] tCat 
WHERE tLog.log_id=tComm.log_id AND tLog.log_catid=tCat.cat_id AND tComm.comm_id IN ({0}) ORDER BY tComm.comm_postTime DESC",
string.Join(",", commentIDs.ToArray())));
                Comment comm = null;
                using (IDataReader dr = db.ExecuteReader(dbCommand))
                    {
                    while (dr.Read())
                        {
                        comm = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                        // Title, mode and the category's hidden flag are copied onto comm.Article
                        // from the joined columns.
                        comm.Article.Title = Convert.ToString(dr["log_title"]);
                        comm.Article.Mode = Convert.ToInt32(dr["log_mode"]);
                        comm.Article.Category.Hidden = Convert.ToBoolean(dr["cat_hidden"]);
                        comments.Add(comm);
                        }
                    }

                return comments;
                }
            }

        /// <summary>
        /// Gets the number of all comments.
        /// </summary>
        public override int GetAllCommentCount()
            {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT COUNT(comm_id) FROM blog_Comment");
            // Counts every comment, whatever its article or author.
            return Convert.ToInt32(db.ExecuteScalar(dbCommand));
            }

        /// <summary>
        /// Recounts the comments of the article, of its author and of the whole blog.
        /// </summary>
        /// <param name="logID">The article id.</param>
        /// <param name="authorID">The comment author id; 0 or less is no registered user.</param>
        public override void UpdateCommentCount(int logID, int authorID)
            {
            // The article's log_commentCount is set to the actual number of its comments.
            UpdateCounter("select count(comm_id) from blog_Comment where log_id=?",
            "update blog_Article set log_commentCount=? where log_id=?", logID);
            // An authorID of 0 or less skips the user counter.
            if (authorID > 0)
                {
                UpdateCounter("select count(comm_id) from blog_Comment where comm_authorID=?",
                "update blog_User set user_commentCount=? where user_id=?", authorID);
                }
            // The blog-wide counterComment gets the total from GetAllCommentCount.
            DbCommand dbCommand = db.GetSqlStringCommand("update blog_Settings set set_value0=? where set_name='counterComment'");
            db.AddInParameter(dbCommand, "num", DbType.Int32, GetAllCommentCount());
            db.ExecuteNonQuery(dbCommand);
            }
        #endregion
        }
    }
