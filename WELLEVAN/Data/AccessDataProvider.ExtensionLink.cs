/*
 * Stores the extension links in blog_ExtensionLink: it lists all of them or those of one Type by
 * orderID, reads one by linkID, and inserts, updates and deletes rows. Rows become ExtensionLink
 * objects through PopulateExtensionLinkFromIDataReader, and the write methods return what
 * ExecuteNonQuery or the output parameter gives.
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
    /// Extension links
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {
        /// <summary>
        /// Gets the extension link.
        /// </summary>
        /// <param name="Type">link type.</param>
        /// <returns></returns>
        public override IList<ExtensionLink> GetExtensionLink(int Type)
            {
            // Only links of this Type, in ascending orderID.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT * FROM blog_ExtensionLink where Type=? order by orderID");
            db.AddInParameter(dbCommand, "type", DbType.Int32, Type);

            IList<ExtensionLink> links = new List<ExtensionLink>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    ExtensionLink link = CommonDataProvider.PopulateExtensionLinkFromIDataReader(dr);
                    links.Add(link);
                    }
                }
            return links;
            }

        /// <summary>
        /// Gets the extension link.
        /// </summary>
        /// <returns></returns>
        public override IList<ExtensionLink> GetExtensionLink()
            {
            // Every link, with no filter or ORDER BY.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT * FROM blog_ExtensionLink");
            IList<ExtensionLink> links = new List<ExtensionLink>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    ExtensionLink link = CommonDataProvider.PopulateExtensionLinkFromIDataReader(dr);
                    links.Add(link);
                    }
                }
            return links;
            }

        /// <summary>
        /// Inserts the extension link.
        /// </summary>
        /// <param name="link">The link.</param>
        public override int InsertExtensionLink(ExtensionLink link)
            {
            // The new id is read back through the output parameter linkID, which is added after
            // the five values so the inputs keep the marker order.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [blog_ExtensionLink]  
            ([Name], [Url], [Extensions], [Type],[orderID]) VALUES (?, ?, ?, ?, ?)
            SELECT @linkID=@@IDENTITY");
            db.AddInParameter(dbCommand, "Name", DbType.String, link.LinkName);
            db.AddInParameter(dbCommand, "Url", DbType.String, link.LinkURL);
            db.AddInParameter(dbCommand, "Extensions", DbType.String, link.Extensions);
            db.AddInParameter(dbCommand, "Type", DbType.Int32, link.Type);
            db.AddInParameter(dbCommand, "orderID", DbType.Int32, link.Order);
            db.AddOutParameter(dbCommand, "linkID", DbType.Int32, 10);
            db.ExecuteNonQuery(dbCommand);
            // Convert.ToInt32 turns the output value into the returned id.
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@linkID"));
            }

        /// <summary>
        /// Updates the extension link.
        /// </summary>
        /// <param name="link">The link.</param>
        public override int UpdateExtensionLink(ExtensionLink link)
            {
            // linkID is the last marker, so its parameter is added last.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [blog_ExtensionLink] 
            SET [Name] = ?, [Url] = ?, [Extensions] = ?, [Type] = ?,orderID=?
            WHERE (([linkID] = ?))
            ");
            db.AddInParameter(dbCommand, "Name", DbType.String, link.LinkName);
            db.AddInParameter(dbCommand, "Url", DbType.String, link.LinkURL);
            db.AddInParameter(dbCommand, "Extensions", DbType.String, link.Extensions);
            db.AddInParameter(dbCommand, "Type", DbType.Int32, link.Type);
            db.AddInParameter(dbCommand, "orderID", DbType.Int32, link.Order);
            db.AddInParameter(dbCommand, "linkID", DbType.Int32, link.LinkID);
            // Returns the rows affected, which is 0 when no link has link.LinkID.
            return db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Deletes the extension link.
        /// </summary>
        /// <param name="id">The id.</param>
        public override int DeleteExtensionLink(int id)
            {
            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [blog_ExtensionLink] WHERE (([linkID] = ?))
            ");
            db.AddInParameter(dbCommand, "linkID", DbType.Int32, id);
            // Returns the rows affected, which is 0 when the id is unknown.
            return db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Gets the extension link detail.
        /// </summary>
        /// <param name="id">The id.</param>
        public override ExtensionLink GetExtensionLinkDetail(int id)
            {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT *
            FROM            blog_ExtensionLink
            WHERE        (linkID = ?)");
            db.AddInParameter(dbCommand, "linkID", DbType.Int32, id);
            // Stays null when no link has this id.
            ExtensionLink link = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    link = CommonDataProvider.PopulateExtensionLinkFromIDataReader(dr);
                    }
                }
            return link;
            }
        }
    }
