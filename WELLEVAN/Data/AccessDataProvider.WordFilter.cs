/*
 * Reads and writes word filter entries in blog_WordFilter, each with a mode, a text, a replacement
 * and a regular-expression flag. Rows become WordFilter objects through
 * PopulateWrodFilterFromIDataReader. Inserts return the new wf_id, read with @@IDENTITY inside the
 * insert's transaction, or 0 when the insert fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using WELLEVAN.Entity;
namespace WELLEVAN.Data
    {
    /// <summary>
    /// Word filter
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {
        /// <summary>
        /// Gets the word filter.
        /// </summary>
        /// <returns></returns>
        public override IList<WordFilter> GetWordFilter()
            {
            // Every entry, with no ORDER BY.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT wf_id, wf_mode, wf_text, wf_replace, wf_regExp FROM blog_WordFilter");
            IList<WordFilter> items=new List<WordFilter>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    WordFilter item = CommonDataProvider.PopulateWrodFilterFromIDataReader(dr);
                    items.Add(item);
                    }
                }
            return items;
            }

        /// <summary>
        /// Gets the word filter by ID.
        /// </summary>
        /// <param name="itemID">The word filter id.</param>
        /// <returns></returns>
        public override WordFilter GetWordFilterByID(int itemID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT   wf_id, wf_mode, wf_text, wf_replace, wf_regExp FROM blog_WordFilter WHERE (wf_id = ?)");
            db.AddInParameter(dbCommand, "itemID", DbType.Int32, itemID);
            // Stays null when no entry has itemID.
            WordFilter item = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                if (dr.Read())
                    {
                    item = CommonDataProvider.PopulateWrodFilterFromIDataReader(dr);
                    }
                }
            return item;
            }

        /// <summary>
        /// Inserts the word filter item.
        /// </summary>
        /// <param name="item">The item.</param>
        public override int InsertWordFilter(WordFilter item)
            {
            using (DbConnection conn = db.CreateConnection())
                {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                    {
                    DbCommand dbCommand = db.GetSqlStringCommand("INSERT INTO blog_WordFilter (wf_mode, wf_text, wf_replace, wf_regExp) VALUES   (?, ?, ?, ?)");
                    // Mode is sent as a Byte. The markers bind in the order mode, text, replace,
                    // regExp.
                    db.AddInParameter(dbCommand, "mode", DbType.Byte, item.Mode);
                    db.AddInParameter(dbCommand, "text", DbType.String, item.Text);
                    db.AddInParameter(dbCommand, "replace", DbType.String, item.Replace);
                    db.AddInParameter(dbCommand, "regExp", DbType.Boolean, item.RegExp);
                    db.ExecuteNonQuery(dbCommand, tran);
                    dbCommand.CommandText = "SELECT @@IDENTITY";
                    // The new wf_id, read on the insert's connection and transaction.
                    int result = (int)db.ExecuteScalar(dbCommand, tran);
                    tran.Commit();
                    return result;
                    }
                catch
                    {
                    // Failures are rolled back and not rethrown; the method then returns 0.
                    tran.Rollback();
                    }
                conn.Close();
                }
            return 0;
            }

        /// <summary>
        /// Updates the word filter item.
        /// </summary>
        /// <param name="item">The item.</param>
        public override void UpdateWordFilter(WordFilter item)
            {
            // wf_id is the last marker, so its parameter is added last.
            DbCommand dbCommand = db.GetSqlStringCommand("UPDATE `blog_WordFilter` SET `wf_mode` = ?, `wf_text` = ?, `wf_replace` = ?, `wf_regExp` = ? WHERE ((`wf_id` = ?))");
            db.AddInParameter(dbCommand, "mode", DbType.Byte, item.Mode);
            db.AddInParameter(dbCommand, "text", DbType.String, item.Text);
            db.AddInParameter(dbCommand, "replace", DbType.String, item.Replace);
            db.AddInParameter(dbCommand, "regExp", DbType.Boolean, item.RegExp);
            db.AddInParameter(dbCommand, "id", DbType.String, item.WordFilterID);
            db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Deletes the word filter item.
        /// </summary>
        /// <param name="itemID">The word filter id.</param>
        public override void DeleteWordFilter(int itemID)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM `blog_WordFilter` WHERE ((`wf_id` = ?))");
            db.AddInParameter(dbCommand, "id", DbType.String, itemID);
            // An unknown id deletes nothing.
            db.ExecuteNonQuery(dbCommand);
            }
        }
    }
