/*
 * Manages the links in blog_Link: it lists them, reads one by link_ID, and inserts, updates and
 * deletes rows. Each method builds its own Database with DatabaseFactory.CreateDatabase() and no
 * name, which is the default configured database, not the db field set in Initialize. The SQL
 * names the dbo schema and uses @-named parameters. Rows become FriendLink objects through
 * PopulateFriendLinkFromIDataReader.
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
    /// Friend links
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {
        #region Link methods
        /// <summary>
        /// Gets all the link.
        /// </summary>
        /// <returns></returns>
        public override IList<FriendLink> GetLinks(LinkItemType linkType)
            {
            Database db = DatabaseFactory.CreateDatabase();
            // Every link, with no filter or ORDER BY, so the list order is left to the database.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT link_ID, link_Name, link_Url, link_Image, link_IsMain, link_Order, link_IsArrow FROM dbo.blog_Link");
            IList<FriendLink> links = new List<FriendLink>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    FriendLink link = CommonDataProvider.PopulateFriendLinkFromIDataReader(dr);
                    links.Add(link);
                    }
                }
            return links;
            }


        /// <summary>
        /// Gets the link by id.
        /// </summary>
        /// <param name="linkID">The link id.</param>
        public override FriendLink GetLinkByID(int linkID)
            {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT link_ID, link_Name, link_Url, link_Image, link_IsMain, link_Order, link_IsArrow\r\n            FROM            blog_Link\r\n            WHERE        (link_ID = @linkid)");
            db.AddInParameter(dbCommand, "linkID", DbType.Int32, linkID);
            // Stays null when no link has this id.
            FriendLink link = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    link = CommonDataProvider.PopulateFriendLinkFromIDataReader(dr);
                    }
                }
            return link;
            }

        /// <summary>
        /// Inserts the link.
        /// </summary>
        /// <param name="link">The link.</param>    
        public override void InsertLink(FriendLink link)
            {
            Database db = DatabaseFactory.CreateDatabase();
            // Six values: name, URL, image, the main flag, the order and the arrow flag.
            DbCommand dbCommand = db.GetSqlStringCommand("INSERT INTO [dbo].[blog_Link] ([link_Name], [link_Url], [link_Image], [link_IsMain], [link_Order], [link_IsArrow]) VALUES (@link_Name, @link_Url, @link_Image, @link_IsMain, @link_Order, @link_IsArrow)");
            db.AddInParameter(dbCommand, "link_Name", DbType.String, link.LinkName);
            db.AddInParameter(dbCommand, "link_Url", DbType.String, link.LinkURL);
            db.AddInParameter(dbCommand, "link_Image", DbType.String, link.LinkLogo);
            db.AddInParameter(dbCommand, "link_IsMain", DbType.Boolean, link.IsMain);
            db.AddInParameter(dbCommand, "link_IsArrow", DbType.String, link.IsArrow);
            db.AddInParameter(dbCommand, "link_Order", DbType.String, link.LinkOrder);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Updates the link.
        /// </summary>
        /// <param name="link">The link.</param>    
        public override int UpdateLink(FriendLink link)
            {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand("UPDATE [dbo].[blog_Link] SET [link_Name] = @link_Name, [link_Url] = @link_Url, [link_Image] = @link_Image, [link_IsMain] = @link_IsMain, [link_Order] = @link_Order, [link_IsArrow] = @link_IsArrow WHERE (([link_ID] = @link_ID))");
            db.AddInParameter(dbCommand, "link_ID", DbType.Int32, link.LinkID);
            db.AddInParameter(dbCommand, "link_Name", DbType.String, link.LinkName);
            db.AddInParameter(dbCommand, "link_Url", DbType.String, link.LinkURL);
            db.AddInParameter(dbCommand, "link_Image", DbType.String, link.LinkLogo);
            db.AddInParameter(dbCommand, "link_IsMain", DbType.Boolean, link.IsMain);
            db.AddInParameter(dbCommand, "link_IsArrow", DbType.Boolean, link.IsArrow);
            db.AddInParameter(dbCommand, "link_Order", DbType.Int32, link.LinkOrder);
            // Returns the rows affected, which is 0 when link.LinkID matches no row.
            return db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Deletes the link.
        /// </summary>
        /// <param name="linkID">The link id.</param>
        public override int DeleteLink(int linkID)
            {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM [dbo].[blog_Link] WHERE (([link_ID] = @link_ID))");
            db.AddInParameter(dbCommand, "link_ID", DbType.String, linkID);
            // Returns the rows affected by the delete, which is 0 for an unknown id.
            return db.ExecuteNonQuery(dbCommand);
            }
        #endregion
        }
    }
