/*
 * Reads and changes blog categories in blog_Category and keeps their cached article counts in step
 * when articles move between categories. Rows become Category objects through
 * PopulateCategoryFromIDataReader. Inserts return the new autonumber, read with @@IDENTITY on the
 * insert's own connection and transaction. MoveCategory reassigns the articles, clears the counts
 * of the source categories and then recounts the target, in that order.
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
    /// Category
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {
        #region Category methods

        /// <summary>
        /// Gets all the category.
        /// </summary>
        /// <returns></returns>
        public override IList<Category> GetCategory()
            {
            // Returns all categories by cat_order, then id (sorted after reading); the populate
            // helper reads the columns from SELECT *.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT * FROM  blog_Category");
            // Collected into a List rather than an IList so it can be sorted after the reader is
            // closed.
            List<Category> categories = new List<Category>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    Category cat = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    categories.Add(cat);
                    }
                }
            // Sorted by Order ascending, with ties broken by CategoryID, so the result does not
            // depend on the row order Jet returns. Example: (id 4, order 1), (id 2, order 1), (id
            // 9, order 0) sort to 9, 2, 4.
            categories.Sort((x, y) => x.Order != y.Order ? x.Order.CompareTo(y.Order) : x.CategoryID.CompareTo(y.CategoryID));
            return categories;
            }

        /// <summary>
        /// Gets the category detail by id.
        /// </summary>
        /// <param name="catID"></param>
        /// <returns></returns>
        public override Category GetCategoryByID(int catID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT * FROM  blog_Category WHERE (cat_id = ?)");
            db.AddInParameter(dbCommand, "catID", DbType.Int32, catID);
            // Stays null when no category has catID.
            Category cat = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    cat = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    }
                }
            return cat;
            }


        /// <summary>
        /// Inserts the category.
        /// </summary>
        /// <param name="cat"></param>
        public override int InsertCategory(Category cat)
            {
            using (DbConnection conn = db.CreateConnection())
                {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                    {
                    // Five markers bound in column order. cat_articleCount is stored as cat gives
                    // it, not counted here.
                    DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO blog_Category 
                    (`cat_name`, `cat_order`, `cat_articleCount`, `cat_hidden`, `cat_locked`) 
                    VALUES (?, ?, ?, ?, ?);
                    ");
                    db.AddInParameter(dbCommand, "catName", DbType.String, cat.Name);
                    db.AddInParameter(dbCommand, "catOrder", DbType.Int32, cat.Order);
                    db.AddInParameter(dbCommand, "catArticleCount", DbType.Int32, cat.ArticleCount);
                    db.AddInParameter(dbCommand, "catHidden", DbType.Boolean, cat.Hidden);
                    db.AddInParameter(dbCommand, "catLocked", DbType.Boolean, cat.Locked);
                    db.ExecuteNonQuery(dbCommand, tran);
                    dbCommand.Parameters.Clear();
                    dbCommand.CommandText = "SELECT @@IDENTITY";
                    // The new cat_id is read on the same connection and transaction as the insert.
                    int result = (int)db.ExecuteScalar(dbCommand, tran);
                    tran.Commit();
                    return result;
                    }
                catch
                    {
                    // Any exception rolls the insert back and is not rethrown. The method then
                    // falls through and returns 0 instead of an id.
                    tran.Rollback();
                    }
                conn.Close();
                }
            return 0;
            }

        /// <summary>
        /// Updates the category.
        /// </summary>
        /// <param name="cat"></param>          
        public override void UpdateCategory(Category cat)
            {
            // cat_id is the last marker. Every other column, cat_articleCount included, is
            // overwritten with the values in cat.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE `blog_Category` SET `cat_name` = ?, `cat_order` = ?, `cat_articleCount` = ?, `cat_hidden` = ?, `cat_locked` = ? WHERE ((`cat_id` = ?))");
            db.AddInParameter(dbCommand, "catName", DbType.String, cat.Name);
            db.AddInParameter(dbCommand, "catOrder", DbType.Int32, cat.Order);
            db.AddInParameter(dbCommand, "catArticleCount", DbType.Int32, cat.ArticleCount);
            db.AddInParameter(dbCommand, "catHidden", DbType.Boolean, cat.Hidden);
            db.AddInParameter(dbCommand, "catLocked", DbType.Boolean, cat.Locked);
            db.AddInParameter(dbCommand, "catID", DbType.String, cat.CategoryID);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Deletes the category.
        /// </summary>
        /// <param name="catID">To delete the category identifier.</param>
        public override void DeleteCategory(int catID)
            {
            // Only the category row is deleted. Articles with this log_catid, and the counters,
            // are left as they are.
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM `blog_Category` WHERE ((`cat_id` = ?))");
            db.AddInParameter(dbCommand, "catID", DbType.Int32, catID);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Moves the category.
        /// </summary>
        /// <param name="catIDList">To move the cat IDlist.</param>
        /// <param name="newCatID">To move the category number.</param>
        public override void MoveCategory(string catIDList, int newCatID)
            {

            // catIDList is comma-separated; each entry is trimmed and kept only if it parses as
            // int, then the list is rejoined. Example: " 3, x,5" becomes "3,5".
            string[] catIDS = catIDList.Split(',');
            List<string> safeIDs = new List<string>();
            foreach (string id in catIDS)
                {
                int value;
                if (int.TryParse(id.Trim(), out value))
                    {
                    safeIDs.Add(value.ToString());
                    }
                }
            catIDList = string.Join(",", safeIDs.ToArray());
            // Every article in the listed categories moves to newCatID.
            DbCommand dbCommand = db.GetSqlStringCommand(string.Format(@"
            UPDATE blog_article SET log_catid=? where log_catid in ({0});", catIDList));
            db.AddInParameter(dbCommand, "newCatID", DbType.Int32, newCatID);
            db.ExecuteNonQuery(dbCommand);
            // The listed categories are set to 0 after the move. If newCatID is among them, it is
            // recounted below, so the zero does not stay there.
            dbCommand = db.GetSqlStringCommand(string.Format(@"
            UPDATE blog_category SET cat_articleCount=0 where cat_id in ({0});", catIDList));
            db.ExecuteNonQuery(dbCommand);
            dbCommand = db.GetSqlStringCommand(string.Format(@"
            select count(log_id) from blog_article where log_catID={0};", newCatID));
            // Counted after the move, so the target's count covers both the articles it already
            // had and the moved ones.
            int count = Convert.ToInt32(db.ExecuteScalar(dbCommand).ToString());
            dbCommand = db.GetSqlStringCommand(string.Format(@"
            UPDATE blog_category SET cat_articleCount={0} where cat_id={1}", count, newCatID));
            db.ExecuteNonQuery(dbCommand);
            }
        #endregion
        }
    }
