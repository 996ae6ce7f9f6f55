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
    /// Track back
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {

        /// <summary>
        /// Gets all trackback.
        /// </summary>
        /// <returns></returns>
        public override IList<TrackBack> GetTrackBack()
            {
            // All trackbacks in table order.
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_Trackback");
            IList<TrackBack> tbs = new List<TrackBack>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    TrackBack tb = CommonDataProvider.PopulateTrackBackFromIDataReader(dr);
                    tbs.Add(tb);
                    }
                }
            // Each row gets its article (author, title, category), as the SQL Server provider joins it in.
            List<Article> arts = new List<Article>(GetArticle());
            foreach (TrackBack tb in tbs)
                {
                tb.Article = arts.Find(a => a.ArticleID == tb.LogID);
                }
            return tbs;
            }

        /// <summary>
        /// Insert the trackback
        /// </summary>
        /// <param name="tb"></param>
        public override void InsertTrackBack(TrackBack tb)
            {
            // Stores one trackback received for the article given by LogID.
            using (DbConnection conn = db.CreateConnection())
                {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [blog_Trackback] ([log_id], [tb_url], [tb_title], [tb_blog], [tb_excerpt], [tb_time], [tb_ip]) VALUES (@log_id, @tb_url, @tb_title, @tb_blog, @tb_excerpt, @tb_time, @tb_ip)");
                db.AddInParameter(dbCommand, "log_id", DbType.Int32, tb.LogID);
                db.AddInParameter(dbCommand, "tb_url", DbType.String, tb.Url);
                db.AddInParameter(dbCommand, "tb_title", DbType.String, tb.Title);
                db.AddInParameter(dbCommand, "tb_blog", DbType.String, tb.BlogName);
                db.AddInParameter(dbCommand, "tb_excerpt", DbType.String, tb.Excerpt);
                db.AddInParameter(dbCommand, "tb_time", DbType.DateTime, tb.Time);
                db.AddInParameter(dbCommand, "tb_ip", DbType.String, tb.IP);
                db.ExecuteNonQuery(dbCommand, tran);
                dbCommand.Parameters.Clear();
                // Reads the new tb_id on the same connection and transaction as the insert.
                dbCommand.CommandText = "SELECT @@IDENTITY";
                tb.ID = (int)db.ExecuteScalar(dbCommand, tran);
                tran.Commit();
                }
            UpdateCounter("select count(tb_id) from blog_Trackback where log_id=?",
            "update blog_Article set log_trackbackCount=? where log_id=?", tb.LogID);
            }

        /// <summary>
        /// Updates the track back.
        /// </summary>
        /// <param name="tb">The track back.</param>
        public override void UpdateTrackBack(TrackBack tb)
            {
            }

        /// <summary>
        /// Deletes the track back.
        /// </summary>
        /// <param name="id">The ID.</param>
        public override void DeleteTrackBack(int id)
            {
            // Removes one trackback by tb_id, then recounts its article's trackbacks.
            TrackBack tb = GetTrackBackByID(id);
            DbCommand dbCommand = db.GetSqlStringCommand("delete from blog_trackback where tb_id=?");
            db.AddInParameter(dbCommand, "trackbackID", DbType.Int32, id);
            db.ExecuteNonQuery(dbCommand);
            if (tb != null)
                {
                UpdateCounter("select count(tb_id) from blog_Trackback where log_id=?",
                "update blog_Article set log_trackbackCount=? where log_id=?", tb.LogID);
                }
            }

        /// <summary>
        /// Gets the track back by id.
        /// </summary>
        /// <param name="id">The ID.</param>
        public override TrackBack GetTrackBackByID(int id)
            {
            // Returns null when no trackback has this id.
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_Trackback where tb_id=?");
            db.AddInParameter(dbCommand, "tbID", DbType.Int32, id);
            TrackBack tb = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    tb = CommonDataProvider.PopulateTrackBackFromIDataReader(dr);
                    }
                }
            return tb;
            }

        /// <summary>
        /// Gets the track back with this title and excerpt, or null.
        /// </summary>
        public override TrackBack GetTrackBackByName(string title, string excerpt)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_Trackback where tb_title=? and tb_excerpt=?");
            db.AddInParameter(dbCommand, "title", DbType.String, title);
            db.AddInParameter(dbCommand, "excerpt", DbType.String, excerpt);
            TrackBack tb = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    tb = CommonDataProvider.PopulateTrackBackFromIDataReader(dr);
                    }
                }
            return tb;
            }

        /// <summary>
        /// Gets the track backs by search.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="prefix">The prefix.</param>
        public override IPagedCollection<TrackBack> GetTrackBackBySearch(int startIndex, int pageSize, string prefix)
            {
            // One LIKE test on the title per space-separated word, joined with AND; each word goes
            // in as a parameter.
            StringBuilder sb = new StringBuilder();
            string[] keywords = prefix.Split(' ');
            for (int i = 0; i < keywords.Length; i++)
                {
                if (i > 0)
                    {
                    sb.Append("AND ");
                    }
                sb.Append("tb_title LIKE ? ");
                }
            // Paging bound and filter as in the comment and guestbook searches, the bound taken from
            // the matching trackbacks only; the article's author, title and category come from the join.
            DbCommand dbCommand = db.GetSqlStringCommand(string.Format(@"SELECT top {0} tb.*, 
            tLog.log_authorID, tLog.log_title,tLog.log_catID
            FROM [blog_Article] tLog, [blog_Trackback] tb
            WHERE tLog.log_id=tb.log_id AND tb_id<=(select min(tb_id) 
            from (select top {1} tb_id from blog_Trackback where {2} order by tb_id desc) as T) AND {2} 
            ORDER BY tb_time DESC", pageSize, startIndex, sb.ToString()));
            DbCommand countCommand = db.GetSqlStringCommand(string.Format("SELECT COUNT(tb_id) AS TotalRecords from blog_Trackback where {0}", sb.ToString()));
            // The markers bind by position: the bound query's words come before the outer ones.
            for (int i = 0; i < keywords.Length; i++)
                {
                db.AddInParameter(dbCommand, "bound" + i, DbType.String, "%" + keywords[i] + "%");
                }
            for (int i = 0; i < keywords.Length; i++)
                {
                db.AddInParameter(dbCommand, "key" + i, DbType.String, "%" + keywords[i] + "%");
                db.AddInParameter(countCommand, "key" + i, DbType.String, "%" + keywords[i] + "%");
                }
            IPagedCollection<TrackBack> tbs = new PagedCollection<TrackBack>();
            tbs.MaxItems = Convert.ToInt32(db.ExecuteScalar(countCommand));
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    TrackBack tb = CommonDataProvider.PopulateTrackBackFromIDataReader(dr);
                    tb.Article.AuthorID = Convert.ToInt32(dr["log_authorID"]);
                    tb.Article.Title = Convert.ToString(dr["log_title"]);
                    tb.Article.CategoryID = Convert.ToInt32(dr["log_catID"]);
                    tbs.Add(tb);
                    }
                }
            return tbs;
            }
        }
    }
