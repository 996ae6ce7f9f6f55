/*
 * Each public method builds one entity from the row the reader is already on, so the caller must
 * have called Read first. Column values pass through four private readers that map DBNull to 0,
 * empty string, false or DateTime.MinValue, while a column missing from the result is not
 * defaulted. Joined parts of a row, such as a category, article fields or a group name, are filled
 * only when HasColumn finds a marker column, so one mapper serves queries with and without the
 * join. The row count of a paged query is read last, from a second result set.
 */
using System;
using System.Data;
using WELLEVAN.Entity;

namespace WELLEVAN.Data
{
    /// <summary>
    /// 把查询结果的当前行填充为实体, 两个数据提供者共用.
    /// 数值一律用 Convert 读取 (SQLite 返回 Int64), DBNull 读作默认值.
    /// </summary>
    public static class CommonDataProvider
    {
        #region 读取列

        /// <summary>
        /// Scans every column name on each call, so each optional part costs one pass over the
        /// row's columns.
        /// </summary>
        private static bool HasColumn(IDataRecord dr, string name)
        {
            for (int i = 0; i < dr.FieldCount; i++)
            {
                // Ignoring case lets a column reported as CAT_ID still match cat_id.
                if (string.Equals(dr.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static int GetInt(IDataRecord dr, string name)
        {
            // Reads by name; only DBNull is replaced, so the column itself must be in the result.
            object value = dr[name];
            // Convert.ToInt32 rounds fractional values to the nearest even integer and throws
            // OverflowException above 2147483647, e.g. for a large Int64.
            return value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        private static string GetString(IDataRecord dr, string name)
        {
            object value = dr[name];
            // DBNull gives string.Empty rather than null, so mapped text fields are empty when the
            // column has no value.
            return value == DBNull.Value ? string.Empty : Convert.ToString(value);
        }

        private static bool GetBool(IDataRecord dr, string name)
        {
            object value = dr[name];
            // DBNull short-circuits to false; numbers convert as nonzero is true, so 0 and 1 work,
            // and strings must read True or False, else FormatException.
            return value != DBNull.Value && Convert.ToBoolean(value);
        }

        private static DateTime GetDate(IDataRecord dr, string name)
        {
            object value = dr[name];
            // DBNull becomes DateTime.MinValue; text is parsed with the current culture.
            return value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        #endregion

        #region 日志

        /// <summary>
        /// Shared by all three article mappers, so every log_* column listed here must appear in
        /// any article query.
        /// </summary>
        private static Article PopulateArticle(IDataReader dr)
        {
            Article art = new Article();
            art.ArticleID = GetInt(dr, "log_id");
            art.CategoryID = GetInt(dr, "log_catID");
            art.Title = GetString(dr, "log_title");
            art.AuthorID = GetInt(dr, "log_authorID");
            art.Author = GetString(dr, "log_author");
            art.EditMark = GetString(dr, "log_editMark");
            art.TrackbackURL = GetString(dr, "log_trackbackURL");
            art.Content0 = GetString(dr, "log_content0");
            art.Content1 = GetString(dr, "log_content1");
            // Mode holds the visibility values 1 to 4 offered by ModeDropDownList.
            art.Mode = GetInt(dr, "log_mode");
            art.Locked = GetBool(dr, "log_locked");
            art.Selected = GetBool(dr, "log_selected");
            art.UbbFlags = GetString(dr, "log_ubbFlags");
            art.PostTime = GetDate(dr, "log_postTime");
            art.IP = GetString(dr, "log_ip");
            art.CommentCount = GetInt(dr, "log_commentCount");
            art.ViewCount = GetInt(dr, "log_viewCount");
            art.TrackBackCount = GetInt(dr, "log_trackbackCount");
            art.IsTop = GetBool(dr, "log_istop");
            art.EnableInRss = GetBool(dr, "log_enableRss");
            return art;
        }

        /// <summary>
        /// 日志行, 不含分类
        /// </summary>
        public static Article PopulateNoCatArticleFromIDataReader(IDataReader dr)
        {
            // Category stays unset even when the row contains category columns.
            return PopulateArticle(dr);
        }

        /// <summary>
        /// 日志行, 联接了分类 (cat.*) 时同时填充分类
        /// </summary>
        public static Article PopulateArticleFromIDataReader(IDataReader dr)
        {
            Article art = PopulateArticle(dr);
            // cat_id marks the category join; without it Category keeps its default.
            if (HasColumn(dr, "cat_id"))
            {
                art.Category = PopulateCategoryFromIDataReader(dr);
            }
            return art;
        }

        /// <summary>
        /// 日志详细 (含置顶、评论数等), 联接了分类时同时填充分类
        /// </summary>
        public static Article PopulateTopAndCommentArticleFromIDataReader(IDataReader dr)
        {
            // The top flag and counts are already read by PopulateArticle, so this delegates
            // unchanged.
            return PopulateArticleFromIDataReader(dr);
        }

        public static ArticleLink PopulateArticleLinkFromIDataReader(IDataReader dr)
        {
            ArticleLink link = new ArticleLink();
            // Only three columns are read, so a link query can select just log_id, log_title and
            // log_postTime.
            link.Id = GetInt(dr, "log_id");
            link.Title = GetString(dr, "log_title");
            link.PostTime = GetDate(dr, "log_postTime");
            return link;
        }

        /// <summary>
        /// 月份归档: 列 Year, Month, Day, Count
        /// </summary>
        public static Archive PopulateArchiveFromIDataReader(IDataReader dr)
        {
            Archive archive = new Archive();
            // A DBNull in Year, Month or Day reads as 0, and the DateTime constructor then throws
            // ArgumentOutOfRangeException, so all three must hold a valid date.
            archive.Date = new DateTime(GetInt(dr, "Year"), GetInt(dr, "Month"), GetInt(dr, "Day"));
            archive.Count = GetInt(dr, "Count");
            return archive;
        }

        #endregion

        public static Category PopulateCategoryFromIDataReader(IDataReader dr)
        {
            Category cat = new Category();
            // cat_id is read here too, so this mapper also works on rows that join categories to
            // articles or comments.
            cat.CategoryID = GetInt(dr, "cat_id");
            cat.Name = GetString(dr, "cat_name");
            cat.Order = GetInt(dr, "cat_order");
            cat.ArticleCount = GetInt(dr, "cat_articleCount");
            // Hidden and Locked read false when their columns are DBNull.
            cat.Hidden = GetBool(dr, "cat_hidden");
            cat.Locked = GetBool(dr, "cat_locked");
            return cat;
        }

        /// <summary>
        /// 评论行. 联接了日志 (log_title 等) 或分类 (cat_hidden) 时一并填充 Article.
        /// </summary>
        public static Comment PopulateCommentFromIDataReader(IDataReader dr)
        {
            Comment comm = new Comment();
            comm.CommentID = GetInt(dr, "comm_id");
            comm.LogID = GetInt(dr, "log_id");
            comm.Content = GetString(dr, "comm_content");
            comm.AuthorID = GetInt(dr, "comm_authorID");
            comm.Author = GetString(dr, "comm_author");
            comm.EditMark = GetString(dr, "comm_editMark");
            comm.Hidden = GetBool(dr, "comm_hidden");
            comm.UbbFlags = GetString(dr, "comm_ubbFlags");
            comm.PostTime = GetDate(dr, "comm_postTime");
            comm.IP = GetString(dr, "comm_ip");

            // An Article is attached on every path, holding at least the log ID, so comm.Article
            // is never null after this method.
            comm.Article = new Article();
            comm.Article.ArticleID = comm.LogID;
            // log_title marks the article join; only category, title, author ID and mode are then
            // read, and other article fields stay default.
            if (HasColumn(dr, "log_title"))
            {
                comm.Article.CategoryID = GetInt(dr, "log_catID");
                comm.Article.Title = GetString(dr, "log_title");
                comm.Article.AuthorID = GetInt(dr, "log_authorID");
                comm.Article.Mode = GetInt(dr, "log_mode");
            }
            // cat_hidden is the marker, but PopulateCategoryFromIDataReader reads all six cat_*
            // columns, so each must be present.
            if (HasColumn(dr, "cat_hidden"))
            {
                comm.Article.Category = PopulateCategoryFromIDataReader(dr);
            }
            return comm;
        }

        public static TrackBack PopulateTrackBackFromIDataReader(IDataReader dr)
        {
            TrackBack tb = new TrackBack();
            tb.ID = GetInt(dr, "tb_id");
            tb.LogID = GetInt(dr, "log_id");
            tb.Url = GetString(dr, "tb_url");
            tb.Title = GetString(dr, "tb_title");
            tb.BlogName = GetString(dr, "tb_blog");
            tb.Excerpt = GetString(dr, "tb_excerpt");
            tb.Time = GetDate(dr, "tb_time");
            tb.IP = GetString(dr, "tb_ip");
            // Only the ID is set on the attached Article; this mapper reads no article columns.
            tb.Article = new Article();
            tb.Article.ArticleID = tb.LogID;
            return tb;
        }

        public static GuestBook PopulateGuestBookFromIDataReader(IDataReader dr)
        {
            GuestBook gb = new GuestBook();
            gb.GuestBookID = GetInt(dr, "gb_id");
            gb.UserName = GetString(dr, "gb_username");
            gb.UserID = GetInt(dr, "gb_userID");
            gb.Content = GetString(dr, "gb_content");
            gb.EditMark = GetString(dr, "gb_editMark");
            gb.UbbFlags = GetString(dr, "gb_ubbFlags");
            gb.PostTime = GetDate(dr, "gb_postTime");
            // Without a reply the DBNull reply columns give empty strings, and ReplyTime gives
            // DateTime.MinValue.
            gb.ReplyUserName = GetString(dr, "gb_replyUsername");
            gb.Reply = GetString(dr, "gb_reply");
            gb.ReplyTime = GetDate(dr, "gb_replyTime");
            gb.Hidden = GetBool(dr, "gb_hidden");
            gb.IP = GetString(dr, "gb_ip");
            return gb;
        }

        #region 用户

        /// <summary>
        /// 用户行 (blog_User.* 联接用户组时带 groupName)
        /// </summary>
        public static User PopulateUserFromIDataReader(IDataReader dr)
        {
            User user = new User();
            user.UserID = GetInt(dr, "user_id");
            user.UserName = GetString(dr, "user_name");
            user.Password = GetString(dr, "user_password");
            user.Salt = GetString(dr, "user_salt");
            user.GroupID = GetInt(dr, "user_groupID");
            user.Gender = GetInt(dr, "user_gender");
            user.Email = GetString(dr, "user_email");
            user.HideEmail = GetBool(dr, "user_hideEmail");
            user.Homepage = GetString(dr, "user_homepage");
            user.ArticleCount = GetInt(dr, "user_articleCount");
            user.CommentCount = GetInt(dr, "user_commentCount");
            user.LastVisit = GetDate(dr, "user_lastVisit");
            user.IP = GetString(dr, "user_ip");
            // groupName appears only when the query joins the group; otherwise GroupName keeps its
            // default.
            if (HasColumn(dr, "groupName"))
            {
                user.GroupName = GetString(dr, "groupName");
            }
            return user;
        }

        /// <summary>
        /// 查看和编辑用户资料用的用户行
        /// </summary>
        public static User PopulateUserViewAndEditFromIDataReader(IDataReader dr)
        {
            // Reads the same columns as PopulateUserFromIDataReader.
            return PopulateUserFromIDataReader(dr);
        }

        public static UserGroup PopulateUserGroupFromIDataReader(IDataReader dr)
        {
            UserGroup group = new UserGroup();
            group.GroupID = GetInt(dr, "group_id");
            group.Name = GetString(dr, "group_name");
            // Rights is kept as the raw group_rights string.
            group.Rights = GetString(dr, "group_rights");
            return group;
        }

        #endregion

        public static Setting PopulateSettingFromIDataReader(IDataReader dr)
        {
            Setting set = new Setting();
            set.Name = GetString(dr, "set_name");
            set.Type = GetInt(dr, "set_type");
            // Every setting carries both parts; BlogInfo reads Value0 for numbers and switches and
            // Value1 for text.
            set.Value0 = GetInt(dr, "set_value0");
            set.Value1 = GetString(dr, "set_value1");
            return set;
        }

        public static Widget PopulateWidgetFromIDataReader(IDataReader dr)
        {
            Widget widget = new Widget();
            // The ID column is widgetID, while the other widget columns use the widget_ prefix.
            widget.WidgetID = GetInt(dr, "widgetID");
            widget.Name = GetString(dr, "widget_Name");
            widget.Title = GetString(dr, "widget_Title");
            widget.Hidden = GetBool(dr, "widget_Hidden");
            widget.Type = GetInt(dr, "widget_Type");
            widget.Order = GetInt(dr, "widget_Order");
            widget.Rate = GetInt(dr, "widget_Rate");
            widget.InstallTime = GetDate(dr, "widget_InstallTime");
            widget.IsInstall = GetBool(dr, "widget_IsInstall");
            widget.Content = GetString(dr, "widget_Content");
            return widget;
        }

        public static Smile PopulateSmileFromIDataReader(IDataReader dr)
        {
            Smile sm = new Smile();
            sm.SmID = GetInt(dr, "sm_id");
            sm.Image = GetString(dr, "sm_image");
            sm.Code = GetString(dr, "sm_code");
            return sm;
        }

        public static FriendLink PopulateFriendLinkFromIDataReader(IDataReader dr)
        {
            FriendLink link = new FriendLink();
            link.LinkID = GetInt(dr, "link_ID");
            link.LinkName = GetString(dr, "link_Name");
            link.LinkURL = GetString(dr, "link_Url");
            // LinkLogo is read from the link_Image column.
            link.LinkLogo = GetString(dr, "link_Image");
            link.IsMain = GetBool(dr, "link_IsMain");
            link.LinkOrder = GetInt(dr, "link_Order");
            link.IsArrow = GetBool(dr, "link_IsArrow");
            return link;
        }

        public static ExtensionLink PopulateExtensionLinkFromIDataReader(IDataReader dr)
        {
            ExtensionLink link = new ExtensionLink();
            // These columns have no prefix, and LinkID and Order come from linkID and orderID.
            link.LinkID = GetInt(dr, "linkID");
            link.LinkName = GetString(dr, "Name");
            link.LinkURL = GetString(dr, "Url");
            link.Extensions = GetString(dr, "Extensions");
            link.Type = GetInt(dr, "Type");
            link.Order = GetInt(dr, "orderID");
            return link;
        }

        /// <summary>
        /// 方法名沿用调用处的拼写
        /// </summary>
        public static WordFilter PopulateWrodFilterFromIDataReader(IDataReader dr)
        {
            WordFilter item = new WordFilter();
            item.WordFilterID = GetInt(dr, "wf_id");
            // wf_mode is read as int and narrowed; Convert.ToByte throws OverflowException for
            // values outside 0 to 255, and DBNull gives 0.
            item.Mode = Convert.ToByte(GetInt(dr, "wf_mode"));
            item.Text = GetString(dr, "wf_text");
            item.Replace = GetString(dr, "wf_replace");
            item.RegExp = GetBool(dr, "wf_regExp");
            return item;
        }

        public static VisitorRecord PopulateVisitorRecordFromIDataReader(IDataReader dr)
        {
            VisitorRecord record = new VisitorRecord();
            // Visitor records map the vr_* columns one to one, with DBNull as empty text or
            // MinValue.
            record.IP = GetString(dr, "vr_ip");
            record.OS = GetString(dr, "vr_os");
            record.Browser = GetString(dr, "vr_browser");
            record.Time = GetDate(dr, "vr_time");
            record.Referer = GetString(dr, "vr_referer");
            record.Target = GetString(dr, "vr_target");
            return record;
        }

        /// <summary>
        /// 读完数据行后, 从下一个结果集 (SELECT COUNT(...) AS TotalRecords) 读取总记录数
        /// </summary>
        public static int PopulateTotalRecordsFromIDataReader(IDataReader dr)
        {
            // NextResult skips any unread rows of the current set, so this must run after the data
            // rows were mapped; no second set or an empty one gives 0.
            if (dr.NextResult() && dr.Read())
            {
                // The count is read by position, so the column's alias does not matter.
                object value = dr[0];
                return value == DBNull.Value ? 0 : Convert.ToInt32(value);
            }
            return 0;
        }
    }
}
