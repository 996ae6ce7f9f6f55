using System;
using System.Collections.Generic;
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
            return tbs;
            }

        /// <summary>
        /// Insert the trackback
        /// </summary>
        /// <param name="tb"></param>
        public override void InsertTrackBack(TrackBack tb)
            {
            // Stores one trackback received for the article given by LogID.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_Trackback] ([log_id], [tb_url], [tb_title], [tb_blog], [tb_excerpt], [tb_time], [tb_ip]) VALUES (@log_id, @tb_url, @tb_title, @tb_blog, @tb_excerpt, @tb_time, @tb_ip)");
            db.AddInParameter(dbCommand, "log_id", DbType.Int32, tb.LogID);
            db.AddInParameter(dbCommand, "tb_url", DbType.String, tb.Url);
            db.AddInParameter(dbCommand, "tb_title", DbType.String, tb.Title);
            db.AddInParameter(dbCommand, "tb_blog", DbType.String, tb.BlogName);
            db.AddInParameter(dbCommand, "tb_excerpt", DbType.String, tb.Excerpt);
            db.AddInParameter(dbCommand, "tb_time", DbType.DateTime, tb.Time);
            db.AddInParameter(dbCommand, "tb_ip", DbType.String, tb.IP);
            db.ExecuteNonQuery(dbCommand);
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
            // Removes one trackback by tb_id; the article's trackback counter is not changed here.
            DbCommand dbCommand = db.GetSqlStringCommand("delete from blog_trackback where tb_id=?");
            db.AddInParameter(dbCommand, "trackbackID", DbType.Int32, id);
            db.ExecuteNonQuery(dbCommand);
            }
        }
    }
