/*
 * Implements the blog's SQL Server data access on top of the Enterprise Library Database held in
 * db, which Initialize creates and which the other members use, so Initialize has to run before
 * anything else. Methods build a DbCommand from SQL text or a stored procedure name, bind values
 * through AddInParameter, execute it, and turn rows into entities through the CommonDataProvider
 * Populate helpers. Paged reads send two statements in one batch: a TOP page bounded by the
 * smallest of the first startIndex ids, then a COUNT, and both are read from one reader. Writes to
 * articles, comments, users and categories keep the counters in blog_Category, blog_User and
 * blog_Settings in step by recounting, either in the same batch, through stored procedures such as
 * UpdateArticleCount and UpdateCommentCount, or through the C# counter methods in the cleanup
 * region.
 */
namespace WELLEVAN.Data
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using WELLEVAN.Entity;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Text;


    /// <summary>
    /// SQL Server数据访问提供者
    /// </summary>
    public class SqlDataProvider : DbProvider
    {
        #region IDataProvider 成员
        #region WordFilter

        /// <summary>
        /// Reads every row of blog_WordFilter and maps each one through
        /// PopulateWrodFilterFromIDataReader. The query has no ORDER BY, so the list follows
        /// whatever order the server returns, and an empty table gives an empty list rather than
        /// null.
        /// </summary>
        public override IList<WordFilter> GetWordFilter()
        {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT wf_id, wf_mode, wf_text, wf_replace, wf_regExp FROM dbo.blog_WordFilter");

            IList<WordFilter> GetFilterCollection = new List<WordFilter>();
            // The using block disposes the reader when the loop ends or throws, and disposing the
            // Enterprise Library reader also closes the connection it opened for this command.
            // Rows therefore have to be copied into entities inside the block.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // The populate helper reads the row the reader currently sits on, so it has to
                    // run inside the loop, before the next Read moves on.
                    WordFilter filter = CommonDataProvider.PopulateWrodFilterFromIDataReader(dr);
                    GetFilterCollection.Add(filter);
                }
            }

            return GetFilterCollection;
        }

        /// <summary>
        /// Looks up one filter by wf_id. Only the first row is read, and null comes back when no
        /// row has that id, so callers must check for null before using the result.
        /// </summary>
        public override WordFilter GetWordFilterByID(int itemID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT   wf_id, wf_mode, wf_text, wf_replace, wf_regExp
            FROM      blog_WordFilter
            WHERE   (wf_id = @itemID)");

            // Enterprise Library's SQL Server Database adds the @ prefix to bare parameter names,
            // so "itemID" binds to @itemID in the text above. The other methods in this class rely
            // on the same rule.
            db.AddInParameter(dbCommand, "itemID", DbType.Int32, itemID);

            WordFilter wfModel = null;

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                    wfModel = CommonDataProvider.PopulateWrodFilterFromIDataReader(dr);
                }
            }

            return wfModel;
        }

        public override int InsertWordFilter(WordFilter item)
        {
            // The SELECT after the INSERT copies @@IDENTITY into the output parameter, which is
            // read back once the command has run. @@IDENTITY is the last identity value generated
            // in the session by any table.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_WordFilter] ([wf_mode], [wf_text], [wf_replace], [wf_regExp]) VALUES (@mode, @text, @replace, @regExp)
            SELECT @wfID=@@IDENTITY");

            db.AddInParameter(dbCommand, "mode", DbType.Byte, item.Mode);
            db.AddInParameter(dbCommand, "text", DbType.String, item.Text);
            db.AddInParameter(dbCommand, "replace", DbType.String, item.Replace);
            db.AddInParameter(dbCommand, "regExp", DbType.Boolean, item.RegExp);
            // The output parameter must be declared before execution so that the SELECT in the
            // batch has a variable to assign. The size argument is only a hint that an Int32 value
            // does not need.
            db.AddOutParameter(dbCommand, "wfID", DbType.Int32, 10);

            db.ExecuteNonQuery(dbCommand);
            // The output value exists only after ExecuteNonQuery has run the whole batch, so this
            // read must come after that call and not before it.
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@wfID"));
        }

        /// <summary>
        /// 更新字符替换
        /// </summary>
        public override void UpdateWordFilter(WordFilter item)
        {
            // Overwrites mode, text, replacement and the regex flag of the row that matches
            // WordFilterID. An id with no row changes nothing and raises no error, and nothing is
            // returned that would tell the two cases apart.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [dbo].[blog_WordFilter] SET [wf_mode] = @mode, [wf_text] = @text, 
            [wf_replace] = @replace, [wf_regExp] = @regExp WHERE (([wf_id] = @id))");

            db.AddInParameter(dbCommand, "id", DbType.String, item.WordFilterID);
            db.AddInParameter(dbCommand, "mode", DbType.Byte, item.Mode);
            db.AddInParameter(dbCommand, "text", DbType.String, item.Text);
            db.AddInParameter(dbCommand, "replace", DbType.String, item.Replace);
            db.AddInParameter(dbCommand, "regExp", DbType.Boolean, item.RegExp);

            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// 删除字符替换
        /// </summary>
        public override void DeleteWordFilter(int itemID)
        {
            // Deletes by wf_id. A missing id affects no rows and does not throw.
            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [blog_WordFilter] WHERE (([wf_id] = @id))");
            db.AddInParameter(dbCommand, "id", DbType.String, itemID);

            db.ExecuteNonQuery(dbCommand);
        }
        #endregion
        #endregion
        #region ICategoryDao 成员

        /// <summary>
        /// 将一些分类下的文章全部移到目标分类中去
        /// </summary>
        public override void MoveCategory(string catIDList, int newCatID)
        {
            //更新文章表的catalog字段，把原来所有在类似"1,2,3"字符串中的类别都转到目标类别：n_cat处
            //将文章表中分类是类似"1,2,3"字符串的转到目标分类n_cat中去
            string[] aryCatIDList = catIDList.Split(',');

            // Only entries that parse as integers are kept, and they are re-rendered from the
            // parsed value. For example, "1, 2,x" gives "1,2", because int.TryParse accepts
            // surrounding spaces and "x" is dropped.
            List<string> safeIDs = new List<string>();
            foreach (string id in aryCatIDList)
            {
                int value;
                if (int.TryParse(id, out value))
                    safeIDs.Add(value.ToString());
            }
            string safeCatIDList = String.Join(",", safeIDs.ToArray());

            // The cleaned id list is formatted into the IN clause, and the new category id goes in
            // as a parameter.
            DbCommand dbCommand = db.GetSqlStringCommand(String.Format(@"
            UPDATE blog_article SET log_catid=@newCatID where log_catid in ({0});", safeCatIDList));

            db.AddInParameter(dbCommand, "catIDList", DbType.String, catIDList);
            db.AddInParameter(dbCommand, "newCatID", DbType.Int32, newCatID);

            // This statement moves the articles first. The counter steps below depend on it,
            // because the recount of newCatID reads rows that have just been moved.
            db.ExecuteNonQuery(dbCommand);

            // The source categories are set to zero because every article that was in them now
            // belongs to newCatID.
            dbCommand = db.GetSqlStringCommand(String.Format(@"
            UPDATE blog_category SET cat_articleCount=0 where cat_id in ({0});", safeCatIDList));
            db.ExecuteNonQuery(dbCommand);

            // The target is recounted from the table rather than increased, so articles it already
            // held are included in the new figure.
            dbCommand = db.GetSqlStringCommand(String.Format(@"
            select count(log_id) from blog_article where log_catID={0};", newCatID));
            // The recount has to stay after the zeroing step. If newCatID is itself in the list,
            // for example "2,5" with target 5, category 5 is first set to 0 together with category
            // 2 and then rewritten with its real total, so swapping the two steps would leave it
            // at 0.
            int logNum = Convert.ToInt32(db.ExecuteScalar(dbCommand).ToString());

            dbCommand = db.GetSqlStringCommand(String.Format(@"
            UPDATE blog_category SET cat_articleCount={0} where cat_id={1}", logNum, newCatID));
            // Both logNum and newCatID are integers and are formatted into the statement text
            // rather than bound as parameters.
            db.ExecuteNonQuery(dbCommand);
        }

        #endregion
        #region ICategoryDao 成员

        /// <summary>
        /// Categories come back in cat_order. GetTopArticle and UpdateCategoryCounter both rely on
        /// this list.
        /// </summary>
        public override IList<Category> GetCategory()
        {
            string strsql = @"SELECT * FROM dbo.blog_Category
            ORDER BY cat_order";

            IList<Category> GetCatCollection = new List<Category>();
            // Runs the raw SQL text through the base class ExecuteReader helper rather than
            // building a DbCommand on db as most other methods here do.
            using (IDataReader dr = ExecuteReader(strsql))
            {
                while (dr.Read())
                {
                    Category cat = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    GetCatCollection.Add(cat);
                }
            }

            return GetCatCollection;
        }

        /// <summary>
        /// Returns the category with the given cat_id, or null when there is none. The return sits
        /// inside the using block, and the reader is still disposed on the way out.
        /// </summary>
        public override Category GetCategoryByID(int catID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT cat_id, cat_name, cat_order, cat_articleCount, cat_hidden, cat_locked
            FROM      blog_Category
            WHERE   (cat_id = @catID)");

            db.AddInParameter(dbCommand, "catID", DbType.Int32, catID);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                Category cat = null;
                if (dr.Read())
                {
                    cat = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                }
                return cat;
            }
        }

        public override int InsertCategory(Category cat)
        {
            // The new category id comes back through the @catID output parameter, filled from
            // @@IDENTITY after the insert.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_Category] 
            ([cat_name], [cat_order], [cat_articleCount], [cat_hidden], [cat_locked]) 
            VALUES 
            (@catname, @catorder, @catarticleCount, @cathidden, @catlocked)
            SELECT @catID=@@IDENTITY");

            db.AddInParameter(dbCommand, "catName", DbType.String, cat.Name);
            db.AddInParameter(dbCommand, "catOrder", DbType.Int32, cat.Order);
            // cat_articleCount is stored from cat.ArticleCount as given, not computed from
            // blog_Article. UpdateCategoryCounter or the counter recounts run by article writes
            // replace it with the real figure later.
            db.AddInParameter(dbCommand, "catArticleCount", DbType.Int32, cat.ArticleCount);
            db.AddInParameter(dbCommand, "catHidden", DbType.Boolean, cat.Hidden);
            db.AddInParameter(dbCommand, "catLocked", DbType.Boolean, cat.Locked);
            db.AddOutParameter(dbCommand, "catID", DbType.Int32, 10);

            db.ExecuteNonQuery(dbCommand);

            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@catID"));
        }

        /// <summary>
        /// Overwrites every editable column, cat_articleCount included, from the object. A caller
        /// that loaded the category earlier writes back whatever count it held at that time, so a
        /// recount may be needed afterwards to bring the figure back in line.
        /// </summary>
        public override void UpdateCategory(Category cat)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [blog_Category] SET 
            [cat_name] = @catname, [cat_order] = @catorder, [cat_articleCount] = @catarticleCount,
            [cat_hidden] = @cathidden, [cat_locked] = @catlocked WHERE (([cat_id] = @catid))");

            db.AddInParameter(dbCommand, "catID", DbType.String, cat.CategoryID);
            db.AddInParameter(dbCommand, "catName", DbType.String, cat.Name);
            db.AddInParameter(dbCommand, "catOrder", DbType.Int32, cat.Order);
            db.AddInParameter(dbCommand, "catArticleCount", DbType.Int32, cat.ArticleCount);
            db.AddInParameter(dbCommand, "catHidden", DbType.Boolean, cat.Hidden);
            db.AddInParameter(dbCommand, "catLocked", DbType.Boolean, cat.Locked);

            db.ExecuteNonQuery(dbCommand);
        }

        public override void DeleteCategory(int catID)
        {
            //由于日志表中存储的catID将全部作废,所以应与程序配合删除分类下的日志
            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [blog_Category] 
            WHERE (([cat_id] = @catID))
            EXEC UpdateCategoryCount
            @catID=@catID");

            // The batch deletes the category row and then executes the UpdateCategoryCount stored
            // procedure with the same id. Rows in blog_Article that carry this id are not changed
            // by this SQL.
            db.AddInParameter(dbCommand, "catID", DbType.Int32, catID);

            db.ExecuteNonQuery(dbCommand);
        }
        #endregion
        #region ISystemConfigDao 成员

        /// <summary>
        /// 载入系统配置信息
        /// </summary>
        public override Dictionary<string, Setting> GetSettings()
        {
            // Loads every setting in one pass and keys them by set_name, so callers look settings
            // up by name instead of querying each one.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT set_name, set_type, set_value0, set_value1 FROM dbo.blog_Settings");

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                Setting setting = null;
                // The dictionary uses the default ordinal, case-sensitive string comparer, so
                // later lookups must use the exact spelling stored in set_name.
                Dictionary<string, Setting> settingDicionary = new Dictionary<string, Setting>();

                while (dr.Read())
                {
                    setting = CommonDataProvider.PopulateSettingFromIDataReader(dr);
                    // Dictionary.Add throws if two rows share a set_name, so set_name must be unique
                    // in blog_Settings.
                    settingDicionary.Add(setting.Name, setting);
                }

                return settingDicionary;
            }
        }

        /// <summary>
        /// 更新配置信息
        /// </summary>
        public override void UpdateSettings(Setting set)
        {
            // Finds the row by set_name and overwrites set_type, set_value0 and set_value1
            // together. A name with no row changes nothing, and a missing setting is not inserted.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [dbo].[blog_Settings] SET [set_type] = @type, [set_value0] = @value0, [set_value1] = @value1 WHERE (([set_name] = @name))");

            db.AddInParameter(dbCommand, "name", DbType.String, set.Name);
            db.AddInParameter(dbCommand, "type", DbType.Int16, set.Type);
            // set_value0 is the numeric slot, and the counter rows such as counterArticle,
            // counterComment and counterUser keep their totals there. Writing back a Setting that
            // was loaded before a counter moved puts the older number back.
            db.AddInParameter(dbCommand, "value0", DbType.Int32, set.Value0);
            db.AddInParameter(dbCommand, "value1", DbType.String, set.Value1);

            db.ExecuteNonQuery(dbCommand);
        }
        #endregion
        #region IWidgetDao 成员

        /// <summary>
        /// Returns all widgets sorted ascending by widget_order. Widgets with equal widget_order
        /// come back in server order.
        /// </summary>
        public override IList<Widget> GetWidget()
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT * FROM blog_widget order by widget_order");
            IList<Widget> GetWidgetCollection = new List<Widget>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    Widget widget = CommonDataProvider.PopulateWidgetFromIDataReader(dr);
                    GetWidgetCollection.Add(widget);
                }
            }
            return GetWidgetCollection;
        }

        public override int InsertWidget(Widget widget)
        {
            // Widgets added here are always stored with widget_IsSystem false.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_Widget] 
            ([widget_Name], [widget_Title], [widget_Hidden], [widget_Type], [widget_Order], [widget_Rate], 
            [widget_InstallTime], [widget_IsInstall], [widget_Content], [widget_IsSystem]) VALUES 
            (@widget_Name, @widget_Title, @widget_Hidden, @widget_Type, @widget_Order, @widget_Rate, 
            @widget_InstallTime, @widget_IsInstall, @widget_Content, @widget_IsSystem)
            SELECT @widgetID=@@IDENTITY");

            db.AddInParameter(dbCommand, "widget_name", DbType.String, widget.Name);
            db.AddInParameter(dbCommand, "widget_Title", DbType.String, widget.Title);
            db.AddInParameter(dbCommand, "widget_Hidden", DbType.Boolean, widget.Hidden);
            db.AddInParameter(dbCommand, "widget_Type", DbType.Int32, widget.Type);
            db.AddInParameter(dbCommand, "widget_Order", DbType.Int32, widget.Order);
            db.AddInParameter(dbCommand, "widget_Rate", DbType.Int32, widget.Rate);
            // InstallTime is stored as the caller set it, and no server time is taken here.
            db.AddInParameter(dbCommand, "widget_InstallTime", DbType.DateTime, widget.InstallTime);
            db.AddInParameter(dbCommand, "widget_IsInstall", DbType.Boolean, widget.IsInstall);
            db.AddInParameter(dbCommand, "widget_Content", DbType.String, widget.Content);
            // Widgets inserted through this method are never marked as system widgets.
            db.AddInParameter(dbCommand, "widget_IsSystem", DbType.Boolean, false);
            db.AddOutParameter(dbCommand, "widgetID", DbType.Int32, 10);

            db.ExecuteNonQuery(dbCommand);

            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@widgetID"));
        }

        /// <summary>
        /// Rewrites every column except widget_IsSystem, so an update never changes whether a
        /// widget is marked as a system widget. The return value is the affected-row count: 1 when
        /// widgetID matched, 0 when it did not.
        /// </summary>
        public override int UpdateWidget(Widget widget)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [dbo].[blog_Widget] SET 
            [widget_Name] = @widget_Name, [widget_Title] = @widget_Title, [widget_Hidden] = @widget_Hidden, 
            [widget_Type] = @widget_Type, [widget_Order] = @widget_Order, [widget_Rate] = @widget_Rate, 
            [widget_InstallTime] = @widget_InstallTime, [widget_IsInstall] = @widget_IsInstall, 
            [widget_Content] = @widget_Content 
            WHERE (([widgetID] = @widgetID))");

            db.AddInParameter(dbCommand, "widget_name", DbType.String, widget.Name);
            db.AddInParameter(dbCommand, "widget_Title", DbType.String, widget.Title);
            db.AddInParameter(dbCommand, "widget_Hidden", DbType.Boolean, widget.Hidden);
            db.AddInParameter(dbCommand, "widget_Type", DbType.Int32, widget.Type);
            db.AddInParameter(dbCommand, "widget_Order", DbType.Int32, widget.Order);
            db.AddInParameter(dbCommand, "widget_Rate", DbType.Int32, widget.Rate);
            db.AddInParameter(dbCommand, "widget_InstallTime", DbType.DateTime, widget.InstallTime);
            db.AddInParameter(dbCommand, "widget_IsInstall", DbType.Boolean, widget.IsInstall);
            db.AddInParameter(dbCommand, "widget_Content", DbType.String, widget.Content);
            db.AddInParameter(dbCommand, "widgetID", DbType.Int32, widget.WidgetID);
            return db.ExecuteNonQuery(dbCommand);

        }

        /// <summary>
        /// Deletes by widgetID without looking at widget_IsSystem and returns the number of rows
        /// removed, which is 0 for an unknown id.
        /// </summary>
        public override int DeleteWidget(int id)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"Delete blog_Widget where widgetID=@widgetID");
            db.AddInParameter(dbCommand, "widgetID", DbType.Int32, id);
            return db.ExecuteNonQuery(dbCommand);

        }

        /// <summary>
        /// Returns the widget with this widgetID, or null when none exists.
        /// </summary>
        public override Widget GetWidgetDetail(int id)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT *
            FROM      blog_Widget
            WHERE   (widgetID = @widgetID)");

            db.AddInParameter(dbCommand, "widgetID", DbType.Int32, id);

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                Widget widget = null;
                if (dr.Read())
                {
                    widget = CommonDataProvider.PopulateWidgetFromIDataReader(dr);
                }
                return widget;
            }
        }

        #endregion

        #region IDataProvider 成员

        // 初始化参数:
        //      连接字符串从指定位置读取
        public override void Initialize(string name, NameValueCollection configValue)
        {
            // 设置连接字符串来使用企业库
            db = DatabaseFactory.CreateDatabase("WELLEVANConnectionString");
            // db is assigned before base.Initialize runs. The connection string name is fixed
            // here, so neither name nor configValue chooses the database.
            base.Initialize(name, configValue);
        }

        #endregion

        #region IDataProvider 成员

        public override string BackUpDatabase(string backuppath, string ServerName, string UserName, string Password, string strDbName, string strFileName)
        {
            return string.Empty;
        }

        public override string RestoreDatabase(string backuppath, string ServerName, string UserName, string Password, string strDbName, string strFileName)
        {
            return string.Empty;
        }

        #endregion

        #region IDataProvider 成员


        #region ISmileDao 成员

        /// <summary>
        /// Returns every row of blog_Smilies in server order, with no filter.
        /// </summary>
        public override IList<Smile> GetSmile()
        {
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_Smilies");
            IList<Smile> smilies = new List<Smile>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    Smile sm = CommonDataProvider.PopulateSmileFromIDataReader(dr);
                    smilies.Add(sm);
                }
            }

            return smilies;
        }

        /// <summary>
        /// Returns the smile with the given sm_id, or null when no row matches.
        /// </summary>
        public override Smile GetSmileByID(int smID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_Smilies where sm_id=@smID");
            db.AddInParameter(dbCommand, "smID", DbType.Int32, smID);
            Smile item = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                    item = CommonDataProvider.PopulateSmileFromIDataReader(dr);
                }
            }
            return item;
        }

        /// <summary>
        /// Unlike the other inserts, this returns the affected-row count, 1 on success, not the new
        /// sm_id. A caller that needs the id has to read it back separately.
        /// </summary>
        public override int InsertSmile(Smile sm)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("INSERT INTO blog_Smilies (sm_image,sm_code) values (@image,@code)");
            db.AddInParameter(dbCommand, "image", DbType.String, sm.Image);
            db.AddInParameter(dbCommand, "code", DbType.String, sm.Code);

            return db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Replaces image and code of the smile with SmID. An id with no row changes nothing.
        /// </summary>
        public override void UpdateSmile(Smile sm)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("update blog_Smilies set sm_image=@image,sm_code=@code where sm_id=@smID");
            db.AddInParameter(dbCommand, "smID", DbType.String, sm.SmID);
            db.AddInParameter(dbCommand, "image", DbType.String, sm.Image);
            db.AddInParameter(dbCommand, "code", DbType.String, sm.Code);

            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Deletes by sm_id, and an unknown id removes nothing.
        /// </summary>
        public override void DeleteSmile(int smID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("delete blog_Smilies where sm_id=@smID");
            db.AddInParameter(dbCommand, "smID", DbType.Int32, smID);

            db.ExecuteNonQuery(dbCommand);
        }

        #endregion
        #region IFriendLinkDao 成员

        /// <summary>
        /// Returns the rows of blog_Link mapped through PopulateFriendLinkFromIDataReader. The
        /// query has no ORDER BY, so the order is whatever the server returns.
        /// </summary>
        public override IList<FriendLink> GetLinks(LinkItemType linkType)
        {
            string strsql = @"SELECT link_ID, link_Name, link_Url, link_Image, link_IsMain, link_Order, link_IsArrow FROM dbo.blog_Link";
            DbCommand dbCommand = db.GetSqlStringCommand(strsql);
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
        /// Returns one link by link_ID, or null when there is no such row.
        /// </summary>
        public override FriendLink GetLinkByID(int linkID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT link_ID, link_Name, link_Url, link_Image, link_IsMain, link_Order, link_IsArrow
            FROM            blog_Link
            WHERE        (link_ID = @linkid)");

            db.AddInParameter(dbCommand, "linkID", DbType.Int32, linkID);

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
        /// Inserts a link and returns nothing, so the new link_ID is not reported to the caller.
        /// </summary>
        public override void InsertLink(FriendLink link)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_Link] ([link_Name], [link_Url], [link_Image], [link_IsMain], [link_Order], [link_IsArrow]) VALUES (@link_Name, @link_Url, @link_Image, @link_IsMain, @link_Order, @link_IsArrow)");

            db.AddInParameter(dbCommand, "link_Name", DbType.String, link.LinkName);
            db.AddInParameter(dbCommand, "link_Url", DbType.String, link.LinkURL);
            db.AddInParameter(dbCommand, "link_Image", DbType.String, link.LinkLogo);
            db.AddInParameter(dbCommand, "link_IsMain", DbType.Boolean, link.IsMain);
            db.AddInParameter(dbCommand, "link_IsArrow", DbType.String, link.IsArrow);
            db.AddInParameter(dbCommand, "link_Order", DbType.String, link.LinkOrder);

            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Overwrites every column of the link with LinkID and returns the affected-row count, 0
        /// when the id is unknown.
        /// </summary>
        public override int UpdateLink(FriendLink link)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [dbo].[blog_Link] SET [link_Name] = @link_Name, [link_Url] = @link_Url, [link_Image] = @link_Image, [link_IsMain] = @link_IsMain, [link_Order] = @link_Order, [link_IsArrow] = @link_IsArrow WHERE (([link_ID] = @link_ID))");

            db.AddInParameter(dbCommand, "link_ID", DbType.Int32, link.LinkID);
            db.AddInParameter(dbCommand, "link_Name", DbType.String, link.LinkName);
            db.AddInParameter(dbCommand, "link_Url", DbType.String, link.LinkURL);
            db.AddInParameter(dbCommand, "link_Image", DbType.String, link.LinkLogo);
            db.AddInParameter(dbCommand, "link_IsMain", DbType.Boolean, link.IsMain);
            db.AddInParameter(dbCommand, "link_IsArrow", DbType.Boolean, link.IsArrow);
            db.AddInParameter(dbCommand, "link_Order", DbType.Int32, link.LinkOrder);

            return db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Returns the number of rows removed, so 0 means no link had that id.
        /// </summary>
        public override int DeleteLink(int linkID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [dbo].[blog_Link] WHERE (([link_ID] = @link_ID))");

            db.AddInParameter(dbCommand, "link_ID", DbType.String, linkID);

            return db.ExecuteNonQuery(dbCommand);
        }

        #endregion
        #region ICommentDao 成员

        /// <summary>
        /// Pages comments joined with their article. The bound uses comm_id order: with startIndex
        /// 21 and pageSize 10, the inner query takes the 21 newest comm_ids, their minimum is the
        /// 21st, and the outer TOP 10 takes comments at or below it, sorted by post time.
        /// </summary>
        public override IPagedCollection<Comment> GetAllCommentByPage(int startIndex, int pageSize)
        {
            string strSql = string.Format(@"select top {0} tComm.*, 
            tLog.log_id,tLog.log_catID,tLog.log_title,tLog.log_authorID,tLog.log_mode  
            FROM  [blog_Article] tLog, [blog_Comment] tComm 
            WHERE tLog.log_id=tComm.log_id AND tComm.comm_id<=(select min(comm_id) 
            from (select top {1} comm_id from blog_Comment order by comm_id desc) as T)
              order by tComm.comm_postTime desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_Comment", pageSize, startIndex);

            // The inner join leaves out comments whose article row is missing, while the COUNT
            // statement reads blog_Comment alone, so such comments are counted in the total but
            // never appear on a page.
            DbCommand dbCommand = db.GetSqlStringCommand(strSql);

            IPagedCollection<Comment> GetCommentCollection = new PagedCollection<Comment>();

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    Comment c = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    GetCommentCollection.Add(c);
                }
                // The reader has already passed every page row. This call reads the TotalRecords
                // value that the batch's second statement returned, so the page loop must finish
                // first.
                GetCommentCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
            }
            return GetCommentCollection;
        }

        /// <summary>
        /// 全部评论数
        /// </summary>
        public override int GetAllCommentCount()
        {
            // Counts comment rows directly, independent of the counterComment setting that
            // UpdateCommentCount maintains.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT COUNT(comm_id) FROM blog_Comment");
            return Convert.ToInt32(db.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// 重新统计文章、作者和全站的评论数
        /// </summary>
        public override void UpdateCommentCount(int logID, int authorID)
        {
            // An author id of 0 (no registered author) matches no user row.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE blog_Article SET log_commentCount=(SELECT COUNT(comm_id) FROM blog_Comment WHERE log_id=@logID) WHERE log_id=@logID;
            UPDATE blog_User SET user_commentCount=(SELECT COUNT(comm_id) FROM blog_Comment WHERE comm_authorID=@authorID) WHERE user_id=@authorID;
            UPDATE blog_Settings SET set_value0=(SELECT COUNT(comm_id) FROM blog_Comment) WHERE set_name='counterComment'");
            // Each UPDATE replaces its figure with a fresh COUNT instead of adding or subtracting
            // one, so calling this again gives the same result. logID picks the article and also
            // filters its subquery, and authorID does the same for the user.
            db.AddInParameter(dbCommand, "logID", DbType.Int32, logID);
            db.AddInParameter(dbCommand, "authorID", DbType.Int32, authorID);
            db.ExecuteNonQuery(dbCommand);
        }

        #endregion

        #region ICommentDao 成员

        /// <summary>
        /// Returns every comment together with the basic fields of its article, newest first by
        /// comm_postTime. The inner join leaves out comments whose log_id has no article row.
        /// </summary>
        public override IList<Comment> GetCommentList()
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT tComm.*, 
            tLog.log_id,tLog.log_catID,tLog.log_title,tLog.log_authorID,tLog.log_mode 
            FROM [blog_Article] tLog, [blog_Comment] tComm WHERE tLog.log_id=tComm.log_id ORDER BY tComm.comm_postTime DESC");

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                IList<Comment> commList = new List<Comment>();
                Comment comm = null;
                while (dr.Read())
                {
                    comm = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    // The Article is built from the log_* columns of the join, not by a separate
                    // query.
                    comm.Article = this.PopulateCommentArticleFromIDataReader(dr);
                    commList.Add(comm);
                }

                return commList;
            }
        }

        /// <summary>
        /// This expects log_id, log_catID, log_title, log_authorID and log_mode in the current row.
        /// Convert throws if any of the numeric ones is DBNull.
        /// </summary>
        private Article PopulateCommentArticleFromIDataReader(IDataReader dr)
        {
            Article article = new Article();
            article.ArticleID = Convert.ToInt32(dr["log_id"]);
            article.CategoryID = Convert.ToInt32(dr["log_catID"]);
            article.Title = Convert.ToString(dr["log_title"]);
            article.AuthorID = Convert.ToInt32(dr["log_authorID"]);
            article.Mode = Convert.ToInt16(dr["log_mode"]);
            return article;
        }

        /// <summary>
        /// Returns the comments of one article, newest first. No article columns are selected, so
        /// unlike GetCommentList no Article is assembled from the row here.
        /// </summary>
        public override IList<Comment> GetCommentListByArticleID(int articleID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT   comm_id, log_id, comm_content, comm_authorID, comm_author, comm_editMark, comm_hidden, comm_ubbFlags, 
                            comm_postTime, comm_ip
            FROM      blog_Comment
            WHERE   (log_id = @articleID) ORDER BY comm_postTime DESC");
            db.AddInParameter(dbCommand, "articleID", DbType.Int32, articleID);

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                IList<Comment> commList = new List<Comment>();
                Comment comm = null;
                while (dr.Read())
                {
                    comm = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    commList.Add(comm);
                }
                return commList;
            }
        }

        /// <summary>
        /// Returns the comments whose comm_authorID equals userID, newest first.
        /// </summary>
        public override IList<Comment> GetCommentListByUserID(int userID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT  * FROM blog_Comment
            WHERE   (comm_authorID = @userID) ORDER BY comm_postTime DESC");
            db.AddInParameter(dbCommand, "userID", DbType.Int32, userID);

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                IList<Comment> commList = new List<Comment>();
                Comment comm = null;
                while (dr.Read())
                {
                    comm = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    commList.Add(comm);
                }
                return commList;
            }
        }

        /// <summary>
        /// Returns one comment by comm_id, or null when no row has that id.
        /// </summary>
        public override Comment GetCommentByID(int commID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT  * FROM blog_Comment
            WHERE   (comm_id = @commID)");
            db.AddInParameter(dbCommand, "commID", DbType.Int32, commID);

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                Comment comm = null;
                if (dr.Read())
                {
                    comm = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                }
                return comm;
            }
        }

        public override int InsertComment(Comment comm)
        {
            // UpdateCommentCount runs in the same batch after the INSERT, so the new comment is
            // included in the article and author counts.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_Comment] 
            ([log_id], [comm_content], [comm_authorID], [comm_author], 
            [comm_editMark], [comm_hidden], [comm_ubbFlags], [comm_postTime], [comm_ip]) 
            VALUES (@logID, @content, @authorID, @author, @editMark, @hidden, @ubbFlags, @postTime, @ip);
            EXEC UpdateCommentCount
            @logID=@logID,
            @authorID=@authorID");
            db.AddInParameter(dbCommand, "logID", DbType.Int32, comm.LogID);
            db.AddInParameter(dbCommand, "content", DbType.String, comm.Content);
            db.AddInParameter(dbCommand, "authorID", DbType.Int32, comm.AuthorID);
            db.AddInParameter(dbCommand, "author", DbType.String, comm.Author);
            db.AddInParameter(dbCommand, "editMark", DbType.String, comm.EditMark);
            db.AddInParameter(dbCommand, "hidden", DbType.Boolean, comm.Hidden);
            db.AddInParameter(dbCommand, "ubbFlags", DbType.Int32, comm.UbbFlags);
            db.AddInParameter(dbCommand, "postTime", DbType.DateTime, comm.PostTime);
            db.AddInParameter(dbCommand, "ip", DbType.String, comm.IP);

            // ExecuteNonQuery returns the total rows the batch reports as affected, which can
            // include rows touched by the procedure; it is not the new comment id.
            return db.ExecuteNonQuery(dbCommand);

        }

        public override void UpdateComment(Comment comm)
        {
            // UpdateComment is a stored procedure, so each name bound below must match one of its
            // declared parameters, and the SQL that decides which columns change lives in that
            // procedure.
            DbCommand dbCommand = db.GetStoredProcCommand("UpdateComment");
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
        /// The article id and author id are captured before the DELETE, because the comment row no
        /// longer exists when UpdateCommentCount recounts.
        /// </summary>
        public override void DeleteComment(int commID)
        {
            //在删除评论时,先得到要删除的评论属于那个日志下,再得到删除后日志下的评论数.
            DbCommand dbCommand = db.GetSqlStringCommand(@"DECLARE @logID int,@authorID int
            SET @logID=(SELECT log_ID FROM blog_comment WHERE (([comm_id] = @commID)))
            SET @authorID=(SELECT comm_authorID FROM blog_comment WHERE (([comm_id] = @commID)))
            DELETE FROM [dbo].[blog_Comment] WHERE (([comm_id] = @commID))

            EXEC UpdateCommentCount
            @logID=@logID,
            @authorID=@authorID");

            // If no comment has this id, both variables stay NULL, nothing is deleted, and
            // UpdateCommentCount still executes with NULL arguments.
            db.AddInParameter(dbCommand, "commID", DbType.Int32, commID);

            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// 按内容搜索评论列表(搜索日志)
        /// </summary>
        /// <param name="startIndex">起始索引</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="prefix">搜索内容(以空格将内容分隔开)</param>
        public override IPagedCollection<Comment> GetCommentBySearch(int startIndex, int pageSize, string prefix)
        {
            StringBuilder searchText = new StringBuilder();
            // The prefix is split on single spaces. Each part becomes its own parameter @key0,
            // @key1 and so on, and every part must match because the terms are joined with AND.
            // Two spaces in a row yield an empty part, and its pattern "%%" matches any non-null
            // content.
            string[] keys = prefix.Split(' ');

            // Builds the shared WHERE text. For example, prefix "net core" gives "comm_content
            // LIKE @key0 AND comm_content LIKE @key1 ", which is used both inside the paging
            // subquery and in the outer filter.
            for (int i = 0; i < keys.Length; i++)
            {
                if (i > 0)
                {
                    searchText.Append("AND ");
                }

                searchText.AppendFormat("comm_content LIKE @key{0} ", i);
            }

            // The search text sits inside the paging subquery too, so startIndex counts only
            // matching comments. For example, startIndex 11 takes the 11 newest matching comm_ids,
            // and the page starts at the smallest of them.
            DbCommand dbCommand = db.GetSqlStringCommand(String.Format(@"SELECT top {0} tComm.*, 
            tLog.log_id,tLog.log_catID,tLog.log_title,tLog.log_authorID,tLog.log_mode 
            FROM [blog_Article] tLog, [blog_Comment] tComm 
            WHERE comm_id<=(select min(comm_id) 
            from (select top {1} comm_id from blog_Comment where {2} order by comm_id desc) as T) AND {2} 
            and tLog.log_id=tComm.log_id ORDER BY tComm.comm_postTime DESC;
            ", pageSize, startIndex, searchText.ToString()));
            // Characters such as % and _ inside a key keep their LIKE meaning, because the key is
            // wrapped in % without any escaping.
            for (int i = 0; i < keys.Length; i++)
            {
                // The wildcards are added to the value, not to the SQL. For example, the key "net"
                // is bound as "%net%".
                db.AddInParameter(dbCommand, "key" + i, DbType.String, "%" + keys[i] + "%");
            }

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {

                IPagedCollection<Comment> commList = new PagedCollection<Comment>();

                // The total is taken by a separate command with the same LIKE terms, before the rows
                // are read from dr.
                DbCommand countCommand = db.GetSqlStringCommand(String.Format(@"SELECT COUNT(comm_id) AS TotalRecords from blog_Comment where {0}", searchText.ToString()));
                for (int i = 0; i < keys.Length; i++)
                {
                    db.AddInParameter(countCommand, "key" + i, DbType.String, "%" + keys[i] + "%");
                }
                // countCommand needs its own @key parameters, since parameters belong to one
                // command. They carry the same "%key%" values bound to the page query.
                commList.MaxItems = Convert.ToInt32(db.ExecuteScalar(countCommand));

                Comment comm = null;
                // Each row carries the comment columns and the joined log_* columns, so the
                // comment and its article come from the same row.
                while (dr.Read())
                {
                    comm = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    comm.Article = this.PopulateCommentArticleFromIDataReader(dr);
                    commList.Add(comm);
                }

                return commList;
            }


        }

        #endregion

        /// <summary>
        /// 取得前几条评论
        /// </summary>
        /// <param name="intCount">取得前n条</param>
        public override IList<Comment> GetTopComment(int intCount)
        {
            #region 两个临时表,取得前n条评论
            string strSQL = string.Empty;

            // Requests for fewer than 10 are raised to 10, so at least ten comments are asked for.
            if (intCount < 10) //指定条数过少则显示最小值
                intCount = 10;

            // Ids are kept as strings because they are joined straight into the final IN list
            // without further conversion.
            List<string> commID_Collection = new List<string>();
            // The first list holds the newest comments on published articles (log_mode=1) in
            // categories that are not hidden.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT TOP " + intCount + @" tComm.comm_id FROM [blog_Article] tLog, [blog_Comment] tComm, [blog_Category] tCat WHERE tLog.log_id=tComm.log_id AND tLog.log_catid=tCat.cat_id AND tLog.log_mode=1 AND tCat.cat_hidden=0 ORDER BY tComm.comm_postTime DESC");
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    commID_Collection.Add(Convert.ToString(dr["comm_id"]));
                }
            }

            // The second list holds the newest comments of any kind, so it can repeat ids from the
            // first list.
            dbCommand = db.GetSqlStringCommand(@"SELECT TOP " + intCount + @" comm_id FROM [blog_Comment] ORDER BY comm_postTime DESC");
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    commID_Collection.Add(Convert.ToString(dr["comm_id"]));//由ID集合取得需要的数据
                }
            }

            //首先从日志评论表中取得评论ID
            //然后从评论表取评论ID
            //最后将返回记录集
            #endregion
            #region 返回记录集
            IList<Comment> commCollection = new List<Comment>();
            // If both lists are empty, this returns early so the final query never gets an empty
            // IN list.
            if (commID_Collection.Count == 0)
            {
                return commCollection;
            }

            //由于从两个临时表中取得的评论有可能是重复的,所以先 排序=>过滤=>再轮询
            commID_Collection.Sort();
            string preID = commID_Collection[0];

            // Worked example: ["5","12","5"] sorts by string to ["12","5","5"]. preID starts at
            // "12", index 1 differs so preID becomes "5", and index 2 matches, is removed, and
            // leaves ["12","5"].
            for (int i = 1; i < commID_Collection.Count; i++)
            {
                //被二次循环了,如果发现有id重复则移去
                if (preID == commID_Collection[i])
                {
                    // After a removal the next element moves into slot i, so i is stepped back to
                    // compare it against preID as well.
                    commID_Collection.RemoveAt(i);
                    i--;
                }
                else
                {
                    preID = commID_Collection[i];
                }
            }

            // The IN list contains only ids read from the integer comm_id column. The result is
            // re-sorted by post time because the string sort above lost that order.
            dbCommand = db.GetSqlStringCommand(String.Format(@"SELECT tComm.*,tLog.*, tCat.*
FROM [blog_Article] tLog, [blog_Comment] tComm, [blog_Category] tCat 
WHERE tLog.log_id=tComm.log_id AND tLog.log_catid=tCat.cat_id AND tComm.comm_id IN ({0}) ORDER BY tComm.comm_postTime DESC", String.Join(",", commID_Collection.ToArray())));

            // The final query has no log_mode or cat_hidden filter, so comments taken from the
            // second list can belong to unpublished articles or hidden categories. After
            // duplicates are removed, the result holds at most twice intCount comments.
            Comment comm = null;

            // The inner joins also drop any comment whose article row or whose article's category
            // row is missing, so the result can be shorter than the id list.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    comm = CommonDataProvider.PopulateCommentFromIDataReader(dr);
                    // The article title, mode and category visibility come from the joined tables.
                    // They are filled onto the Article and Category objects that the populate
                    // helper returned.
                    comm.Article.Title = Convert.ToString(dr["log_title"]);
                    comm.Article.Mode = Convert.ToInt32(dr["log_mode"]);
                    comm.Article.Category.Hidden = Convert.ToBoolean(dr["cat_hidden"]);
                    commCollection.Add(comm);
                }
            }

            return commCollection;
            #endregion
        }

        #endregion
        #region IUserDao 成员

        public override bool ValidateUser(string username, string password)
        {
            // Login requires an exact match on both the name and the stored password value.
            // user_lastvisit is updated only when a row matched.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT user_name, user_password FROM dbo.blog_User where user_name=@username and user_password=@password");

            // The password is compared exactly as passed, with nothing applied to it here, so the
            // caller must supply it in the form stored in user_password.
            db.AddInParameter(dbCommand, "username", DbType.String, username);
            db.AddInParameter(dbCommand, "password", DbType.String, password);

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                    // The update matches on user_name only, which the SELECT above has just
                    // confirmed exists with this password.
                    DbCommand dbCommandUpdate = db.GetSqlStringCommand(@"update blog_user set user_lastvisit=@lastvisit where user_name=@username");
                    // The last visit is stamped with the application server's local time.
                    db.AddInParameter(dbCommandUpdate, "lastvisit", DbType.DateTime, DateTime.Now);
                    db.AddInParameter(dbCommandUpdate, "username", DbType.String, username);
                    db.ExecuteNonQuery(dbCommandUpdate);
                    return true;
                }
            }

            // false covers both an unknown name and a wrong password, and the two cases are not
            // told apart.
            return false;
        }

        /// <summary>
        /// 按ID取得用户(包含编辑信息)
        /// </summary>
        /// <param name="userID">用户ID</param>
        public override User GetUserByID(int userID)
        {
            // Loads the user and its group in one joined row. A user whose user_groupID has no
            // group row is not found, and null comes back.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT  blog_User.*,blog_UserGroup.*,blog_UserGroup.group_Name AS groupName
            FROM      blog_User,blog_UserGroup
            WHERE   (user_id = @userID and blog_User.user_groupID=blog_UserGroup.group_id)");

            db.AddInParameter(dbCommand, "userID", DbType.Int32, userID);

            User user = null;

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                    // This method uses PopulateUserViewAndEditFromIDataReader, while GetUser uses
                    // PopulateUserFromIDataReader. In both, the group is filled from the same
                    // joined row.
                    user = CommonDataProvider.PopulateUserViewAndEditFromIDataReader(dr);
                    user.Group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                }
            }

            return user;
        }

        /// <summary>
        /// 按登录名取得用户(包含编辑信息)
        /// </summary>
        /// <param name="userName">登录名</param>
        /// <returns>用户</returns>
        public override User GetUserByName(string userName)
        {
            // Works like GetUserByID but matches user_name through a bound parameter. An unknown
            // name, or a user whose group row is missing, gives null.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT blog_User.*,blog_UserGroup.*,blog_UserGroup.group_Name AS groupName
            FROM      blog_User,blog_UserGroup
            WHERE   (user_name = @userName and blog_User.user_groupID=blog_UserGroup.group_id)");

            db.AddInParameter(dbCommand, "userName", DbType.String, userName);

            User user = null;

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                    user = CommonDataProvider.PopulateUserViewAndEditFromIDataReader(dr);
                    user.Group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                }
            }


            return user;
        }

        /// <summary>
        /// 更新用户
        /// </summary>
        /// <param name="user">用户</param>
        public override void UpdateUser(User user)
        {
            // Only password, salt, group, gender, email, hide-email flag and homepage are written.
            // user_name, the article and comment counters, last visit and IP stay as they are.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE  blog_User
            SET         user_password = @user_password, user_salt = @user_salt, 
                            user_groupID = @user_groupID, user_gender = @user_gender, user_email = @user_email, 
                            user_hideEmail = @user_hideEmail, user_homepage = @user_homepage
            WHERE   (user_id = @user_id)");

            db.AddInParameter(dbCommand, "user_ID", DbType.Int32, user.UserID);
            db.AddInParameter(dbCommand, "user_password", DbType.String, user.Password);
            db.AddInParameter(dbCommand, "user_salt", DbType.String, user.Salt);
            db.AddInParameter(dbCommand, "user_groupID", DbType.Int32, user.GroupID);
            db.AddInParameter(dbCommand, "user_gender", DbType.Int32, user.Gender);
            db.AddInParameter(dbCommand, "user_email", DbType.String, user.Email);
            db.AddInParameter(dbCommand, "user_hideEmail", DbType.Boolean, user.HideEmail);
            db.AddInParameter(dbCommand, "user_homepage", DbType.String, user.Homepage);

            db.ExecuteNonQuery(dbCommand);
        }

        public override IList<User> GetUser()
        {
            // The inner join on group lists only users whose group exists.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT  blog_User.*,blog_UserGroup.*,blog_UserGroup.group_Name AS groupName
            FROM  blog_User,blog_UserGroup WHERE   (blog_User.user_groupID=blog_UserGroup.group_id)");

            IList<User> userCollection = new List<User>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // Each list entry is mapped with PopulateUserFromIDataReader, plus the group
                    // read from the same row.
                    User user = CommonDataProvider.PopulateUserFromIDataReader(dr);
                    user.Group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                    userCollection.Add(user);
                }
            }
            return userCollection;
        }

        public override void InsertUser(User user)
        {
            // counterUser in blog_Settings is raised in the same batch as the insert. Article and
            // comment counts always start at 0.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_User] ([user_name], [user_password], 
            [user_salt], [user_groupID], [user_gender], [user_email], 
            [user_hideEmail], [user_homepage], [user_articleCount], 
            [user_commentCount], [user_lastVisit], [user_ip]) 
            VALUES 
            (@user_name, @user_password, @user_salt, @user_groupID, @user_gender, 
            @user_email, @user_hideEmail, @user_homepage, 
            @user_articleCount, @user_commentCount, @user_lastVisit, @user_ip);
            UPDATE blog_Settings SET set_value0 =set_value0+1  WHERE set_name='counterUser'");

            db.AddInParameter(dbCommand, "user_name", DbType.String, user.UserName);
            db.AddInParameter(dbCommand, "user_password", DbType.String, user.Password);
            db.AddInParameter(dbCommand, "user_salt", DbType.String, user.Salt);
            db.AddInParameter(dbCommand, "user_groupID", DbType.Int32, user.GroupID);

            db.AddInParameter(dbCommand, "user_gender", DbType.Int32, user.Gender);
            db.AddInParameter(dbCommand, "user_email", DbType.String, user.Email);
            db.AddInParameter(dbCommand, "user_hideEmail", DbType.Boolean, user.HideEmail);
            db.AddInParameter(dbCommand, "user_homepage", DbType.String, user.Homepage);

            db.AddInParameter(dbCommand, "user_articleCount", DbType.Int32, 0);
            db.AddInParameter(dbCommand, "user_commentCount", DbType.Int32, 0);
            // LastVisit and IP come from the caller, and no server time is applied on insert. The
            // new user_id is not returned.
            db.AddInParameter(dbCommand, "user_lastVisit", DbType.DateTime, user.LastVisit);
            db.AddInParameter(dbCommand, "user_ip", DbType.String, user.IP);

            db.ExecuteNonQuery(dbCommand);
        }

        public override void DeleteUser(int userID)
        {
            // The user row is deleted and counterUser lowered by one in the same batch.
            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [dbo].[blog_User] WHERE (([user_id] = @user_id))
            UPDATE blog_Settings SET set_value0 =set_value0-1  WHERE set_name='counterUser'");

            // Only the user row is removed. Articles, comments and guestbook entries that name
            // this user stay in their tables.
            db.AddInParameter(dbCommand, "user_ID", DbType.Int32, userID);

            db.ExecuteNonQuery(dbCommand);
        }

        #endregion
        #region IXmlBlogDao Members
        #region TrackBack

        public override IList<TrackBack> GetTrackBack()
        {
            //使参与联接的表更清楚地显示出必要的字段信息
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT tTB.*, tLog.log_authorID, tLog.log_title,tLog.log_catID
            FROM [blog_Article] tLog, [blog_Trackback] tTB WHERE tLog.log_id=tTB.log_id ORDER BY tTB.tb_time DESC");

            // Trackbacks whose log_id has no article row are left out by the inner join. The rest
            // come back newest first by tb_time.
            IList<TrackBack> trackBacks = new List<TrackBack>();

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    TrackBack trackback = CommonDataProvider.PopulateTrackBackFromIDataReader(dr);
                    // The author, title and category of the article come from the joined
                    // blog_Article columns, not from the trackback row.
                    trackback.Article.AuthorID =Convert.ToInt32(dr["log_authorID"]);
                    trackback.Article.Title = Convert.ToString(dr["log_title"]);
                    trackback.Article.CategoryID = Convert.ToInt32(dr["log_catID"]);
                    trackBacks.Add(trackback);
                }
            }

            return trackBacks;
        }

        public override IPagedCollection<TrackBack> GetTrackBackBySearch(int startIndex, int pageSize, string prefix)
        {
            StringBuilder searchText = new StringBuilder();
            // Search keys split on spaces, and each must match tb_title. For example, "a b"
            // becomes "tb_title LIKE @key0 AND tb_title LIKE @key1".
            string[] keys = prefix.Split(' ');

            for (int i = 0; i < keys.Length; i++)
            {
                if (i > 0)
                {
                    searchText.Append("AND ");
                }

                searchText.AppendFormat("tb_title LIKE @key{0} ", i);
            }

            // The tb_title filter is applied to the paging subquery, the outer query and the
            // COUNT, so the total covers the same searched set that the pages walk through.
            DbCommand dbCommand = db.GetSqlStringCommand(String.Format(@"SELECT top {0} tb.*, 
            tLog.log_authorID, tLog.log_title,tLog.log_catID
            FROM [blog_Article] tLog, [blog_Trackback] tb
            WHERE  tLog.log_id=tb.log_id and tb_id<=(select min(tb_id) 
            from (select top {1} tb_id from blog_Trackback where {2} order by tb_id desc) as T) AND {2} 
            ORDER BY tb_time DESC;
            SELECT COUNT(tb_id) AS TotalRecords from blog_Trackback where {2}", pageSize, startIndex, searchText.ToString()));
            for (int i = 0; i < keys.Length; i++)
            {
                db.AddInParameter(dbCommand, "key" + i, DbType.String, "%" + keys[i] + "%");
            }

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {

                IPagedCollection<TrackBack> trackBacks = new PagedCollection<TrackBack>();

                TrackBack tb = null;
                while (dr.Read())
                {
                    // The trackback fields come from tb.*, and the article fields come from the
                    // joined log_* columns of the same row.
                    tb = CommonDataProvider.PopulateTrackBackFromIDataReader(dr);
                    tb.Article.AuthorID = Convert.ToInt32(dr["log_authorID"]);
                    tb.Article.Title = Convert.ToString(dr["log_title"]);
                    tb.Article.CategoryID = Convert.ToInt32(dr["log_catID"]);
                    trackBacks.Add(tb);
                }

                // Read after the loop, because the COUNT is the batch's second statement.
                trackBacks.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);

                return trackBacks;
            }
        }

        /// <summary>
        /// Only the trackback row is added. Neither the article's log_trackbackCount nor the
        /// counterTrackback setting changes here.
        /// </summary>
        public override void InsertTrackBack(TrackBack tb)
        {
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
        /// Returns one trackback by tb_id, or null. No article columns are joined here, unlike the
        /// list methods.
        /// </summary>
        public override TrackBack GetTrackBackByID(int id)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_Trackback where tb_id=@tbID");
            db.AddInParameter(dbCommand, "tbID", DbType.Int32, id);

            TrackBack trackback = null;

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                    trackback = CommonDataProvider.PopulateTrackBackFromIDataReader(dr);
                }
                return trackback;
            }
        }

        /// <summary>
        /// Needs an exact match on both title and excerpt. With several matches only the first row
        /// the server returns is used, and with none the result is null.
        /// </summary>
        public override TrackBack GetTrackBackByName(string title, string excerpt)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("select * from blog_Trackback where tb_title=@title and tb_excerpt=@excerpt");
            db.AddInParameter(dbCommand, "title", DbType.String, title);
            db.AddInParameter(dbCommand, "excerpt", DbType.String, excerpt);
            TrackBack trackback = null;

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                    trackback = CommonDataProvider.PopulateTrackBackFromIDataReader(dr);
                }
                return trackback;
            }
        }

        public override void UpdateTrackBack(TrackBack tb)
        {
            return;
        }

        /// <summary>
        /// Deletes by tb_id. counterTrackback is not changed here, and DeleteArticle is where it is
        /// rebuilt.
        /// </summary>
        public override void DeleteTrackBack(int id)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("delete blog_trackback where tb_id=@trackbackID");
            db.AddInParameter(dbCommand, "trackbackID", DbType.Int32, id);

            db.ExecuteNonQuery(dbCommand);
        }

        #endregion

        #endregion
        #region GuestBook

        /// <summary>
        /// Returns every guestbook entry, hidden ones included, newest first by gb_postTime.
        /// </summary>
        public override IList<GuestBook> GetGuestBook()
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT gb_id, gb_username, gb_userID, gb_content, gb_editMark, gb_ubbFlags, gb_postTime, gb_replyUsername, gb_reply, gb_replyTime, gb_hidden, gb_ip FROM dbo.Guestbook
            ORDER BY gb_postTime DESC");

            IList<GuestBook> gbookList = new List<GuestBook>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    GuestBook gbook = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                    gbookList.Add(gbook);
                }
            }

            return gbookList;
        }

        public override IPagedCollection<GuestBook> GetGuestBookBySearch(int startIndex, int pageSize, string prefix)
        {
        
            StringBuilder searchText = new StringBuilder();
            // Each space-separated key must appear in gb_content and is bound as "%key%".
            string[] keys = prefix.Split(' ');

            for (int i = 0; i < keys.Length; i++)
            {
                if (i > 0)
                {
                    searchText.Append("AND ");
                }

                searchText.AppendFormat("gb_content LIKE @key{0} ", i);
            }

            // As with the other searches, the filter sits inside the paging subquery, in the outer
            // WHERE and in the COUNT, so pages and total agree on which entries match.
            DbCommand dbCommand = db.GetSqlStringCommand(String.Format(@"SELECT top {0} gb.* 
            FROM [Guestbook] gb 
            WHERE gb_id<=(select min(gb_id) 
            from (select top {1} gb_id from Guestbook where {2} order by gb_id desc) as T) AND {2} 
            ORDER BY gb_postTime DESC;
            SELECT COUNT(gb_id) AS TotalRecords from Guestbook where {2}", pageSize, startIndex, searchText.ToString()));
            for (int i = 0; i < keys.Length; i++)
            {
                db.AddInParameter(dbCommand, "key" + i, DbType.String, "%" + keys[i] + "%");
            }

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {

                IPagedCollection<GuestBook> gbookList = new PagedCollection<GuestBook>();
                GuestBook gbook = null;
                while (dr.Read())
                {
                    gbook = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                    gbookList.Add(gbook);
                }

                gbookList.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                return gbookList;
            }
        }


        /// <summary>
        /// The rows and their order come from the GetTopGuestBook stored procedure.
        /// </summary>
        public override IList<GuestBook> GetTopGuestBook()
        {
            DbCommand dbCommand = db.GetStoredProcCommand("GetTopGuestBook");
            IList<GuestBook> gbookList = new List<GuestBook>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    GuestBook gbook = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                    gbookList.Add(gbook);
                }
            }
            return gbookList;
        }

        /// <summary>
        /// Returns one entry by gb_id, or null when there is none.
        /// </summary>
        public override GuestBook GetGuestBookByID(int gbookID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT  *
            FROM      Guestbook
            WHERE   (gb_id = @gbookID)");

            db.AddInParameter(dbCommand, "gbookID", DbType.Int32, gbookID);

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                GuestBook gbook = null;
                if (dr.Read())
                {
                    gbook = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                }
                return gbook;
            }
        }

        /// <summary>
        /// Returns the affected-row count rather than the new gb_id. The reply fields are stored as
        /// given, so an entry can be created with a reply already in place.
        /// </summary>
        public override int InsertGuestBook(GuestBook gbook)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[Guestbook] ([gb_username], [gb_userID], 
            [gb_content], [gb_editMark], [gb_ubbFlags], [gb_postTime], [gb_replyUsername], 
            [gb_reply], [gb_replyTime], [gb_hidden], [gb_ip]) VALUES 
            (@username, @userID, @content, @editMark, @ubbFlags, @postTime, 
            @replyUsername, @reply, @replyTime, @hidden, @ip)");

            db.AddInParameter(dbCommand, "userName", DbType.String, gbook.UserName);
            db.AddInParameter(dbCommand, "userID", DbType.Int32, gbook.UserID);
            db.AddInParameter(dbCommand, "content", DbType.String, gbook.Content);
            db.AddInParameter(dbCommand, "editMark", DbType.String, gbook.EditMark);
            db.AddInParameter(dbCommand, "ubbFlags", DbType.String, gbook.UbbFlags);
            db.AddInParameter(dbCommand, "postTime", DbType.DateTime, gbook.PostTime);
            db.AddInParameter(dbCommand, "replyUserName", DbType.String, gbook.ReplyUserName);
            db.AddInParameter(dbCommand, "reply", DbType.String, gbook.Reply);
            db.AddInParameter(dbCommand, "replyTime", DbType.DateTime, gbook.ReplyTime);
            db.AddInParameter(dbCommand, "hidden", DbType.Boolean, gbook.Hidden);
            db.AddInParameter(dbCommand, "ip", DbType.String, gbook.IP);

            return db.ExecuteNonQuery(dbCommand);

        }

        /// <summary>
        /// The reply fields are written first and the content in a second statement. Both match on
        /// gb_id, and other fields such as gb_hidden and gb_postTime stay untouched.
        /// </summary>
        public override void UpdateGuestBook(GuestBook gbook)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE  Guestbook
            SET         gb_replyUsername = @replyUsername, gb_reply = @reply, gb_replyTime = @replyTime
            WHERE   (gb_id = @gbookID)");

            db.AddInParameter(dbCommand, "gbookID", DbType.Int32, gbook.GuestBookID);
            db.AddInParameter(dbCommand, "replyUserName", DbType.String, gbook.ReplyUserName);
            db.AddInParameter(dbCommand, "reply", DbType.String, gbook.Reply);
            db.AddInParameter(dbCommand, "replyTime", DbType.DateTime, gbook.ReplyTime);

            db.ExecuteNonQuery(dbCommand);

            dbCommand = db.GetSqlStringCommand("UPDATE Guestbook SET gb_content = @content WHERE (gb_id = @gbookID)");
            db.AddInParameter(dbCommand, "content", DbType.String, gbook.Content);
            db.AddInParameter(dbCommand, "gbookID", DbType.Int32, gbook.GuestBookID);
            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Deletes one entry by gb_id, and an unknown id removes nothing.
        /// </summary>
        public override void DeleteGuestBook(int gbookID)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM Guestbook WHERE (gb_id = @gbookID)");

            db.AddInParameter(dbCommand, "gbookID", DbType.Int32, gbookID);

            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Counts all entries, hidden ones included, straight from the table.
        /// </summary>
        public override int GetAllGuestBookCount()
        {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT COUNT(gb_id) FROM GuestBook");
           return  Convert.ToInt32(db.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// Pages by gb_id in the same bound style as the article pages. startIndex 1 makes the
        /// newest id the bound, so the first page is the pageSize latest entries by post time.
        /// </summary>
        public override IPagedCollection<GuestBook> GetAllGuestBookByPage(int startIndex, int pageSize)
        {
            string strSql = string.Format(@"select top {0} * FROM Guestbook
            where gb_id<=(select min(gb_id) 
            from (select top {1} gb_id from Guestbook order by gb_id desc) as T)
            order by gb_postTime desc;
            SELECT COUNT(gb_id) AS TotalRecords from Guestbook", pageSize, startIndex);

            DbCommand dbCommand = db.GetSqlStringCommand(strSql);

            IPagedCollection<GuestBook> GetGuestBookCollection = new PagedCollection<GuestBook>();

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    GuestBook gb = CommonDataProvider.PopulateGuestBookFromIDataReader(dr);
                    GetGuestBookCollection.Add(gb);
                }
                GetGuestBookCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
            }
            return GetGuestBookCollection;
        }
        #endregion
        #region ITagDao Members
        #region Tag操作

        public override int SaveTag(Article art)
        {
            // All existing tags for the article are deleted before the new set is inserted, so the
            // stored tags always match art.Tags exactly. Each name in art.Tags becomes its own
            // row, including repeated names.
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM blog_Tag where log_id=@logID");
            db.AddInParameter(dbCommand, "logID", DbType.Int32, art.ArticleID);
            db.ExecuteNonQuery(dbCommand);

            // One INSERT runs per name. For example, Tags ["net","web","net"] writes three rows,
            // two of them "net".
            foreach (String tagName in art.Tags)
            {
                dbCommand.Parameters.Clear();

                dbCommand = db.GetSqlStringCommand("INSERT INTO blog_Tag (log_ID, tag_Name) VALUES (@logID, @tagName)");
                db.AddInParameter(dbCommand, "logID", DbType.Int32, art.ArticleID);
                db.AddInParameter(dbCommand, "tagName", DbType.String, tagName);
                db.ExecuteNonQuery(dbCommand);
            }

            // The value 1 is returned whenever the method completes, whatever the number of tags
            // written. An empty Tags list removes the article's tags and inserts none.
            return 1;
        }

        /// <summary>
        /// Removes every tag row of the article and returns how many rows were removed.
        /// </summary>
        public override int DeleteTag(Article art)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM blog_Tag where log_id=@logID");
            db.AddInParameter(dbCommand, "logID", DbType.Int32, art.ArticleID);
            return db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Returns the tag names of one article in server order, and only art.ArticleID is read
        /// from the argument.
        /// </summary>
        public override IList<string> GetTagByID(Article art)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT tag_Name FROM blog_tag where log_ID=@logID");
            db.AddInParameter(dbCommand, "logID", DbType.Int32, art.ArticleID);

            IList<string> tagCollection = new List<string>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    string tag = Convert.ToString(dr["tag_Name"]);
                    tagCollection.Add(tag);
                }
            }

            return tagCollection;
        }


        public override ITagCollection<string, Tag> GetTags()
        {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT log_id,tag_Name FROM blog_tag");
            ITagCollection<string, Tag> tagCollection = new TagCollection<string, Tag>();
            Tag tag = null;

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // A fresh Tag is built for every row, but it is kept only when the name is
                    // new. For a repeated name this object is dropped and the existing entry is
                    // updated instead.
                    tag = new Tag();
                    string name = Convert.ToString(dr["tag_Name"]);
                    int logID = Convert.ToInt32(dr["log_id"]);
                    tag.Name = name;
                    tag.Count = 1;
                    tag.ArtList.Add(logID.ToString());

                    // The first row for a name creates the Tag with Count 1. Each later row for
                    // that name adds 1 and appends its article id. For example, tag "a" on logs 3
                    // and 5 ends with Count 2 and ArtList ["3","5"].
                    if (tagCollection.ContainsKey(name))
                    {
                        tagCollection[name].Count += 1;
                        tagCollection[name].ArtList.Add(logID.ToString());
                    }
                    else
                    {
                        tagCollection.Add(name, tag);
                    }
                }
            }

            // MaxItem ends as the largest Count of any tag, and it stays 0 when there are no tags.
            tagCollection.MaxItem = 0; // 初始化最大标签数

            //获取最大tag数
            foreach (Tag t in tagCollection.Values)
            {
                if (t.Count > tagCollection.MaxItem)
                    tagCollection.MaxItem = t.Count;
            }

            return tagCollection;
        }

        /// <summary>
        /// 按照日志ID的数组集合数组取得文章的列
        /// </summary>
        public override IList<Article> GetArticleByIDArray(String[] idArray)
        {
            // Only entries that parse as integers are kept and re-rendered. For example,
            // {"4","a","9"} gives "4,9".
            List<string> safeIDs = new List<string>();
            foreach (string id in idArray)
            {
                int value;
                if (int.TryParse(id, out value))
                    safeIDs.Add(value.ToString());
            }

            // Articles come with their category columns. The inner join drops articles whose
            // category row is missing, and with no ORDER BY the rows do not follow the order of
            // idArray.
            DbCommand command = db.GetSqlStringCommand(String.Format(@"select cat.*,cat.cat_name as cat_name,blog_Article.*
            FROM blog_Article inner join blog_category cat on 
            blog_Article.log_catid=cat.cat_id where blog_Article.log_ID in ({0})", string.Join(",", safeIDs.ToArray())));


            IList<Article> ArtCollection = new List<Article>();


            using (IDataReader dr = db.ExecuteReader(command))
            {

                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                    art.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    ArtCollection.Add(art);
                }
                return ArtCollection;
            }
        }

        /// <summary>
        /// The tag is bound as a parameter. The total counts blog_tag rows that carry that name.
        /// </summary>
        public override IPagedCollection<Article> GetArticleByTag(int startIndex, int pageSize, string tag)
        {
            // Paging follows blog_tag's log_id order. For example, tagged ids 9, 7, 4 and 2 with
            // startIndex 2 and pageSize 2: the inner query takes 9 and 7, the bound is 7, and the
            // page is 7 and 4.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            join blog_tag tag on art.log_id=tag.log_id and tag.tag_Name=@tag 
            left join blog_category cat on art.log_catid=cat.cat_id where art.log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_tag where tag_Name=@tag order by log_id desc) as T) order by art.log_id desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_tag WHERE tag_Name=@tag", pageSize, startIndex);

            DbCommand dbCommand = db.GetSqlStringCommand(strSql);
            db.AddInParameter(dbCommand, "tag", DbType.String, tag);

            IPagedCollection<Article> artCollection = new PagedCollection<Article>();

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                    art.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    artCollection.Add(art);
                }
                artCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                return artCollection;
            }
        }

        /// <summary>
        /// Returns the article ids carrying the tag as strings, one per blog_tag row, so an article
        /// tagged twice with the same name appears twice.
        /// </summary>
        public override IList<String> GetArtIDByTag(string tag)
        {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT log_id FROM blog_tag where tag_Name=@tagName");
            db.AddInParameter(dbCommand, "tagName", DbType.String, tag);
            IList<String> tagCollection = new List<string>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    String tagID = Convert.ToString(dr["log_id"]);
                    tagCollection.Add(tagID);
                }
                return tagCollection;
            }
        }
        #endregion
        #endregion
        #region IExtensionLinks Members
        public override IList<ExtensionLink> GetExtensionLink(int Type)
        {
            // Only links of the requested type are returned, ordered by orderID.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT * FROM dbo.blog_ExtensionLink where Type=@type order by orderID");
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
        /// Returns every extension link of every type, in server order.
        /// </summary>
        public override IList<ExtensionLink> GetExtensionLink()
        {
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT * FROM dbo.blog_ExtensionLink");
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

        public override int InsertExtensionLink(ExtensionLink link)
        {
            // The new link id is returned through the @linkID output parameter, which holds
            // @@IDENTITY after the insert.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_ExtensionLink]  
            ([Name], [Url], [Extensions], [Type],[orderID]) VALUES (@Name, @Url, @Extensions, @Type,@orderID)
            SELECT @linkID=@@IDENTITY");

            db.AddInParameter(dbCommand, "Name", DbType.String, link.LinkName);
            db.AddInParameter(dbCommand, "Url", DbType.String, link.LinkURL);
            db.AddInParameter(dbCommand, "Extensions", DbType.String, link.Extensions);
            db.AddInParameter(dbCommand, "Type", DbType.Int32, link.Type);
            db.AddInParameter(dbCommand, "orderID", DbType.Int32, link.Order);
            db.AddOutParameter(dbCommand, "linkID", DbType.Int32, 10);

            db.ExecuteNonQuery(dbCommand);

            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@linkID"));
        }

        /// <summary>
        /// Overwrites all fields of the link with LinkID and returns the affected-row count, 0 when
        /// the id is unknown.
        /// </summary>
        public override int UpdateExtensionLink(ExtensionLink link)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [dbo].[blog_ExtensionLink] 
            SET [Name] = @Name, [Url] = @Url, [Extensions] = @Extensions, [Type] = @Type,orderID=@orderID
            WHERE (([linkID] = @linkID))
            ");

            db.AddInParameter(dbCommand, "Name", DbType.String, link.LinkName);
            db.AddInParameter(dbCommand, "Url", DbType.String, link.LinkURL);
            db.AddInParameter(dbCommand, "Extensions", DbType.String, link.Extensions);
            db.AddInParameter(dbCommand, "Type", DbType.Int32, link.Type);
            db.AddInParameter(dbCommand, "orderID", DbType.Int32, link.Order);
            db.AddInParameter(dbCommand, "linkID", DbType.Int32, link.LinkID);

            return db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Returns the number of rows removed, so 0 means no link had that linkID.
        /// </summary>
        public override int DeleteExtensionLink(int id)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [dbo].[blog_ExtensionLink] WHERE (([linkID] = @linkID))
            ");

            db.AddInParameter(dbCommand, "linkID", DbType.Int32, id);

            return db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Returns one link by linkID, or null when there is none.
        /// </summary>
        public override ExtensionLink GetExtensionLinkDetail(int id)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT *
            FROM            blog_ExtensionLink
            WHERE        (linkID = @linkid)");

            db.AddInParameter(dbCommand, "linkID", DbType.Int32, id);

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
        #endregion

        #region 清理和优化数据库
        /// <summary>
        /// 更新全局计数器
        /// </summary>
        public override void UpdateGlobalCounter()
        {
            // These three counters are rebuilt from the row counts of the article, comment and
            // user tables. This overwrites whatever increments they had collected.
            DbCommand dbCommand = db.GetSqlStringCommand("select count(log_id) from blog_Article");
            // Each counter is read with a COUNT and written by an UPDATE that formats the integer
            // into the text. The three pairs do not depend on each other, and counterTrackback is
            // not handled in this method.
            int articleCount = Convert.ToInt32(db.ExecuteScalar(dbCommand));

            dbCommand = db.GetSqlStringCommand(String.Format(@"UPDATE blog_Settings SET set_value0 ={0}  
            WHERE set_name='counterArticle'", articleCount));
            db.ExecuteNonQuery(dbCommand);

            dbCommand =db.GetSqlStringCommand("select count(comm_id) from blog_Comment");
            int commentCount=Convert.ToInt32(db.ExecuteScalar(dbCommand));

                 dbCommand = db.GetSqlStringCommand(String.Format(@"UPDATE blog_Settings SET set_value0 ={0} 
            WHERE set_name='counterComment'", commentCount));
            db.ExecuteNonQuery(dbCommand);

         dbCommand =db.GetSqlStringCommand("select count(user_id) from blog_User");
                   int userCount=Convert.ToInt32(db.ExecuteScalar(dbCommand));

                            dbCommand = db.GetSqlStringCommand(String.Format(@"UPDATE blog_Settings SET set_value0 ={0} 
            WHERE set_name='counterUser'", userCount));
            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// 更新分类计数
        /// </summary>
        public override void UpdateCategoryCounter()
        {
            // Categories are recounted one at a time. Each gets a COUNT and then an UPDATE of
            // cat_articleCount.
            IList<Category> cats = GetCategory();
            // GetCategory has already read all rows and closed its reader before this loop starts,
            // so each category's commands run without another reader open.
            foreach (Category cat in cats)
            {
                DbCommand dbCommand = db.GetSqlStringCommand("select count(log_id) from blog_article where log_catID=@catID");
                  db.AddInParameter(dbCommand, "catID", DbType.Int32, cat.CategoryID);
                   // COUNT returns an int, so the boxed scalar unboxes directly with the (int)
                   // cast.
                   int cnt=(int)db.ExecuteScalar(dbCommand);

                        dbCommand = db.GetSqlStringCommand("update blog_category set cat_articleCount=@cnt where cat_id=@catID");
                        db.AddInParameter(dbCommand, "catID", DbType.Int32, cat.CategoryID);
                        db.AddInParameter(dbCommand, "cnt", DbType.Int32, cnt);
                        db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// 更新某个分类的文章计数
        /// </summary>
        public override void UpdateCategoryCounter(int catID)
        {
            // Does the count and the update in one statement for a single category, where the loop
            // above needs two commands for each category.
            DbCommand dbCommand = db.GetSqlStringCommand("UPDATE blog_Category SET cat_articleCount=(SELECT COUNT(log_id) FROM blog_Article WHERE log_catID=@catID) WHERE cat_id=@catID");
            db.AddInParameter(dbCommand, "catID", DbType.Int32, catID);
            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// 更新评论数
        /// </summary>
        public override void UpdateArticleCounter()
        {
            #region MS SQL code
            DbCommand dbCommand = db.GetSqlStringCommand("select log_id from blog_article");
            // All ids are loaded into a DataSet before the loop, so no reader is held open while
            // each count and update runs.
            DataSet ds=db.ExecuteDataSet(dbCommand);
   DataRowCollection rows = ds.Tables[0].Rows;

   foreach (DataRow row in rows)
   {
       // Each article costs two round trips, one COUNT and one UPDATE, so the run time grows with
       // the number of articles. log_id must be an int column for the (int) unbox to succeed.
       dbCommand = db.GetSqlStringCommand(String.Format(@"select count(comm_id) from blog_Comment where log_id={0}",(int)row["log_id"]));
        int cnt = (int)db.ExecuteScalar(dbCommand);
       dbCommand = db.GetSqlStringCommand(String.Format(@"update blog_article set log_commentCount={0} where log_id={1}", cnt, (int)row["log_id"]));
       db.ExecuteNonQuery(dbCommand);
   }
            #endregion
        }

        /// <summary>
        /// 更新用户计数
        /// </summary>
        public override void UpdateUserCounter()
        {
            // The ids are taken as a DataSet first. Each user then gets one count for comments,
            // one for articles, and one UPDATE that writes both.
            DbCommand dbCommand = db.GetSqlStringCommand("select user_id from blog_user");
            DataSet ds = db.ExecuteDataSet(dbCommand);
            DataRowCollection rows = ds.Tables[0].Rows;

            foreach (DataRow row in rows)
            {
                dbCommand = db.GetSqlStringCommand(String.Format(@"select count(comm_id) from blog_Comment where comm_authorid={0}", (int)row["user_id"]));
                // COUNT gives 0 rather than NULL when a user has no rows, so a user with nothing
                // posted is written back with 0 for that figure.
                int commentCount = (int)db.ExecuteScalar(dbCommand);

                DbCommand dbCommand1 = db.GetSqlStringCommand(String.Format(@"select count(log_id) from blog_Article where log_authorid={0}", (int)row["user_id"]));
                int articleCount = (int)db.ExecuteScalar(dbCommand1);


                DbCommand dbCommand2 = db.GetSqlStringCommand(String.Format(@"update blog_user set user_commentCount={0},user_articleCount={1} where user_id={2}", commentCount,articleCount,(int)row["user_id"]));
                db.ExecuteNonQuery(dbCommand2);
            }
        }

        /// <summary>
        /// 清理非活跃用户(目标用户，及30天没有发表评论和文章的用户)
        /// </summary>
        public override void CleanInactiveUserAccount()
        {

            // Only users with no comments, no articles and no visit in the last 30 days are
            // removed. The cutoff is the application server's local time.
            DateTime dtime = DateTime.Now.AddDays(-30);
            // The test reads the stored user_commentCount and user_articleCount, not live counts,
            // so users are judged by whatever those counters last held. A NULL user_lastVisit
            // never satisfies the < comparison, so such users are kept.
            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [blog_User] WHERE user_commentCount=0 AND user_articleCount=0 AND user_lastVisit<@lastVisit");
            db.AddInParameter(dbCommand, "lastVisit", DbType.DateTime, dtime);
            db.ExecuteNonQuery(dbCommand);

            // counterUser is recounted after the delete so it matches the rows that remain.
            DbCommand dbCommand1 = db.GetSqlStringCommand("SELECT count(user_id) as cnt FROM [blog_User]");
            int cnt  =(int)db.ExecuteScalar(dbCommand1);

          DbCommand dbCommand2 =   db.GetSqlStringCommand(String.Format(@"UPDATE blog_settings set set_value0={0} where set_name='counterUser'", cnt));
          db.ExecuteNonQuery(dbCommand2);
        }

        /// <summary>
        /// 清理访客计数器
        /// </summary>
        public override void CleanVisitorCounter()
        {
            // This empties the whole visitor table.
            DbCommand dbCommand = db.GetSqlStringCommand("DELETE FROM [blog_VisitorRecord]");
            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// 删除一个月前的留言
        /// </summary>
        public override void CleanGuestBookEntries()
        {
            // Entries posted more than 30 days before the application server's current local time
            // are deleted.
            DateTime dtime = DateTime.Now.AddDays(-30);
            // Entries with a NULL gb_postTime fail the comparison and are kept. Hidden entries and
            // entries with replies are deleted the same way as any other.
            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [Guestbook] WHERE gb_postTime<@postTime");
            db.AddInParameter(dbCommand, "postTime", DbType.DateTime, dtime);
            db.ExecuteNonQuery(dbCommand);
        }
        #endregion

        #region 文章
        /// <summary>
        /// The row set and the total both include only articles with log_enablerss=1, and pinned
        /// articles sort first.
        /// </summary>
        public override IPagedCollection<Article> GetRssArticleByPage(int pageSize)
        {
            // {1} is fixed at 1, so the inner query yields only the newest log_id and the bound
            // admits every article. The result is simply the top pageSize RSS-enabled articles,
            // with pinned ones first.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article order by log_id desc) as T)
            And log_enablerss=1  order by log_isTop desc,log_postTime desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_Article where log_enablerss=1", pageSize, 1);

            DbCommand dbCommand = db.GetSqlStringCommand(strSql);

            IPagedCollection<Article> artCollection = new PagedCollection<Article>();

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    art.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    artCollection.Add(art);
                }
                artCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                // The rows come from the first statement of the batch and the total from the
                // second statement. Both are read from the same reader, so the row SELECT must
                // stay ahead of the COUNT.
                return artCollection;
            }
        }

        /// <summary>
        /// 按照每页显示的篇数取得文章逆序集合(所有文章)
        /// </summary>
        public override IPagedCollection<Article> GetAllArticleByPage(int startIndex, int pageSize)
        {
            // The two numbers in the paging bound play different roles. {0} is the page size. {1}
            // is startIndex, and the inner query takes that many of the newest ids so their
            // minimum becomes the upper bound. For example, with ids 10..1, startIndex 3 and
            // pageSize 2, the inner query picks 10,9,8, the bound is 8, and the page is 8,7. So
            // startIndex is the 1-based position of the page's first row in id-descending order.
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article order by log_id desc) as T)", pageSize, startIndex);
            
            // Only the first page sorts pinned articles (log_isTop) ahead of the rest. Later pages
            // are ordered by post time alone.
            if (startIndex == 1)
            {
            strSql.Append(" order by log_isTop desc,log_postTime desc;");
            }
            else
            {
                strSql.Append(" order by log_postTime desc;");
            }

            // The total has no filter, so it counts every article, while the page rows are limited
            // by the bound.
            strSql.Append("SELECT COUNT(log_id) AS TotalRecords from blog_Article");
            IPagedCollection<Article> artCollection = new PagedCollection<Article>();
            // The page rows are read first. After the loop the same reader supplies the COUNT from
            // the batch's second statement.
            using (IDataReader dr = base.ExecuteReader(strSql.ToString()))
            {
                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    art.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    artCollection.Add(art);
                }
                artCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                return artCollection;
            }
        }

        /// <summary>
        /// 创建并加入参数
        /// </summary>
        public DbParameter CreateParameter(string paramsName, DbType dbtype, object objvalue)
        {
            // SqlParameter expects the name to carry the "@" prefix the SQL text uses, so callers
            // pass the bare name. For example, "catID" becomes "@catID".
            SqlParameter sp = new SqlParameter("@" + paramsName, objvalue);
            // DbType is set after construction so that it replaces the type SqlParameter inferred
            // from objvalue.
            sp.DbType = dbtype;
            return sp;
        }

        /// <summary>
        /// 按照每页显示的篇数取得文章逆序集合(某分类的文章)
        /// </summary>
        public override IPagedCollection<Article> GetCatArticleByPage(int startIndex, int pageSize, int catID)
        {
            // This uses the same bound-by-startIndex paging as the full list, with the category
            // filter applied inside the bound and after it. The total counts only this category's articles.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where log_catID=@catID order by log_id desc) as T) and log_catID=@catID  order by log_id desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_Article WHERE log_catID=@catID", pageSize, startIndex);

            List<DbParameter> list = new List<DbParameter>();

            // The category id goes in as a parameter rather than being formatted into the text.
            // Only the two paging integers are formatted in.
            list.Add(CreateParameter("catID", DbType.Int32, catID));

            // 执行数据库操作
            IPagedCollection<Article> artCollection = new PagedCollection<Article>();
            // The base class helper runs the batch with the prepared parameters. Rows come first
            // and the count after, as in the other paged reads.
            using (IDataReader dr = base.ExecuteReader(strSql, list.ToArray()))
            {
                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    art.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    artCollection.Add(art);
                }

                artCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                return artCollection;
            }
        }

        /// <summary>
        /// 按照每页显示的篇数取得文章逆序集合(推荐文章)
        /// </summary>
        public override IPagedCollection<Article> GetSelectedArticleByPage(int startIndex, int pageSize)
        {
            // Only recommended articles (log_selected=1) are paged and counted.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where log_selected=1 order by log_id desc) as T) and log_selected=1 order by log_postTime desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_Article where log_selected=1", pageSize, startIndex);

            // Rows are bounded by log_id but sorted by log_postTime, so within a page the order
            // follows post time, not id.
            DbCommand dbCommand = db.GetSqlStringCommand(strSql);

            IPagedCollection<Article> artCollection = new PagedCollection<Article>();

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    art.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    artCollection.Add(art);
                }
                artCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                return artCollection;
            }
        }

        /// <summary>
        /// 取得最新文章,指定条数
        /// </summary>
        /// <param name="intCount">文章数量，如果没有指定或小于10则设为10</param>
        public override IList<Article> GetTopArticle(int intCount)
        {
            #region 两个临时表,取得前n条文章ID
            string strSQL = string.Empty;

            //指定数量小于10则显示最少数量
            if (intCount < 10)
                intCount = 10;

            #region 获取限制条件
            // This builds one exclusion per hidden category. For example, if categories 2 and 4
            // are hidden, the text becomes " AND log_catid<>2 AND log_catid<>4".
            foreach (Category category in this.GetCategory())
            {
                // GetCategory runs a full query on every call, so each GetTopArticle call reads
                // the whole category table before the article queries.
                if (category.Hidden)
                    strSQL += " AND log_catid<>" + category.CategoryID; //去除其中的不可见的分类 
            }
            #endregion


            List<string> artID_Collection = new List<string>();
            // The first list holds the newest published articles (log_mode=1) outside hidden
            // categories.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT TOP " + intCount + @" log_id FROM [blog_Article] WHERE log_mode=1 " + strSQL + " ORDER BY log_postTime DESC");
         

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    artID_Collection.Add(Convert.ToString(dr["log_id"]));
                }
            }

            // The second list takes the same mode and category filter, so hidden categories stay out.
            // An id can appear in both lists.
            dbCommand = db.GetSqlStringCommand(@"SELECT TOP " + intCount + " log_id FROM [blog_Article] WHERE log_mode=1 " + strSQL + " ORDER BY log_postTime DESC");

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    artID_Collection.Add(Convert.ToString(dr["log_id"]));
                }
            }
            #endregion

            #region 返回记录集

            IList<Article> artCollection = new List<Article>();

            // Without any id the IN list would be empty, so an empty list is returned before the
            // final query is built.
            if (artID_Collection.Count == 0)
            {
                return artCollection;
            }

            // After sorting, equal ids sit next to each other, so one pass removes duplicates. For
            // example, ["12","7","12"] sorts to ["12","12","7"] and leaves ["12","7"]. The sort is
            // by string, which loses date order, but the final query orders by post time again.
            artID_Collection.Sort();
            string preID = artID_Collection[0];
            // When an entry is removed, i is stepped back so the element that slid into slot i is
            // still compared.
            for (int i = 1; i < artID_Collection.Count; i++)
            {
                if (preID == artID_Collection[i])
                {
                    artID_Collection.RemoveAt(i);
                    i--;
                }
                else
                {
                    preID = artID_Collection[i];
                }
            }






            // The IN list holds only ids read from the integer log_id column. The inner join drops
            // articles whose category row no longer exists.
            dbCommand = db.GetSqlStringCommand(String.Format(@"SELECT blog_Article.*,blog_Category.* FROM 
            blog_Article INNER JOIN blog_Category ON 
            blog_Article.log_catID = blog_Category.cat_id 
            and blog_Article.log_id in ({0})  ORDER BY blog_Article.log_postTime DESC", string.Join(",", artID_Collection.ToArray())));

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // The article is mapped without its category, and then given the category
                    // columns of the same joined row.
                    Article art = CommonDataProvider.PopulateNoCatArticleFromIDataReader(dr);
                    art.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    artCollection.Add(art);
                }
                return artCollection;
            }
            #endregion
        }
        #endregion

        #region 文件
        /// <summary>
        /// 取得文章集合
        /// </summary>
        public override IList<Article> GetArticle()
        {
            // The article list comes from the GetAllArticle stored procedure. Category fields are
            // not filled.
            DbCommand dbCommand = db.GetStoredProcCommand("GetAllArticle");
            IList<Article> artCollection = new List<Article>();

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateNoCatArticleFromIDataReader(dr);
                    artCollection.Add(art);
                }

                return artCollection;
            }
        }


        /// <summary>
        /// 按照UserID(登录名)取得文章集合
        /// </summary>
        public override IPagedCollection<Article> GetArticleByUserID(int startIndex, int pageSize, int userID)
        {
            // Both the page and the total are limited to the given author.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where log_authorID=@userID order by log_id desc) as T) and log_authorID=@userID  order by log_id desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_Article WHERE log_authorID=@userID", pageSize, startIndex);

            DbCommand command = db.GetSqlStringCommand(strSql);
            // userID is bound once and used by the subquery, the outer filter and the COUNT.
            db.AddInParameter(command, "userID", DbType.Int32, userID);


            // 执行数据库操作
            IPagedCollection<Article> ArtCollection = new PagedCollection<Article>();
            using (IDataReader dr = db.ExecuteReader(command))
            {

                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    art.Category = CommonDataProvider.PopulateCategoryFromIDataReader(dr);
                    ArtCollection.Add(art);
                }

                ArtCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                return ArtCollection;
            }
        }

        /// <summary>
        /// 按每页数量取得月度文章集合
        /// </summary>
        public override IPagedCollection<Article> GetPagedArticleByMonth(int startIndex, int pageSize, int year, int month)
        {
            // The year and month filter is applied inside the paging subquery too, so the
            // startIndex-th newest id is counted among that month's articles only.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article WHERE  Year(log_postTime) = @year
	        AND Month(log_postTime) = @month order by log_id desc) as T) 
            AND  Year(log_postTime) = @year AND Month(log_postTime) = @month order by log_postTime desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_Article WHERE  Year(log_postTime) = @year
	        AND Month(log_postTime) = @month", pageSize, startIndex);

            // The same @year and @month filter the subquery, the outer query and the COUNT. Year()
            // and Month() are evaluated per row, so a month value outside 1 to 12 simply matches
            // nothing.
            DbCommand command = db.GetSqlStringCommand(strSql);
            db.AddInParameter(command, "year", DbType.Int32, year);
            db.AddInParameter(command, "month", DbType.Int32, month);

            {

                // 执行数据库操作
                IPagedCollection<Article> ArtCollection = new PagedCollection<Article>();
                using (IDataReader dr = db.ExecuteReader(command))
                {

                    while (dr.Read())
                    {
                        Article art = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                        ArtCollection.Add(art);
                    }

                    ArtCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                }
                return ArtCollection;
            }
        }

        /// <summary>
        /// 按每页数量取得年度文章集合
        /// </summary>
        /// <param name="startIndex">开始索引</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="year">年份</param>
        public override IPagedCollection<Article> GetPagedArticleByYear(int startIndex, int pageSize, int year)
        {
            // The paging subquery is limited to the same year, so positions count only that year's
            // articles.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where Year(log_postTime) = @year order by log_id desc) as T) 
            and  Year(log_postTime) = @year order by log_postTime desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_Article WHERE Year(log_postTime) = @year", pageSize, startIndex);

            // A year with no articles yields an empty page and a total of 0.
            DbCommand command = db.GetSqlStringCommand(strSql);
            db.AddInParameter(command, "year", DbType.Int32, year);

            IPagedCollection<Article> ArtCollection = new PagedCollection<Article>();

            using (IDataReader dr = db.ExecuteReader(command))
            {
                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    ArtCollection.Add(art);
                }

                ArtCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
            }
            return ArtCollection;
        }

        /// <summary>
        /// 按每页数量取得指定某天的文章集合
        /// </summary>
        /// <param name="startIndex">开始索引</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="date">日期</param>
        public override IPagedCollection<Article> GetPagedArticleByDay(int startIndex, int pageSize, DateTime date)
        {
            // Matching on year, month and day separately ignores the time of day, so any post made
            // on that calendar date qualifies.
            string strSql = string.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where Year(log_postTime) = Year(@Date) AND Month(log_postTime) = Month(@Date) AND Day(log_postTime) = Day(@Date) order by log_id desc) as T) 
            and  Year(log_postTime) = Year(@Date) 
	        AND Month(log_postTime) = Month(@Date)
            AND Day(log_postTime) = Day(@Date) order by log_postTime desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_Article WHERE  Year(log_postTime) = Year(@Date) 
	        AND Month(log_postTime) = Month(@Date)
            AND Day(log_postTime) = Day(@Date)", pageSize, startIndex);

            DbCommand command = db.GetSqlStringCommand(strSql);
            db.AddInParameter(command, "date", DbType.DateTime, date);

            IPagedCollection<Article> ArtCollection = new PagedCollection<Article>();

            using (IDataReader dr = db.ExecuteReader(command))
            {
                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateArticleFromIDataReader(dr);
                    ArtCollection.Add(art);
                }

                ArtCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
            }
            return ArtCollection;
        }


        /// <summary>
        /// 按搜索方式取得文章(按日志内容做的搜索,搜索日志)
        /// </summary>
        /// <param name="startIndex">起始索引</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="prefix">搜索内容(以空格将内容分隔开)</param>
        public override IPagedCollection<Article> GetPagedArticleBySearch(int startIndex, int pageSize, string prefix)
        {
            StringBuilder searchString = new StringBuilder();
            // Each key is tested against the title and both content columns. Its value is bound as
            // "%key%" through @key{i}.
            string[] keys = prefix.Split(' '); // 以空格将内容分隔开

            // For prefix "a b" the text becomes "(log_title LIKE @key0 OR log_content0 LIKE @key0
            // OR log_content1 LIKE @key0) AND (... @key1 ...) ". Each key may match any of the
            // three columns, and every key must match.
            for (int i = 0; i < keys.Length; i++)
            {
                if (i > 0)
                {
                    searchString.Append("AND "); // 从第二位开始加上 AND
                }

                searchString.AppendFormat("(log_title LIKE @key{0}", i);
                searchString.AppendFormat(" OR log_content0 LIKE @key{0}", i);
                searchString.AppendFormat(" OR log_content1 LIKE @key{0}) ", i);
            }

            // The same text filters the paging subquery, the outer query and the COUNT. Rows come
            // back in log_id order, highest id first.
            string strSql = String.Format(@"select top {0} cat.*,cat.cat_name as cat_Name,art.* FROM blog_Article art
            left join blog_category cat on art.log_catid=cat.cat_id where log_id<=(select min(log_id) 
            from (select top {1} log_id from blog_Article where {2} order by log_id desc) as T) AND {2} order by log_id desc;
            SELECT COUNT(log_id) AS TotalRecords from blog_Article where {2}", pageSize, startIndex, searchString.ToString());


            DbCommand command = db.GetSqlStringCommand(strSql);
            for (int i = 0; i < keys.Length; i++)
            {
                db.AddInParameter(command, "key" + i, DbType.String, "%" + keys[i] + "%");
            }
            IPagedCollection<Article> artCollection = new PagedCollection<Article>();

            using (IDataReader dr = db.ExecuteReader(command))
            {
                Article art = null;
                while (dr.Read())
                {
                    art = CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                    artCollection.Add(art);
                }
                artCollection.MaxItems = CommonDataProvider.PopulateTotalRecordsFromIDataReader(dr);
                return artCollection;
            }
        }

        /// <summary>
        /// 按"articleID"取得文章
        /// </summary>
        public override Article GetArticleByID(int articleID)
        {
            // The category columns are selected alongside the article, so one row carries both.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT   cat.*,cat.cat_name as cat_Name,log_id, log_catID, log_title, log_authorID, log_author, log_editMark, log_trackbackURL, log_content0, log_content1, 
                log_mode, log_locked, log_selected, log_ubbFlags, log_postTime, log_ip, log_commentCount, log_viewCount, 
                log_trackbackCount,log_istop,log_enablerss
           FROM      blog_Article Article left join blog_category cat on Article.log_catid=cat.cat_id
           WHERE   (log_id = @articleID)");
            db.AddInParameter(dbCommand, "articleID", DbType.Int32, articleID);

            // Tags are loaded only when the article was found. An unknown id returns null.
            Article Article = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                   Article= CommonDataProvider.PopulateTopAndCommentArticleFromIDataReader(dr);
                }
            }

            // GetTagByID opens its own reader, which is why it runs only after the using block
            // above has closed the first one.
            if (Article != null)
                Article.Tags = GetTagByID(Article);

            return Article;
        }

        /// <summary>
        /// 插入文章
        /// </summary>
        public override int InsertArticle(Article item)
        {
            // A new article has no previous category, so catID is passed as both the old and the
            // new category to UpdateArticleCount. The procedure runs after the insert, so the new
            // row is included in its counts.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_Article] 
            ([log_catID], [log_title], [log_authorID], [log_author], [log_editMark],
             [log_trackbackURL], [log_content0], [log_content1], [log_mode], [log_locked],
              [log_selected], [log_ubbFlags], [log_postTime], [log_ip], 
              [log_commentCount], [log_viewCount], [log_trackbackCount],log_istop,log_enablerss) 
              VALUES 
              (@catID, @title, @authorID, @author, @editMark, 
              @trackbackURL, @content0, @content1, @mode, @locked, 
              @selected, @ubbFlags, @postTime, @ip, 
              @commentCount, @viewCount, @trackbackCount,@istop,@enableInRss)
            SELECT @logID=@@IDENTITY
            EXEC UpdateArticleCount
            @oldcatID=@catID,
            @catID=@catID,
            @authorID=@authorID");
            // The EXEC in the batch runs the UpdateArticleCount stored procedure in the database,
            // not the C# UpdateArticleCount method further down.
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
            db.AddInParameter(dbCommand, "postTime", DbType.DateTime, item.PostTime);
            db.AddInParameter(dbCommand, "ip", DbType.String, item.IP);
            db.AddInParameter(dbCommand, "commentCount", DbType.Int32, item.CommentCount);
            db.AddInParameter(dbCommand, "viewCount", DbType.Int32, item.ViewCount);
            db.AddInParameter(dbCommand, "trackbackCount", DbType.Int32, item.TrackBackCount);
            db.AddInParameter(dbCommand, "istop", DbType.Boolean, item.IsTop);
            db.AddInParameter(dbCommand, "enableInRss", DbType.Boolean, item.EnableInRss);
            db.AddOutParameter(dbCommand, "logID", DbType.Int32, 10);

            db.ExecuteNonQuery(dbCommand);
            // The generated id is also written back onto the item, so the caller's Article carries
            // its new key.
            int ID = Convert.ToInt32(db.GetParameterValue(dbCommand, "@logID"));
            item.ArticleID = ID;

            return ID;
        }

        /// <summary>
        /// 更新文章
        /// </summary>
        public override void UpdateArticle(Article item)
        {
            // @oldCatID is read before the UPDATE changes log_catID. UpdateArticleCount can then
            // recount the category the article left as well as the one it joined.
            DbCommand dbCommand = db.GetSqlStringCommand(@"DECLARE @oldCatID int
            SET @oldCatID=(SELECT log_catID FROM blog_article WHERE log_id=@articleID)

            UPDATE [dbo].[blog_Article] 
            SET [log_catID] = @catID, [log_title] = @title, [log_authorID] = @authorID, [log_author] = @author, 
            [log_editMark] = @editMark, [log_trackbackURL] = @trackbackURL, [log_content0] = @content0, 
            [log_content1] = @content1, [log_mode] = @mode, [log_locked] = @locked, [log_selected] = @selected, 
            [log_ubbFlags] = @ubbFlags, [log_postTime] = @postTime, [log_ip] = @ip,log_istop=@istop,log_enableRss=@enableInRss
            WHERE (([log_id] = @articleID))

            EXEC UpdateArticleCount
            @oldCatID=@oldCatID,
            @catID=@catID,
            @authorID=@authorID");

            // If no article has ArticleID, @oldCatID stays NULL, the UPDATE changes nothing, and
            // the procedure still runs with the new category and author.
            db.AddInParameter(dbCommand, "articleID", DbType.Int32, item.ArticleID);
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
            db.AddInParameter(dbCommand, "enableInRss", DbType.Int32, item.EnableInRss);

            // The lookup, the update and the procedure run as one batch in that order, so the old
            // category is captured before it is overwritten.
            db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// 更新文章计数
        /// </summary>
        public override void UpdateArticleCount(int oldCatID, int catID, int authorID)
        {
            // The old category needs a recount only when the article moved. Otherwise the recount
            // of catID below covers it.
            if (oldCatID != catID)
            {
                // Every figure is recounted from blog_Article rather than adjusted by one, so a
                // counter that was wrong before is corrected too. For example, if category 3 holds
                // 7 rows, cat_articleCount becomes 7 whatever it held before.
                int oldCatArticleCount = base.ExecuteScalar(String.Format(@"select count(log_id) from blog_Article WHERE log_catid={0}",oldCatID));
                base.ExecuteNonQuery(String.Format(@"UPDATE blog_Category SET cat_articleCount ={0}  WHERE cat_id={1}", oldCatArticleCount ,oldCatID ));
            }

            int catArticleCount = base.ExecuteScalar(String.Format(@"select count(log_id) from blog_Article WHERE log_catid={0}",catID));
            base.ExecuteNonQuery(String.Format(@"UPDATE blog_Category SET cat_articleCount ={0}  WHERE cat_id={1}", catArticleCount ,catID ));

            // The author is recounted across all categories, because this filter looks only at
            // log_authorID.
            int authorArticleCount = base.ExecuteScalar(String.Format(@"select count(log_id) from blog_Article WHERE log_authorID={0}",authorID));
            base.ExecuteNonQuery(String.Format(@"UPDATE blog_User SET user_articleCount ={0}  WHERE user_id={1}",authorArticleCount, authorID));

            // The site-wide total is rebuilt last. Like each step above, it is a read followed by
            // a write with the fresh number formatted into the text.
            int articleCount = base.ExecuteScalar(String.Format(@"select count(log_id) from blog_Article"));
            base.ExecuteNonQuery(String.Format(@"UPDATE blog_Settings SET set_value0 ={0}  WHERE set_name='counterArticle'",articleCount));

        }

        /// <summary>
        /// 更新文章查看计数
        /// </summary>
        public override void UpdateArticleViewCount(int articleId)
        {
            //更新本文章查看计数
            base.ExecuteNonQuery(String.Format(@"update blog_article set log_viewcount=log_viewcount+1 where log_id={0}", articleId));
        }

        /// <summary>
        /// 删除文章,包括引用此文的评论
        /// </summary>
        public override void DeleteArticle(int articleID)
        {
            // The category and author are read before anything is deleted, because the article row
            // is gone by the time UpdateArticleCount runs. Comments, trackbacks and tags that
            // point at the article are removed before the article itself.
            DbCommand dbCommand = db.GetSqlStringCommand(@"DECLARE @artCounter int,@catID int,@userID int
            SELECT @catID=log_catid,@userID=log_authorID FROM blog_article WHERE log_id=@articleID
            DELETE FROM blog_comment where log_id=@articleID
            DELETE FROM blog_Trackback where log_id=@articleID
            DELETE FROM blog_Tag where log_ID=@articleID
            DELETE FROM [dbo].[blog_Article] WHERE (([log_id] = @articleID))


            EXEC UpdateArticleCount
                @oldCatID= @catID,
	            @catID=@catID,
	            @authorID=@userID");
            db.AddInParameter(dbCommand, "articleID", DbType.Int32, articleID);

            db.ExecuteNonQuery(dbCommand);
            // The comment, user and trackback counters are recounted, as the Access provider does.
            UpdateGlobalCounter();
            // UpdateUserCounter recounts every user, not only the article's author, so the cost of
            // this call grows with the number of users.
            UpdateUserCounter();
            // counterTrackback is rebuilt from the table because the batch above deleted the
            // article's trackbacks.
            db.ExecuteNonQuery(db.GetSqlStringCommand(@"UPDATE blog_Settings SET set_value0=(SELECT COUNT(tb_id) FROM blog_Trackback)
            WHERE set_name='counterTrackback'"));
        }

        /// <summary>
        /// 取得指定的分类下的文章数
        /// </summary>
        public override int GetArticleCategoryCount(int catID)
        {
            string sql = "SELECT COUNT(log_id) FROM blog_Article";
            // A catID of 0 or less counts articles in every category. The parameter is still
            // added, but the unfiltered query does not use it.
            if (catID > 0)
            {
                sql += " WHERE log_catID=@catID";
            }

                      DbCommand dbCommand = db.GetSqlStringCommand(sql);

                      db.AddInParameter(dbCommand, "catID", DbType.Int32, catID);
                     return   Convert.ToInt32(db.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// 取文章归档(按月)
        /// </summary>
        public override IList<Archive> GetArticleMonthArchive()
        {
            // Day is always 1 because the archive groups by month. Months with no articles produce
            // no row.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT Month(log_posttime) AS [Month]
	            , Year(log_posttime) AS [Year]
	            , 1 AS Day, Count(log_id) AS [Count] 
            FROM [dbo].[blog_article] 
            GROUP BY Year(log_posttime), Month(log_posttime) ORDER BY [Year] DESC, [Month] DESC");

            IList<Archive> archList = new List<Archive>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // Each row carries the aliased Year, Month, Day and Count columns, and the
                    // rows come newest month first.
                    Archive arch = CommonDataProvider.PopulateArchiveFromIDataReader(dr);
                    archList.Add(arch);
                }
            }

            return archList;
        }

        /// <summary>
        /// 按年月取得全部文章
        /// </summary>
        public override IList<Article> GetAllArticleByMonth(int year, int month)
        {
            // The month is matched by calendar parts of log_postTime, and the rows come back
            // unsorted.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT  *
            FROM blog_Article WHERE Year(log_postTime) = @year
	            AND Month(log_postTime) = @month");

            db.AddInParameter(dbCommand, "year", DbType.Int32, year);
            db.AddInParameter(dbCommand, "month", DbType.Int32, month);

            IList<Article> artList = new List<Article>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {

                while (dr.Read())
                {
                    Article art = CommonDataProvider.PopulateNoCatArticleFromIDataReader(dr);
                    artList.Add(art);
                }
            }
            return artList;
        }

        /// <summary>
        /// 取得上下篇文章的ID
        /// </summary>
        public override IList<ArticleLink> GetPreviousAndNextArticle(int articleID)
        {
           // The GetArticle_PreviousNext procedure returns the neighbouring articles, one
           // ArticleLink per row.
           DbCommand dbCommand = db.GetStoredProcCommand("GetArticle_PreviousNext");
           db.AddInParameter(dbCommand, "articleID", DbType.Int32, articleID);
            IList<ArticleLink> artList = new List<ArticleLink>();

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read()) 
                {
                    ArticleLink artLink = CommonDataProvider.PopulateArticleLinkFromIDataReader(dr);
                    artList.Add(artLink);
                }
            }
            return artList;
        }
        #endregion

        #region IDataProvider 成员

        /// <summary>
        /// 取得用户组的属性信息集合
        /// </summary>
        public override IList<UserGroup> GetUserGroup()
        {
            // Returns all user groups in server order.
            DbCommand dbCommand = db.GetSqlStringCommand("SELECT group_id, group_name, group_rights FROM dbo.blog_UserGroup");
            IList<UserGroup> groupCollection = new List<UserGroup>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    UserGroup group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                    groupCollection.Add(group);
                }
            }
            return groupCollection;
        }
        /// <summary>
        /// 插入用户组
        /// </summary>
        public override int InsertUserGroup(UserGroup group)
        {
            // The new group id is returned through @group_ID, filled from @@IDENTITY right after
            // the insert.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_UserGroup] ([group_name], [group_rights]) VALUES (@group_name, @group_rights);
            SELECT @group_ID=@@IDENTITY");

            db.AddInParameter(dbCommand, "group_Name", DbType.String, group.Name);
            db.AddInParameter(dbCommand, "group_Rights", DbType.String, group.Rights);
            db.AddOutParameter(dbCommand, "group_ID", DbType.Int32, 10);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@group_ID"));
        }
        /// <summary>
        /// 更新用户组
        /// </summary>
        public override void UpdateUserGroup(UserGroup group)
        {
            // Overwrites the name and rights of the group with GroupID. An unknown id changes
            // nothing.
            DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE [dbo].[blog_UserGroup] SET 
            [group_name] = @group_name, [group_rights] = @group_rights WHERE (([group_id] = @group_id))");

            db.AddInParameter(dbCommand, "group_Id", DbType.String, group.GroupID);
            db.AddInParameter(dbCommand, "group_Name", DbType.String, group.Name);
            db.AddInParameter(dbCommand, "group_Rights", DbType.String, group.Rights);
            db.ExecuteNonQuery(dbCommand);
        }
        /// <summary>
        /// 取用户组的属性
        /// </summary>
        public override UserGroup GetUserGroupByID(int groupID)
        {
            // Returns one group by group_id, or null when there is none.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT   group_id, group_name, group_rights
            FROM      blog_UserGroup
            WHERE   (group_id = @group_id)");

            db.AddInParameter(dbCommand, "group_id", DbType.Int32, groupID);

            UserGroup group = null;
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                if (dr.Read())
                {
                    group = CommonDataProvider.PopulateUserGroupFromIDataReader(dr);
                }
            }
            return group;
        }

        /// <summary>
        /// 删除用户组
        /// </summary>
        public override void DeleteUserGroup(int groupID)
        {
            // Users of the group are deleted before the group itself, so no user is left pointing
            // at a missing group.
            DbCommand dbCommand = db.GetSqlStringCommand(@"DELETE FROM [dbo].[blog_User] WHERE (([user_groupID] = @group_id))
            DELETE FROM [dbo].[blog_UserGroup] WHERE (([group_id] = @group_id))");
            // This batch leaves counterUser unchanged. UpdateGlobalCounter and
            // CleanInactiveUserAccount are the methods here that rebuild it from blog_User.
            db.AddInParameter(dbCommand, "group_Id", DbType.String, groupID);

            db.ExecuteNonQuery(dbCommand);
        }
        #endregion
        #region IVisitorRecordDao 成员

        /// <summary>
        /// 取得访客列表 
        /// </summary>
        public override IList<VisitorRecord> GetVisitorRecord()
        {
            //对这个属性的取得使用了top(取前一百条),以过滤数据.
            DbCommand dbCommand = db.GetSqlStringCommand(@"SELECT top 100 vr_id, vr_ip, vr_os, vr_browser, vr_time, vr_referer, vr_target FROM dbo.blog_VisitorRecord");
            // With no ORDER BY, the server decides which hundred rows come back, and they are not
            // necessarily the newest.
            IList<VisitorRecord> visitors = new List<VisitorRecord>();
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    VisitorRecord visitor = CommonDataProvider.PopulateVisitorRecordFromIDataReader(dr);
                    visitors.Add(visitor);
                }
            }

            return visitors;
        }

        public override void InsertVisitorRecord(VisitorRecord visitor)
        {
            // Every visit becomes a new row. CleanVisitorCounter is what empties the table.
            DbCommand dbCommand = db.GetSqlStringCommand(@"INSERT INTO [dbo].[blog_VisitorRecord] ([vr_ip], [vr_os], [vr_browser], [vr_time], [vr_referer], [vr_target]) VALUES (@vr_ip, @vr_os, @vr_browser, @vr_time, @vr_referer, @vr_target)");

            db.AddInParameter(dbCommand, "vr_ip", DbType.String, visitor.IP);
            db.AddInParameter(dbCommand, "vr_os", DbType.String, visitor.OS);
            db.AddInParameter(dbCommand, "vr_browser", DbType.String, visitor.Browser);
            db.AddInParameter(dbCommand, "vr_time", DbType.DateTime, visitor.Time);
            db.AddInParameter(dbCommand, "vr_referer", DbType.String, visitor.Referer);
            db.AddInParameter(dbCommand, "vr_target", DbType.String, visitor.Target);

            db.ExecuteNonQuery(dbCommand);
        }
        #endregion
    }
}
