/*
 * Reads, inserts, updates and deletes widget rows in blog_Widget through the shared db object, and
 * turns each row into a Widget with the same CommonDataProvider helper in both read methods.
 * Insert gives back the new id through an output parameter. Update and delete return the number of
 * rows the statement affected. The statements use ? markers, which bind by position, so the order
 * of the AddInParameter calls has to match the order of the markers, not the parameter names.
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
    /// Widget
    /// </summary>
    public partial class AccessDataProvider : DbProvider
        {
        /// <summary>
        /// Gets the widget.
        /// </summary>
        /// <returns></returns>
        public override IList<Widget> GetWidget()
            {
            // Widgets are returned sorted by widget_order.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT * FROM blog_widget order by widget_order");
            IList<Widget> widgets = new List<Widget>();
            // The using block closes the reader before the list is returned, so callers get a
            // filled list and no open reader.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                while (dr.Read())
                    {
                    // GetWidgetDetail uses the same helper, so a widget from the list and one read
                    // by id are built from the same columns.
                    Widget widget = CommonDataProvider.PopulateWidgetFromIDataReader(dr);
                    widgets.Add(widget);
                    }
                }
            return widgets;
            }

        /// <summary>
        /// Inserts the widget.
        /// </summary>
        /// <param name="widget">The widget.</param>
        public override int InsertWidget(Widget widget)
            {
            // The statement gives the new id back through the widgetID output parameter.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [blog_Widget] 
            ([widget_Name], [widget_Title], [widget_Hidden], [widget_Type], [widget_Order], [widget_Rate], 
            [widget_InstallTime], [widget_IsInstall], [widget_Content], [widget_IsSystem]) VALUES 
            (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)
            SELECT @widgetID=@@IDENTITY");
            // The ten input values bind to the ten markers in the order of the column list; the
            // names given here do not choose the columns.
            db.AddInParameter(dbCommand, "widget_name", DbType.String, widget.Name);
            db.AddInParameter(dbCommand, "widget_Title", DbType.String, widget.Title);
            db.AddInParameter(dbCommand, "widget_Hidden", DbType.Boolean, widget.Hidden);
            db.AddInParameter(dbCommand, "widget_Type", DbType.Int32, widget.Type);
            db.AddInParameter(dbCommand, "widget_Order", DbType.Int32, widget.Order);
            db.AddInParameter(dbCommand, "widget_Rate", DbType.Int32, widget.Rate);
            db.AddInParameter(dbCommand, "widget_InstallTime", DbType.DateTime, widget.InstallTime);
            db.AddInParameter(dbCommand, "widget_IsInstall", DbType.Boolean, widget.IsInstall);
            db.AddInParameter(dbCommand, "widget_Content", DbType.String, widget.Content);
            // widget_IsSystem is always stored as false, whatever the widget object holds, so a
            // widget added through this method is never marked as a system one.
            db.AddInParameter(dbCommand, "widget_IsSystem", DbType.Boolean, false);
            // Added after the ten inputs, so the inputs keep their positions against the markers
            // in the VALUES list.
            db.AddOutParameter(dbCommand, "widgetID", DbType.Int32, 10);
            db.ExecuteNonQuery(dbCommand);
            // The output value is read back as "@widgetID", with the prefix, after the command has
            // run.
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@widgetID"));
            }

        /// <summary>
        /// Updates the widget.
        /// </summary>
        /// <param name="widget">The widget.</param>
        public override int UpdateWidget(Widget widget)
            {
            // widget_IsSystem is not updated, so the value set at insert is kept.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [blog_Widget] SET 
            [widget_Name] = ?, [widget_Title] = ?, [widget_Hidden] = ?, 
            [widget_Type] = ?, [widget_Order] = ?, [widget_Rate] = ?, 
            [widget_InstallTime] = ?, [widget_IsInstall] = ?, 
            [widget_Content] = ? 
            WHERE (([widgetID] = ?))");
            // The nine SET values are bound first, in the same order as the SET clause.
            db.AddInParameter(dbCommand, "widget_name", DbType.String, widget.Name);
            db.AddInParameter(dbCommand, "widget_Title", DbType.String, widget.Title);
            db.AddInParameter(dbCommand, "widget_Hidden", DbType.Boolean, widget.Hidden);
            db.AddInParameter(dbCommand, "widget_Type", DbType.Int32, widget.Type);
            db.AddInParameter(dbCommand, "widget_Order", DbType.Int32, widget.Order);
            db.AddInParameter(dbCommand, "widget_Rate", DbType.Int32, widget.Rate);
            db.AddInParameter(dbCommand, "widget_InstallTime", DbType.DateTime, widget.InstallTime);
            db.AddInParameter(dbCommand, "widget_IsInstall", DbType.Boolean, widget.IsInstall);
            db.AddInParameter(dbCommand, "widget_Content", DbType.String, widget.Content);
            // The id is bound last because its marker is the last one in the statement, in the
            // WHERE clause.
            db.AddInParameter(dbCommand, "widgetID", DbType.Int32, widget.WidgetID);
            // Returns the number of rows changed.
            return db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Deletes the widget.
        /// </summary>
        /// <param name="id">The id.</param>
        public override int DeleteWidget(int id)
            {
            DbCommand dbCommand = db.GetSqlStringCommand("Delete From blog_Widget where widgetID=?");
            db.AddInParameter(dbCommand, "widgetID", DbType.Int32, id);
            // Returns the number of rows deleted, which is 0 when no widget has this id.
            return db.ExecuteNonQuery(dbCommand);
            }

        /// <summary>
        /// Returns null when no widget has this id.
        /// </summary>
        public override Widget GetWidgetDetail(int id)
            {
            DbCommand dbCommand = db.GetSqlStringCommand(
                      @"SELECT *
            FROM      blog_Widget
            WHERE   (widgetID = ?)");
            db.AddInParameter(dbCommand, "widgetID", DbType.Int32, id);
            Widget widget = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                // Only the first row is read; the id is matched exactly.
                if (dr.Read())
                    {
                    widget = CommonDataProvider.PopulateWidgetFromIDataReader(dr);
                    }
                }
            return widget;

            }
        }
    }
