/*
 * Pages articles for lists and the RSS feed: all articles, one category, selected articles and the
 * feed of RSS-enabled articles, plus GetTopArticle for the newest visible articles. The paged
 * queries use the pattern shared with the other article queries, a TOP startIndex subquery on
 * log_id for the bound and TOP pageSize below it, with MaxItems from a matching COUNT. They
 * left-join blog_category, so an article whose category is missing still appears.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using WELLEVAN.Entity;
namespace WELLEVAN.Data
    {
    public partial class AccessDataProvider : DbProvider
        {
        #region Paging
        /// <summary>
        /// Gets the rss Article by paging set.
        /// </summary>       
        /// <param name="pageSize">Size of the page.</param>    
        public override IPagedCollection<Article> GetRssArticleByPage(int pageSize)
            {
            // The feed starts at the newest log_id (start index 1), keeps articles with
            // log_enablerss = 1, and puts pinned articles first, then the newest.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article order by log_id desc) as T)
            And log_enablerss=1  order by log_isTop desc,log_postTime desc;"
                        , pageSize, 1);
            // Because the bound is the newest log_id, TOP pageSize applies after sorting by
            // log_isTop and log_postTime, so a pinned article can be included however old it is.
            DbCommand dbCommand = db.GetSqlStringCommand(strSql);
            IPagedCollection<Article> logEntries = new PagedCollection<Article>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    entry.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    logEntries.Add(entry);
                    }
                // The count runs through this.ExecuteScalar while the page reader is still open.
                logEntries.MaxItems = this.ExecuteScalar("SELECT COUNT(log_id) AS TotalRecords from blog_Article where log_enablerss=1");
                return logEntries;
                }
            }


        /// <summary>
        /// Gets all log entry paging set.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        public override IPagedCollection<Article> GetAllArticleByPage(int startIndex, int pageSize)
            {
            // Plain paging over all articles, newest log_id first. Example: with 25 articles,
            // startIndex 11 and pageSize 10 give the articles ranked 11 to 20.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article order by log_id desc) as T) order by log_id desc;
            ", pageSize, startIndex);
            string totalSql = "SELECT COUNT(log_id) AS TotalRecords from blog_Article";
            DbCommand dbCommand = db.GetSqlStringCommand(totalSql);
            // MaxItems is the number of articles in the whole table.
            int totalArts = (int)db.ExecuteScalar(dbCommand);
            IPagedCollection<Article> articles = new PagedCollection<Article>();
            articles.MaxItems = totalArts;
            dbCommand = db.GetSqlStringCommand(strSql);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                    // Category is filled from the cat.* columns of the same row.
                    entry.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    articles.Add(entry);
                    }
                return articles;
                }
            }

        /// <summary>
        /// Gets the Cat log entry paging set.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="catID">The cat id.</param>
        /// <returns></returns>
        public override IPagedCollection<Article> GetCatArticleByPage(int startIndex, int pageSize, int catID)
            {
            // catID is formatted into both the bound and the outer filter, so paging ranks only
            // this category's articles.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where log_catID={2} order by log_id desc) as T) and log_catID={2}  order by log_id desc;
            ", pageSize, startIndex, catID);
            string totalSql = "SELECT COUNT(log_id) AS TotalRecords from blog_Article WHERE log_catID=?";
            DbCommand dbCommand = db.GetSqlStringCommand(totalSql);
            db.AddInParameter(dbCommand, "catID", DbType.Int32, catID);
            // MaxItems is the number of articles in catID.
            int totalArts = (int)db.ExecuteScalar(dbCommand);
            IPagedCollection<Article> articles = new PagedCollection<Article>();
            articles.MaxItems = totalArts;
            dbCommand = db.GetSqlStringCommand(strSql);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    articles.Add(entry);
                    }
                return articles;
                }
            }

        /// <summary>
        /// Gets the selected log entry paging set.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        public override IPagedCollection<Article> GetSelectedArticleByPage(int startIndex, int pageSize)
            {
            // log_selected=1 is applied in both the bound and the outer filter, so ranks count
            // only selected articles.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where  log_selected=1 order by log_id desc) as T) and log_selected=1 order by log_id desc;
            ", pageSize, startIndex);
            string totalSql = "SELECT COUNT(log_id) AS TotalRecords from blog_Article where log_selected=1";
            DbCommand dbCommand = db.GetSqlStringCommand(totalSql);
            // MaxItems counts the selected articles.
            int totalArts = (int)db.ExecuteScalar(dbCommand);
            IPagedCollection<Article> articles = new PagedCollection<Article>();
            articles.MaxItems = totalArts;
            dbCommand = db.GetSqlStringCommand(strSql);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Article entry = CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                    entry.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    articles.Add(entry);
                    }
                return articles;
                }


            }
        #endregion
        #region Log method

        /// <summary>
        /// Gets the top article.
        /// </summary>
        /// <param name="intCount">The int count.</param>
        public override IList<Article> GetTopArticle(int intCount)
            {
            string condition = string.Empty;

            // A count below 10 is raised to 10.
            if (intCount < 10)
                {
                intCount = 10;
                }
            // condition collects one exclusion for each hidden category. Example: hidden
            // categories 3 and 5 give " AND log_catid<>3 AND log_catid<>5".
            foreach (Category item in GetCategory())
                {
                if (item.Hidden)
                    condition += " AND log_catid<>" + item.CategoryID;
                }

            List<string> logIDs = new List<string>();
            // The newest intCount articles with log_mode 1 that are outside hidden categories.
            DbCommand dbCommandFirst = db.GetSqlStringCommand("SELECT TOP " + intCount + " log_id FROM [blog_Article] WHERE log_mode=1 " + condition + " ORDER BY log_postTime DESC");
            using (IDataReader drFirst = db.ExecuteReader(dbCommandFirst))
                {
                while (drFirst.Read())
                    {
                    logIDs.Add(Convert.ToString(drFirst["log_id"]));
                    }
                }
            // The second list takes the same mode and category filter, so hidden categories stay out.
            dbCommandFirst = db.GetSqlStringCommand("SELECT TOP " + intCount + " log_id FROM [blog_Article] WHERE log_mode=1 " + condition + " ORDER BY log_postTime DESC");
            using (IDataReader drSecond = db.ExecuteReader(dbCommandFirst))
                {
                while (drSecond.Read())
                    {
                    logIDs.Add(Convert.ToString(drSecond["log_id"]));
                    }
                }
            IList<Article> articles = new List<Article>();
            if (logIDs.Count == 0)
                {
                return articles;
                }
            else
                {
                // Both lists come from the same query text, so ids usually appear twice. Sorting
                // as strings puts equal ids next to each other, and the loop removes each id equal
                // to the one before it.
                logIDs.Sort();
                string temp = logIDs[0];
                for (int i = 1; i < logIDs.Count; i++)
                    {
                    if (temp == logIDs[i])
                        {
                        logIDs.RemoveAt(i);
                        i--;
                        }
                    else
                        {
                        temp = logIDs[i];
                        }
                    }
                // The inner join with blog_Category leaves out articles whose category is missing;
                // newest first.
                DbCommand dbCommand = db.GetSqlStringCommand(string.Format(@"SELECT blog_Article.*,blog_Category.* FROM 
            blog_Article INNER JOIN blog_Category ON 
            blog_Article.log_catID = blog_Category.cat_id 
            where blog_Article.log_id in ({0})  ORDER BY blog_Article.log_postTime DESC"
                       , string.Join(",", logIDs.ToArray())));
                using (IDataReader dr = db.ExecuteReader(dbCommand))
                    {
                    while (dr.Read())
                        {
                        Article art = CommonDataProvider.PopulateNoCatArticleFromIDataReader(dr);
                        // Category is filled from the blog_Category columns of the same row.
                        art.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                        articles.Add(art);
                        }
                    }
                return articles;
                }

            }

        #endregion
        }
    }
