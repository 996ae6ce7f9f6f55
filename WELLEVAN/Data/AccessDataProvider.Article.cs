/*
 * Reads and writes blog articles in the Access (Jet) database through the db field set in
 * Initialize, and also handles their tags, visitor records and keyword search. Most queries use
 * positional ? markers, so values bind in the order AddInParameter is called; other queries put
 * integer values straight into the SQL text with string.Format. The paged methods share one
 * pattern: a TOP startIndex subquery finds the log_id where the page starts, an outer TOP pageSize
 * query reads down from it, and a separate COUNT fills MaxItems. Writes that change an article's
 * category or author, or remove an article, end by recounting the cached counters in
 * blog_Category, blog_User and blog_Settings.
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
    /// Article
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {    
        #region Log methods

        /// <summary>
        /// Gets all log entry.
        /// </summary>
        /// <returns></returns>
        public override IList<Article> GetArticle()
            {
            // Every row of blog_article, with no filter or ORDER BY, so the list order is whatever
            // Jet returns. There is no join, so only article columns reach
            // PopulateNoCatArticleFromIDataReader.
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_article");
            IList<Article> logs = new List<Article>();
            // The using block disposes the reader. An empty table gives an empty list, not null.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article log = CommonDataProvider.PopulateNoCatArticleFromIDataReader(dr);
                    logs.Add(log);
                    }
                }
            return logs;
            }


        /// <summary>
        /// Gets the log entry detail by id.
        /// </summary>
        /// <param name="articleID">The article id.</param>
        /// <returns></returns>
        public override Article GetArticleByID(int articleID)
            {
            // The left join keeps the article even when log_catID names no existing category; the
            // cat.* columns are then null for that row.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT   cat.*,cat.cat_name as cat_Name,log_id, log_catID, 
                log_title, log_authorID, log_author, log_editMark, log_trackbackURL, log_content0, log_content1, 
                log_mode, log_locked, log_selected, log_ubbFlags, log_postTime, log_ip, log_commentCount, log_viewCount, 
                log_trackbackCount,log_istop,log_enablerss
                FROM      blog_Article Article left join blog_category cat on Article.log_catid=cat.cat_id
                WHERE   (log_id =?)");
            // One parameter for the single ? marker. Binding is by position, so the name only
            // labels it.
            db.AddInParameter(dbCommand, "articleID", DbType.Int32, articleID);
            // Stays null when no row has this id. UpdateArticle and UpdateArticleCount(int, int)
            // read fields of the result directly, so they need an id that exists.
            Article logEntry = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    // This populate helper gets the joined category columns as well as the article
                    // ones.
                    logEntry = CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                    }
                }
            return logEntry;
            }


        /// <summary>
        /// Inserts the article.
        /// </summary>
        /// <param name="item">The article.</param>
        public override int InsertArticle(Article item)
            {
            // The insert and the @@IDENTITY read share one connection and one transaction.
            // @@IDENTITY reports the last autonumber generated on the same connection, so the new
            // id can only be read back this way.
            using (DbConnection conn = db.CreateConnection())
                {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                    {
                    // Nineteen markers, bound in the order of the column list. The AddInParameter
                    // calls below must stay in exactly this sequence, or values land in the wrong
                    // columns.
                    DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [blog_Article] 
              ([log_catID], [log_title], [log_authorID], [log_author], [log_editMark],
              [log_trackbackURL], [log_content0], [log_content1], [log_mode], [log_locked],
              [log_selected], [log_ubbFlags], [log_postTime], [log_ip], 
              [log_commentCount], [log_viewCount], [log_trackbackCount],log_istop,log_enableRss)
              VALUES 
              (?, ?, ?, ?, ?, 
              ?, ?, ?, ?, ?,
              ?, ?, ?,?, 
              ?, ?, ?,?,?)");
                    // catID comes first to match log_catID, the first column in the list.
                    db.AddInParameter(dbCommand, "catID", DbType.Int32, item.CategoryID);
                    db.AddInParameter(dbCommand, "title", DbType.String, item.Title);
                    db.AddInParameter(dbCommand, "authorID", DbType.Int32, item.AuthorID);
                    db.AddInParameter(dbCommand, "author", DbType.String, item.Author);
                    db.AddInParameter(dbCommand, "editMark", DbType.String, item.EditMark);
                    db.AddInParameter(dbCommand, "trackbackURL", DbType.String, item.TrackbackURL);
                    db.AddInParameter(dbCommand, "content0", DbType.String, item.Content0);
                    db.AddInParameter(dbCommand, "content1", DbType.String, item.Content1);
                    db.AddInParameter(dbCommand, "mode", DbType.Int16, item.Mode);
                    db.AddInParameter(dbCommand, "locked", DbType.Boolean, item.Locked);
                    db.AddInParameter(dbCommand, "selected", DbType.Boolean, item.Selected);
                    db.AddInParameter(dbCommand, "ubbFlags", DbType.String, item.UbbFlags);
                    // postTime is stored as passed; nothing here sets it to the current time.
                    db.AddInParameter(dbCommand, "postTime", DbType.DateTime, item.PostTime);
                    db.AddInParameter(dbCommand, "ip", DbType.String, item.IP);
                    // The comment, view and trackback counters are written as the caller set them
                    // on item.
                    db.AddInParameter(dbCommand, "commentCount", DbType.Int32, item.CommentCount);
                    db.AddInParameter(dbCommand, "viewCount", DbType.Int32, item.ViewCount);
                    db.AddInParameter(dbCommand, "trackbackCount", DbType.Int32, item.TrackBackCount);
                    db.AddInParameter(dbCommand, "istop", DbType.Boolean, item.IsTop);
                    db.AddInParameter(dbCommand, "enableInRss", DbType.Boolean, item.EnableInRss);
                    // The insert runs inside tran, so other connections see nothing until Commit.
                    db.ExecuteNonQuery(dbCommand, tran);
                    // Cleared so the nineteen values are not sent again with the identity query,
                    // which reuses this command.
                    dbCommand.Parameters.Clear();
                    dbCommand.CommandText = "SELECT @@IDENTITY";
                    // Cast straight to int: if ExecuteScalar's boxed result is not an Int32, the
                    // cast throws and the catch rolls the insert back.
                    int result = (int)db.ExecuteScalar(dbCommand, tran);
                    // The commit comes only after the id has been read, so a failure in either
                    // step leaves no inserted row.
                    tran.Commit();
                    return result;
                    }
                catch (Exception ex)
                    {
                    // Any failure undoes the insert and passes the exception on to the caller. The
                    // finally block closes the connection on both paths.
                    tran.Rollback();
                    throw ex;
                    }
                finally
                    {
                    conn.Close();
                    }
                }
            }

        /// <summary>
        /// Updates the article.
        /// </summary>
        /// <param name="item">The article.</param>  
        public override void UpdateArticle(Article item)
            {
            // Sets every editable column except the comment, view and trackback counters, which
            // UpdateArticleViewCount, UpdateCommentCount and the trackback methods keep. There are
            // seventeen markers, and the last is log_id in the WHERE clause.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [blog_Article] 
            SET [log_catID] = ?, [log_title] = ?, [log_authorID] = ?, [log_author] = ?, 
            [log_editMark] = ?, [log_trackbackURL] = ?, [log_content0] = ?, 
            [log_content1] = ?, [log_mode] = ?, [log_locked] = ?, [log_selected] = ?, 
            [log_ubbFlags] = ?, [log_postTime] = ?, [log_ip] = ?,log_istop=?,log_enableRss=?
            WHERE (([log_id] = ?))");
            db.AddInParameter(dbCommand, "catID", DbType.Int32, item.CategoryID);
            db.AddInParameter(dbCommand, "title", DbType.String, item.Title);
            db.AddInParameter(dbCommand, "authorID", DbType.Int32, item.AuthorID);
            db.AddInParameter(dbCommand, "author", DbType.String, item.Author);
            db.AddInParameter(dbCommand, "editMark", DbType.String, item.EditMark);
            db.AddInParameter(dbCommand, "trackbackURL", DbType.String, item.TrackbackURL);
            db.AddInParameter(dbCommand, "content0", DbType.String, item.Content0);
            db.AddInParameter(dbCommand, "content1", DbType.String, item.Content1);
            db.AddInParameter(dbCommand, "mode", DbType.Int32, item.Mode);
            db.AddInParameter(dbCommand, "locked", DbType.Boolean, item.Locked);
            db.AddInParameter(dbCommand, "selected", DbType.Boolean, item.Selected);
            db.AddInParameter(dbCommand, "ubbFlags", DbType.String, item.UbbFlags);
            db.AddInParameter(dbCommand, "postTime", DbType.DateTime, item.PostTime);
            db.AddInParameter(dbCommand, "ip", DbType.String, item.IP);
            db.AddInParameter(dbCommand, "istop", DbType.Boolean, item.IsTop);
            db.AddInParameter(dbCommand, "enableInRss", DbType.Boolean, item.EnableInRss);
            // articleID is added last because its marker sits in the WHERE clause, after all the
            // SET markers.
            db.AddInParameter(dbCommand, "articleID", DbType.Int32, item.ArticleID);
            // The stored category is read before the update, so a move also recounts the old one.
            int oldCatID = GetArticleByID(item.ArticleID).CategoryID;
            // The update runs after oldCatID is read and before the recount, so the counts in
            // UpdateArticleCount already see the article in its new category and under its new
            // author.
            db.ExecuteNonQuery(dbCommand);
            UpdateArticleCount(oldCatID, item.CategoryID, item.AuthorID);


            }

        /// <summary>
        /// Updates the article counters.
        /// </summary>
        /// <param name="oldCatID">The previous category id.</param>
        /// <param name="catID">The category id.</param>
        /// <param name="authorID">The author id.</param>
        public override void UpdateArticleCount(int oldCatID, int catID, int authorID)
            {
            // Counters are recomputed with COUNT rather than changed by one, so any call also
            // corrects a counter that has drifted. When the category is unchanged, this branch is
            // skipped because the steps below recount that category anyway.
            if (oldCatID != catID)
                {
                // Example: moving an article from category 2 to category 5 recounts category 2
                // here, then category 5, the author and the total below. The ids are ints
                // formatted into the SQL text.
                int oldCatCount = this.ExecuteScalar(string.Format("select count(log_id) from blog_Article WHERE log_catid={0}", oldCatID));
                base.ExecuteNonQuery(string.Format("UPDATE blog_Category SET cat_articleCount ={0}  WHERE cat_id={1}", oldCatCount, oldCatID));
                }
            // catID is recounted on every call, whether or not it changed.
            int catCount = this.ExecuteScalar(string.Format("select count(log_id) from blog_Article WHERE log_catid={0}", catID));
            int authorCount = this.ExecuteScalar(string.Format("select count(log_id) from blog_Article WHERE log_authorID={0}", authorID));
            // totalCount covers every article in the table and goes into set_value0 of
            // counterArticle, the same value UpdateGlobalCounter writes.
            int totalCount = this.ExecuteScalar("select count(log_id) from blog_Article");
            // The three UPDATEs run only after all the counts have been read.
            base.ExecuteNonQuery(string.Format("UPDATE blog_Category SET cat_articleCount ={0}  WHERE cat_id={1}", catCount, catID));
            base.ExecuteNonQuery(string.Format("UPDATE blog_User SET user_articleCount ={0}  WHERE user_id={1}", authorCount, authorID));
            base.ExecuteNonQuery(string.Format("UPDATE blog_Settings SET set_value0 ={0}  WHERE set_name='counterArticle'", totalCount));
            }

        /// <summary>
        /// Update Count log.
        /// </summary>
        public void UpdateArticleCount(int logID, int catID)
            {
            // This overload takes the old category from the stored article rather than from a
            // parameter. It needs an existing logID, because GetArticleByID returns null otherwise
            // and art is then read.
            Article art = GetArticleByID(logID);
            // Example: with stored category 3 and catID 7, category 3 is recounted and then 7;
            // with stored 7 and catID 7, only 7 is recounted. The author recounted is the stored
            // log_authorID.
            if (art.CategoryID != catID)
                {
                int oldCatCount = this.ExecuteScalar(string.Format("select count(log_id) from blog_Article WHERE log_catid={0}", art.CategoryID));
                base.ExecuteNonQuery(string.Format("UPDATE blog_Category SET cat_articleCount ={0}  WHERE cat_id={1}", oldCatCount, art.CategoryID));
                }
            // catID is recounted in every case.
            int catCount = this.ExecuteScalar(string.Format("select count(log_id) from blog_Article WHERE log_catid={0}", catID));
            int authorCount = this.ExecuteScalar(string.Format("select count(log_id) from blog_Article WHERE log_authorID={0}", art.AuthorID));
            int totalCount = this.ExecuteScalar("select count(log_id) from blog_Article");
            base.ExecuteNonQuery(string.Format("UPDATE blog_Category SET cat_articleCount ={0}  WHERE cat_id={1}", catCount, catID));
            base.ExecuteNonQuery(string.Format("UPDATE blog_User SET user_articleCount ={0}  WHERE user_id={1}", authorCount, art.AuthorID));
            base.ExecuteNonQuery(string.Format("UPDATE blog_Settings SET set_value0 ={0}  WHERE set_name='counterArticle'", totalCount));
            }

        /// <summary>
        /// Updates the log views Count.
        /// </summary>
        /// <param name="articleId">The log id.</param>
        public override void UpdateArticleViewCount(int articleId)
            {
            // The increment is done inside the UPDATE, so there is no read in between and two
            // concurrent views both count. An unknown id changes no row.
            base.ExecuteNonQuery(string.Format("update blog_article set log_viewcount=log_viewcount+1 where log_id={0}", articleId));
            }

        /// <summary>
        /// Deletes the log.
        /// </summary>
        /// <param name="articleID">To delete the log item number.</param>
        public override void DeleteArticle(int articleID)
            {
            // Comments, trackbacks and tags are deleted before the article; the comment, user and
            // trackback counters are recounted at the end.
            base.ExecuteNonQuery(string.Format("DELETE FROM blog_comment where log_id={0}", articleID));
            // Trackbacks go before the article, while log_id still identifies them.
            base.ExecuteNonQuery(string.Format("DELETE FROM blog_Trackback where log_id={0}", articleID));
            base.ExecuteNonQuery(string.Format("DELETE FROM blog_Tag where log_ID={0}", articleID));
            // Category and author are read before the article row is deleted, because after the
            // DELETE they can no longer be looked up. When no row has articleID, both stay 0.
            string strSql = string.Format("SELECT log_catid,log_authorID FROM blog_article WHERE log_id={0}", articleID);
            int catID = 0;
            int authorID = 0;
            using (IDataReader dr = base.ExecuteReader(strSql))
                {
                if (dr.Read())
                    {
                    catID = Convert.ToInt32(dr["log_catid"].ToString());
                    authorID = Convert.ToInt32(dr["log_authorID"].ToString());
                    }
                }
            // An unknown id deletes nothing, and the recounts below still run.
            base.ExecuteNonQuery(string.Format("DELETE FROM blog_Article WHERE [log_id] = {0}", articleID));
            // Passing catID as both old and new category skips the old-category branch, so only
            // that category, its author and counterArticle are recounted.
            this.UpdateArticleCount(catID, catID, authorID);
            // UpdateGlobalCounter resets the article, comment and user totals, which takes in the
            // comments removed above. UpdateUserCounter recounts articles and comments for every
            // user, since the deleted comments may have had many authors.
            UpdateGlobalCounter();
            UpdateUserCounter();
            // The blog-wide counterTrackback is recounted last, after the article's trackbacks
            // were removed.
            DbCommand dbCommand = db.GetSqlStringCommand("update blog_Settings set set_value0=? where set_name='counterTrackback'");
            db.AddInParameter(dbCommand, "num", DbType.Int32, this.ExecuteScalar("select count(tb_id) from blog_Trackback"));
            db.ExecuteNonQuery(dbCommand);
            }       

        #endregion

        #region Article category
        /// <summary>
        /// Query the number of articles in the category section.
        /// </summary>
        /// <param name="catID">Cat ID.</param>
        /// <returns></returns>
        public override int GetArticleCategoryCount(int catID)
            {
            // A catID of 0 or less counts every article, and a positive catID adds the filter.
            // Example: catID 0 runs SELECT COUNT(log_id) FROM blog_Article.
            string strSql = @"SELECT COUNT(log_id) FROM blog_Article";
            if (catID > 0)
                {
                strSql += " WHERE log_catID=?";
                }
            DbCommand dbCommand = db.GetSqlStringCommand(strSql);
            db.AddInParameter(dbCommand, "catID", DbType.Int32, catID);
            // Convert.ToInt32 accepts whatever numeric type the provider returns for COUNT.
            return Convert.ToInt32(db.ExecuteScalar(dbCommand));
            }
        #endregion

        #region Article view

        /// <summary>
        /// Gets log entry paging set by month.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="year">The year.</param>
        /// <param name="month">The month.</param>
        /// <returns></returns>
        public override IPagedCollection<Article> GetPagedArticleByMonth(int startIndex, int pageSize, int year, int month)
            {
            // {1} is startIndex, the 1-based rank of the page's first article in descending log_id
            // order among the month's articles. The inner TOP {1} takes the newest startIndex ids,
            // their MIN is where the page starts, and the outer TOP {0} reads pageSize rows down
            // from there. Example: matching ids 20, 18, 15, 11, 9 with startIndex 3 and pageSize 2
            // give inner ids 20, 18, 15, a minimum of 15, and the page 15, 11.
            string strSql = @"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article  where Year(log_postTime) = {2}
	        AND Month(log_postTime) = {3} order by log_id desc) as T) 
            and Year(log_postTime) = {2}
	        AND Month(log_postTime) = {3}
            order by log_id desc;
            ";
            // year and month are ints formatted into both the bound subquery and the outer filter.
            // The outer filter keeps out rows of other months that lie below the bound.
            strSql = string.Format(strSql, pageSize, startIndex, year, month);

            // The total uses the same year and month filter, so MaxItems is the number of matching
            // articles, not the page size.
            string countSql = @"SELECT COUNT(log_id) AS TotalRecords from blog_Article WHERE  Year(log_postTime) = ?
	        AND Month(log_postTime) = ?";
            DbCommand dbCommand = db.GetSqlStringCommand(countSql);
            db.AddInParameter(dbCommand, "year", DbType.Int32, year);
            db.AddInParameter(dbCommand, "month", DbType.Int32, month);

            int totalArts = (int)db.ExecuteScalar(dbCommand);
            IPagedCollection<Article> logEntries = new PagedCollection<Article>();
            // MaxItems is the total for the pager; the page itself holds at most pageSize rows.
            logEntries.MaxItems = totalArts;
            dbCommand = db.GetSqlStringCommand(strSql);
            // Rows come in descending log_id order. When no article matches, MIN over the empty
            // subquery is null, the comparison fails for every row and the page is empty, with
            // MaxItems 0.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    logEntries.Add(entry);
                    }
                return logEntries;
                }
            }
        /// <summary>
        /// Gets log entry paging set by year.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="year">The year.</param>
        /// <returns></returns>
        public override IPagedCollection<Article> GetPagedArticleByYear(int startIndex, int pageSize, int year)
            {
            // The same bound-and-filter pattern as GetPagedArticleByMonth, keyed on
            // Year(log_postTime) alone.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where Year(log_postTime) = {2} order by log_id desc) as T) 
            and Year(log_postTime) = {2}
            order by log_id desc;
            ", pageSize, startIndex, year);
            string totalSql = "SELECT COUNT(log_id) AS TotalRecords from blog_Article WHERE  Year(log_postTime) = ?";
            DbCommand dbCommand = db.GetSqlStringCommand(totalSql);
            db.AddInParameter(dbCommand, "year", DbType.Int32, year);
            // MaxItems counts every article posted in that year.
            int totalArts = (int)db.ExecuteScalar(dbCommand);
            IPagedCollection<Article> logEntries = new PagedCollection<Article>();
            logEntries.MaxItems = totalArts;
            dbCommand = db.GetSqlStringCommand(strSql);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    logEntries.Add(entry);
                    }
                return logEntries;
                }
            }



        /// <summary>
        /// Gets log entry paging set by day.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        public override IPagedCollection<Article> GetPagedArticleByDay(int startIndex, int pageSize, DateTime date)
            {
            // The date is passed as the @date parameter, and only its day, month and year are
            // compared.
            string strSql = string.Format(
                @"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where Year(log_postTime) = Year(@date) 
	        AND Month(log_postTime) = Month(@date)
            AND Day(log_postTime) = Day(@date) order by log_id desc) as T) 
            and  Year(log_postTime) = Year(@date) 
	        AND Month(log_postTime) = Month(@date)
            AND Day(log_postTime) = Day(@date)
            order by log_id desc;
            ", pageSize, startIndex);
            // Compares year, month and day separately, so the time of day in date is ignored and
            // every article from that calendar day is counted.
            string totalSql = "SELECT COUNT(log_id) AS TotalRecords from blog_Article " +
                @"
            WHERE  
            Year(log_postTime) = Year(@date) 
	        AND Month(log_postTime) = Month(@date)
            AND Day(log_postTime) = Day(@date)";
            DbCommand dbCommand = db.GetSqlStringCommand(totalSql);
            db.AddInParameter(dbCommand, "date", DbType.DateTime, date);
            // The count is taken before the page query runs, with the date bound to this
            // statement's marker.
            int totalArts = (int)db.ExecuteScalar(dbCommand);
            IPagedCollection<Article> logEntries = new PagedCollection<Article>();
            logEntries.MaxItems = totalArts;
            dbCommand = db.GetSqlStringCommand(strSql);
            // The page command is a new command object, so the date has to be added to it again.
            db.AddInParameter(dbCommand, "date", DbType.DateTime, date);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    logEntries.Add(entry);
                    }
                return logEntries;
                }

            }

        /// <summary>
        /// Gets the article month archive.
        /// </summary>
        /// <returns></returns>
        public override IList<Archive> GetArticleMonthArchive()
            {
            // Groups articles by the year and month of log_postTime, newest month first. Day is
            // the constant 1, so each row stands for the first day of its month. Example: a month
            // with five articles gives one row with Count 5.
            string strSql = @"SELECT Month(log_posttime) AS [Month]
	            , Year(log_posttime) AS [Year]
	            , 1 AS [Day],
               Count(log_id) AS [Count] 
            FROM [blog_article] 
            GROUP BY Year(log_posttime), Month(log_posttime)
            ORDER BY Year(log_posttime) DESC, Month(log_posttime) DESC";
            DbCommand dbCommand = db.GetSqlStringCommand(strSql);
            IList<Archive> articles = new List<Archive>();
            // An empty table gives an empty list.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Archive entry = CommonDataProvider.PopulateArchiveFromIDataReader(dr);
                    articles.Add(entry);
                    }
                return articles;
                }
            }


        /// <summary>
        /// Gets all log entry by month.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month.</param>
        /// <returns></returns>
        public override IList<Article> GetAllArticleByMonth(int year, int month)
            {
            // Runs the saved query "GetAllArticleByMonth", with the year and month passed as
            // parameters.
            DbCommand dbCommand = db.GetStoredProcCommand("GetAllArticleByMonth");
            // year and month bind in this order, and the saved query's parameters must be in the
            // same order.
            db.AddInParameter(dbCommand, "year", DbType.Int32, year);
            db.AddInParameter(dbCommand, "month", DbType.Int32, month);
            IList<Article> entries = new List<Article>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateNoCatArticleFromIDataReader(dr);
                    entries.Add(entry);
                    }
                return entries;
                }
            }

        /// <summary>
        /// Gets the category link of the article and the links
        /// to the previous and the next article.
        /// </summary>
        /// <param name="articleID">Article ID.</param>
        /// <returns></returns>
        public override IList<ArticleLink> GetPreviousAndNextArticle(int articleID)
            {
            // First the article's post time and category are read, with articleID formatted into
            // the text. When no row has articleID, postTime stays DateTime.Now and catID stays 0.
            DbCommand dbCommand = db.GetSqlStringCommand(string.Format(@"SELECT log_postTime,log_catID
            FROM [blog_Article]
            WHERE log_id = {0}", articleID));
            DateTime postTime = DateTime.Now;
            int catID = 0;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    // Both values go through ToString before conversion, so the time is parsed
                    // from text in the current culture.
                    postTime = Convert.ToDateTime(dr["log_postTime"].ToString());
                    catID = Convert.ToInt32(dr["log_catID"].ToString());
                    }
                }
            // The list always starts with the category entry: its Id and Title are the category's,
            // and its PostTime is the article's. The previous and next articles follow, each only
            // when one exists, so the list holds one to three entries.
            IList<ArticleLink> rs = new List<ArticleLink>();
            // The article's category has to exist, since GetCategoryByID returns null for an
            // unknown id and cat is read next.
            Category cat = GetCategoryByID(catID);
            ArticleLink catLink = new ArticleLink();
            catLink.PostTime = postTime;
            catLink.Id = cat.CategoryID;
            catLink.Title = cat.Name;
            rs.Add(catLink);

            // Previous is the single newest article posted strictly before postTime, from any
            // category. An article posted at exactly the same time is neither previous nor next.
            dbCommand = db.GetSqlStringCommand(string.Format(@"
            SELECT Top 1 log_id,log_title,log_posttime
		    FROM blog_Article
	        WHERE log_postTime < ?
		    ORDER BY log_posttime DESC", articleID, postTime));
            // This first parameter fills the ? marker, by position.
            db.AddInParameter(dbCommand, "log_postTime", DbType.DateTime, postTime);
            db.AddInParameter(dbCommand, "logid", DbType.Int32, catID);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    ArticleLink preArticle = new ArticleLink();
                    preArticle.PostTime = Convert.ToDateTime(dr["log_postTime"].ToString());
                    preArticle.Id = Convert.ToInt32(dr["log_id"].ToString());
                    preArticle.Title = dr["log_title"].ToString();
                    rs.Add(preArticle);
                    }
                }


            // Next is the earliest article posted after postTime, across all categories, taken
            // from the ascending order.
            dbCommand = db.GetSqlStringCommand(string.Format(@"
            SELECT log_id,log_title,log_posttime FROM
            blog_Article
	            WHERE log_postTime > ?
		            ORDER BY log_posttime ASC
            ", articleID, postTime));
            db.AddInParameter(dbCommand, "log_postTime", DbType.DateTime, postTime);
            db.AddInParameter(dbCommand, "logid", DbType.Int32, catID);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {

                // Only the first row of the ascending list is read, and that row is the next
                // article.
                if (dr.Read())
                    {
                    ArticleLink nextArticle = new ArticleLink();
                    nextArticle.PostTime = Convert.ToDateTime(dr["log_postTime"].ToString());
                    nextArticle.Id = Convert.ToInt32(dr["log_id"].ToString());
                    nextArticle.Title = dr["log_title"].ToString();
                    rs.Add(nextArticle);
                    }
                }
            return rs;
            }

        /// <summary>
        /// Gets the user ID query log entry
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="userID">The user ID.</param>
        /// <returns></returns>
        public override IPagedCollection<Article> GetArticleByUserID(int startIndex, int pageSize, int userID)
            {
            // The author filter log_authorID={2} is formatted into both the bound subquery and the
            // outer WHERE, so ranks and the page count only this user's articles.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where log_authorID={2} order by log_id desc) as T) and log_authorID={2}  order by log_id desc;
            ", pageSize, startIndex, userID);
            string totalSql = "SELECT COUNT(log_id) AS TotalRecords from blog_Article WHERE log_authorID=?";
            DbCommand dbCommand = db.GetSqlStringCommand(totalSql);
            db.AddInParameter(dbCommand, "log_authorID", DbType.Int32, userID);
            // MaxItems is the number of articles by this author.
            int totalArts = (int)db.ExecuteScalar(dbCommand);
            IPagedCollection<Article> logEntries = new PagedCollection<Article>();
            logEntries.MaxItems = totalArts;
            dbCommand = db.GetSqlStringCommand(strSql);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    logEntries.Add(entry);
                    }
                return logEntries;
                }
            }


        #endregion

        #region Search
        /// <summary>
        /// Gets the article by search.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="prefix">The prefix.</param>
        public override IPagedCollection<Article> GetPagedArticleBySearch(int startIndex, int pageSize, string prefix)
            {
            StringBuilder sb = new StringBuilder();

            // Splitting on single spaces keeps empty pieces. Two spaces in a row give an empty
            // keyword whose LIKE '%%' pattern matches any non-null text.
            string[] keywords = prefix.Split(' ');

            // Each keyword becomes one group that matches the title or either content column, and
            // the groups are joined with AND, so every keyword must appear somewhere. Example:
            // prefix "red car" gives (log_title LIKE '%red%' OR log_content0 ... OR log_content1
            // ...)AND (log_title LIKE '%car%' ...).
            for (int i = 0; i < keywords.Length; i++)
                {
                if (i > 0)
                    {
                    sb.Append("AND ");
                    }
                // Single quotes are doubled so the keyword stays inside its quoted LIKE pattern,
                // since the result goes straight into the SQL text.
                string keyword = keywords[i].Replace("'", "''");
                sb.AppendFormat("(log_title LIKE '%{0}%'", keyword);
                sb.AppendFormat(" OR log_content0 LIKE '%{0}%'", keyword);
                sb.AppendFormat(" OR log_content1 LIKE '%{0}%')", keyword);
                }
            // The search filter is used both inside the bound query and in the outer query, so
            // paging stays within the matching articles.
            string sqlTemplate = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where {2} order by log_id desc) as T) AND {2} order by log_id desc;
            ", pageSize, startIndex, sb.ToString());
            // This local db comes from DatabaseFactory.CreateDatabase() with no name, which is the
            // configured default database, and it hides the field that Initialize sets to
            // blogConnectionString. The count below goes through this.ExecuteScalar instead.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(sqlTemplate);
            IPagedCollection<Article> logEntries = new PagedCollection<Article>();
            // The count uses the same filter text, so MaxItems is the number of matching articles.
            logEntries.MaxItems = this.ExecuteScalar(string.Format(@"SELECT COUNT(log_id) AS TotalRecords from blog_Article where {0}", sb.ToString()));
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    // Rows include the joined cat.* columns alongside the article columns.
                    Article entry = CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                    logEntries.Add(entry);
                    }
                return logEntries;
                }
            }
        #endregion

        #region Visitor



        /// <summary>
        /// Gets the visitor record.
        /// </summary>
        /// <returns></returns>
        public override IList<VisitorRecord> GetVisitorRecord()
            {
            // There is no ORDER BY, so which 100 rows come back, and in what order, is left to
            // Jet.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT top 100 * FROM blog_VisitorRecord");
            IList<VisitorRecord> VisitorRecords = new List<VisitorRecord>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    VisitorRecord VisitorRecord = CommonDataProvider.PopulateVisitorRecordFromIDataReader(dr);
                    VisitorRecords.Add(VisitorRecord);
                    }
                }
            return VisitorRecords;
            }

        /// <summary>
        /// Inserts the visit record.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void InsertVisitorRecord(VisitorRecord visitor)
            {
            // Six markers in column order (ip, os, browser, time, referer, target); the parameters
            // follow the same order.
            DbCommand dbCommand = db.GetSqlStringCommand(
                @"INSERT INTO `blog_VisitorRecord` (`vr_ip`, `vr_os`, `vr_browser`, `vr_time`, `vr_referer`, `vr_target`) VALUES (?, ?, ?, ?, ?, ?)");
            db.AddInParameter(dbCommand, "vr_ip", DbType.String, visitor.IP);
            db.AddInParameter(dbCommand, "vr_os", DbType.String, visitor.OS);
            db.AddInParameter(dbCommand, "vr_browser", DbType.String, visitor.Browser);
            db.AddInParameter(dbCommand, "vr_time", DbType.DateTime, visitor.Time);
            db.AddInParameter(dbCommand, "vr_referer", DbType.String, visitor.Referer);
            db.AddInParameter(dbCommand, "vr_target", DbType.String, visitor.Target);
            db.ExecuteNonQuery(dbCommand);
            }
        #endregion

        #region Tag   
        /// <summary>
        /// Inserts into the tag list.
        /// </summary>
        /// <returns></returns>
        public override int SaveTag(Article art)
            {
            // Tags are replaced, not merged: every tag row of the article is deleted first, then
            // one row is inserted per entry in art.Tags. An empty Tags list leaves the article
            // with no tags, and a duplicate entry is inserted twice.
            DbCommand dbCommand0 = db.GetSqlStringCommand("DELETE FROM blog_Tag where log_id=?");
            db.AddInParameter(dbCommand0, "logID", DbType.Int32, art.ArticleID);
            db.ExecuteNonQuery(dbCommand0);

            foreach (string tag in art.Tags)
                {
                dbCommand0.Parameters.Clear();
                // A new command is created for each tag. The Clear above only empties the previous
                // command's parameters.
                dbCommand0 = db.GetSqlStringCommand("INSERT INTO blog_Tag (log_ID, tag_Name) VALUES (?, ?)");
                db.AddInParameter(dbCommand0, "logID", DbType.Int32, art.ArticleID);
                db.AddInParameter(dbCommand0, "tagName", DbType.String, tag);
                db.ExecuteNonQuery(dbCommand0);
                }

            // Returns 1 whenever no exception was thrown, however many tags were written.
            return 1;
            }


        /// <summary>
        /// Deletes the tag.
        /// </summary>
        /// <returns></returns>
        public override int DeleteTag(Article art)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM blog_Tag where log_id=?");
            db.AddInParameter(dbCommand, "logID", DbType.Int32, art.ArticleID);
            // Returns the number of tag rows removed, which is 0 when the article had none.
            return db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Gets the tags of the article.
        /// </summary>
        /// <returns></returns>
        public override IList<string> GetTagByID(Article art)
            {
            // Tag names come in whatever order Jet returns them; an article with no tags gives an
            // empty list.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT tag_Name FROM blog_tag where log_ID=@logID");
            db.AddInParameter(dbCommand, "logID", DbType.Int32, art.ArticleID);
            IList<string> tags = new List<string>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    string tag = Convert.ToString(dr["tag_Name"]);
                    tags.Add(tag);
                    }
                }
            return tags;
            }

        /// <summary>
        /// Gets a collection of tags.
        /// </summary>
        /// <returns></returns>
        public override ITagCollection<string, Tag> GetTags()
            {
            // Builds one Tag per distinct tag_Name, with Count the number of rows for it and
            // ArtList the article ids as strings. Example: rows (1, x), (2, x), (2, y) give x with
            // Count 2 and ArtList 1, 2, and y with Count 1.
            DbCommand dbCommand2 = db.GetSqlStringCommand("SELECT log_id,tag_Name FROM blog_tag");
            ITagCollection<string, Tag> tags = new TagCollection<string, Tag>();
            using (IDataReader dr = db.ExecuteReader(dbCommand2))
                {
                while (dr.Read())
                    {
                    Tag tagEntry = new Tag();
                    string tagName = Convert.ToString(dr["tag_Name"]);
                    int logID = Convert.ToInt32(dr["log_id"]);
                    tagEntry.Name = tagName;
                    tagEntry.Count = 1;
                    tagEntry.ArtList.Add(logID.ToString());
                    // For a name already present, the freshly built tagEntry is dropped and the
                    // stored entry is updated instead.
                    if (tags.ContainsKey(tagName))
                        {
                        tags[tagName].Count++;
                        tags[tagName].ArtList.Add(logID.ToString());
                        }
                    else
                        {
                        tags.Add(tagName, tagEntry);
                        }
                    }

                }

            // MaxItem becomes the highest Count, or 0 when there are no tags; the example above
            // gives 2.
            tags.MaxItem = 0;
            foreach (Tag item in tags.Values)
                {
                if (item.Count > tags.MaxItem)
                    tags.MaxItem = item.Count;
                }
            return tags;
            }

        /// <summary>
        /// Gets a collection of logs that conforms to the log Of ID for the array.
        /// </summary>
        /// <param name="idArray">The id array.</param>
        /// <returns></returns>
        public override IList<Article> GetArticleByIDArray(string[] idArray)
            {
            // Only entries that parse as int are kept, and they are rewritten from the parsed
            // value, so only digits and a sign reach the IN list. Example: "4", "x", "07" give IN
            // (4,7).
            List<string> ids = new List<string>();
            foreach (string id in idArray)
                {
                int value;
                if (int.TryParse(id, out value))
                    {
                    ids.Add(value.ToString());
                    }
                }
            // The inner join leaves out any article whose log_catid matches no category.
            DbCommand dbCommand = db.GetSqlStringCommand(string.Format(@"select cat.*,cat.cat_name as cat_name,blog_Article.*
            FROM blog_Article inner join blog_category cat on 
            blog_Article.log_catid=cat.cat_id where blog_Article.log_ID in ({0})"
            , string.Join(",", ids.ToArray())));
            IList<Article> entries = new List<Article>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                    // Category is filled from the cat.* columns of the same row.
                    entry.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    entries.Add(entry);
                    }
                return entries;
                }
            }

        /// <summary>
        /// Gets the articles with this tag, newest first.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="tag">The tag.</param>
        public override IPagedCollection<Article> GetArticleByTag(int startIndex, int pageSize, string tag)
            {
            // The tag filter is used both inside the bound query and in the outer query, so paging
            // stays within the tag's articles; both markers take the tag.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM (blog_Article art
            inner join blog_Tag tag on art.log_id=tag.log_id) left join blog_category cat on art.log_catid=cat.cat_id
            where tag.tag_Name=? and art.log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Tag where tag_Name=? order by log_id desc) as T) order by art.log_id desc", pageSize, startIndex);
            // MaxItems counts the tag rows with this name, which is one per article unless the tag
            // was stored twice for the same article.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT COUNT(log_id) AS TotalRecords from blog_Tag WHERE tag_Name=?");
            db.AddInParameter(dbCommand, "tagName", DbType.String, tag);
            IPagedCollection<Article> logEntries = new PagedCollection<Article>();
            logEntries.MaxItems = Convert.ToInt32(db.ExecuteScalar(dbCommand));
            dbCommand = db.GetSqlStringCommand(strSql);
            // The first parameter fills tag.tag_Name in the outer WHERE and the second fills the
            // bound subquery, in the order the markers appear in the text.
            db.AddInParameter(dbCommand, "tagName", DbType.String, tag);
            db.AddInParameter(dbCommand, "tagName2", DbType.String, tag);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                    entry.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    logEntries.Add(entry);
                    }
                return logEntries;
                }
            }

        /// <summary>
        /// Gets the article ID by tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        public override IList<string> GetArtIDByTag(string tag)
            {
            // Article ids are returned as strings, one per tag row.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT log_id FROM blog_tag where tag_Name=?");
            db.AddInParameter(dbCommand, "tagName", DbType.String, tag);
            IList<string> arts = new List<string>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    string logid = Convert.ToString(dr["log_id"]);
                    arts.Add(logid);
                    }
                }
            return arts;
            }
        #endregion
        }
    }
