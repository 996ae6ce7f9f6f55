/*
 * Copies the contents of an old Access blog database (opened through the Jet OLEDB provider) into
 * a SQL Server database. Each Tran method opens a data reader on AccessDb and, for every row,
 * builds a parameterized insert or update on SqlDb. Most inserts wrap the statement in SET
 * IDENTITY_INSERT so the old row ids become the new primary keys, which keeps links such as
 * comment-to-article ids intact. The Tran methods reach the databases only through AccessDb and
 * SqlDb, and only the two-argument constructor sets those. TranTag needs the Access tag table
 * first: GetTagList loads it into memory before the article rows are read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using WELLEVAN.Entity;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Web;
using System.Configuration;

namespace WELLEVAN.Install
{
    public class PjBlogDataTran
    {

        /// <summary>
        /// Access数据库连接
        /// </summary>
        OleDbConnection _dataSouce;

        /// <summary>
        /// sql连接字符串
        /// </summary>
        string _sqldataSouce;

        /// <summary>
        /// 旧db的oledbstring字符串
        /// </summary>
        string _oldedbdataSouceString;

        /// <summary>
        /// Set only by the two-argument constructor. The parameterless constructor leaves both
        /// null, and every Tran method reads the databases through the AccessDb and SqlDb
        /// properties that return them.
        /// </summary>
        GenericDatabase _accessDb;
        SqlDatabase _sqlDb;

        /// <summary>
        /// 旧db的oleDb数据库连接
        /// </summary>
        public OleDbConnection AccessConn
        {
            // Stores the connection object as given. No Tran method reads it, because they all go
            // through AccessDb.
            set
            {
                _dataSouce = value;
            }
            get
            {

                return _dataSouce;
            }
        }

        /// <summary>
        /// 获取sql数据库连接字符串
        /// </summary>
        public string SqlConnectionString
        {
            get
            {
                return _sqldataSouce;
            }
            set
            {
                _sqldataSouce = value;
            }
        }

        /// <summary>
        /// 获取旧的数据库连接
        /// </summary>
        public string OldDbConnectionString
        {
            get
            {
                return _oldedbdataSouceString;
            }
            set
            {
                _oldedbdataSouceString = value;
            }
        }

        /// <summary>
        /// Must run inside an ASP.NET request, because HttpContext.Current supplies Server.MapPath.
        /// The .mdb path is resolved against the current request, and the SQL connection string
        /// comes from the "WELLEVANConnectionString" entry in the config file. The
        /// ConfigurationManager indexer returns null for a missing name, so a missing entry throws
        /// here.
        /// </summary>
        public PjBlogDataTran()
        {

            string mdbpath = HttpContext.Current.Server.MapPath("App_Data/PBLog22.mdb");
            _sqldataSouce = ConfigurationManager.ConnectionStrings["WELLEVANConnectionString"].ConnectionString;
            // Only builds the OleDbConnection; nothing here opens it or creates the Enterprise
            // Library database objects.
            _dataSouce = CteateOleDbSource(mdbpath);
            _oldedbdataSouceString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;data source={0}", mdbpath);
        }


        /// <summary>
        /// oledbPath is the file path of the Access database and becomes the Jet "data source".
        /// conn is passed unchanged to SqlDatabase. These two objects are the ones every migration
        /// method reads from and writes to.
        /// </summary>
        public PjBlogDataTran(string oledbPath, string conn)
        {
            _oldedbdataSouceString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;data source={0}", oledbPath);
            // GenericDatabase with the OleDb factory lets the Access side use the same Enterprise
            // Library command and reader calls as the SQL side.
            _accessDb = new GenericDatabase(_oldedbdataSouceString, OleDbFactory.Instance);
            _sqlDb = new SqlDatabase(conn);
        }


        /// <summary>
        /// 建立数据库连接
        /// </summary>
        /// <param name="path">绝对路径</param>
        /// <returns></returns>
        public OleDbConnection CteateOleDbSource(string path)
        {
            // The path is joined into the connection string as is. It is not quoted, so it goes to
            // the Jet provider exactly as given.
            string conString = "Provider=Microsoft.Jet.OLEDB.4.0;data source=" + path;

            // Returns an unopened connection, and the caller owns it.
            return new OleDbConnection(conString);
        }

        public GenericDatabase AccessDb
        {
            get
            {
                return _accessDb;
            }
        }

        public SqlDatabase SqlDb
        {
            get
            {
                return _sqlDb;
            }
        }

        #region M_数据迁移逻辑

        /// <summary>
        /// 数据迁移Smile
        /// </summary>
        public void TranSmiles()
        {
            // Reads the whole smilies table. Each row is written to SQL Server while the Access
            // reader is still open; this works because the reader and the insert run on separate
            // connections.
            DbCommand query = AccessDb.GetSqlStringCommand("select * from blog_Smilies");
            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                while (dr.Read())
                {
                    int sm_ID = Convert.ToInt32(dr["sm_ID"].ToString());
                    string sm_image = dr["sm_image"].ToString();
                    string sm_text = dr["sm_text"].ToString();

                    // The id is formatted into the SQL text as an integer, and the image and code
                    // text go in as parameters. sm_text from Access is stored in the sm_code
                    // column.
                    DbCommand ins = SqlDb.GetSqlStringCommand(
                        string.Format(@"
                   SET IDENTITY_INSERT blog_smilies on;
                   insert into blog_smilies (sm_id,sm_image,sm_code) values({0},@sm_image,@sm_code)",
                        sm_ID));
                    SqlDb.AddInParameter(ins, "sm_image", System.Data.DbType.String, sm_image);
                    SqlDb.AddInParameter(ins, "sm_code", System.Data.DbType.String, sm_text);

                    SqlDb.ExecuteNonQuery(ins);
                }


            }
        }



        /// <summary>
        /// 文章分类
        /// </summary>
        public void TranCategory()
        {
            DbCommand query = AccessDb.GetSqlStringCommand("select * from blog_category");
            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                while (dr.Read())
                {
                    // Only categories whose cate_url is empty are copied. Categories with a URL
                    // are skipped completely, and their ids do not appear in SQL Server. A DBNull
                    // cate_url becomes an empty string through ToString, so it also counts as
                    // empty.
                    if (string.IsNullOrEmpty(dr["cate_url"].ToString()))
                    {
                        int cate_id = Convert.ToInt32(dr["cate_id"].ToString());
                        string cate_name = dr["cate_name"].ToString();
                        int cate_order = Convert.ToInt32(dr["cate_order"].ToString());
                        // Convert.ToBoolean parses the "True"/"False" text that an Access yes/no
                        // value gives through ToString. An empty or null field throws
                        // FormatException and ends the migration at that row.
                        bool cate_lock = Convert.ToBoolean(dr["cate_lock"].ToString());
                        int cate_count = Convert.ToInt32(dr["cate_count"].ToString());
                      // Numeric values are formatted straight into the SQL. cat_hidden is always
                      // written as 1, and cat_locked is the lock flag turned into 0 or 1 by
                      // BooleanToInt. For example, cate_id 5, cate_order 2, cate_count 10 and an
                      // unlocked category produce VALUES (5,@cat_name,2, 10,1,0).
                      DbCommand ins = SqlDb.GetSqlStringCommand(string.Format(@"
            SET IDENTITY_INSERT blog_Category on;
            INSERT INTO [dbo].[blog_Category] 
            ([cat_id],[cat_name], [cat_order], [cat_articleCount], [cat_hidden], [cat_locked]) 
            VALUES 
            ({0},@cat_name,{1}, {2},{3},{4});
            SET IDENTITY_INSERT blog_Category off;", cate_id, cate_order, cate_count, 1, BooleanToInt(cate_lock)));
                      SqlDb.AddInParameter(ins, "cat_name", System.Data.DbType.String, cate_name);

                    SqlDb.ExecuteNonQuery(ins);

                    }
                }


            }
        }

        /// <summary>
        /// 评论
        /// </summary>
        public void TranComment()
        {
            DbCommand query = AccessDb.GetSqlStringCommand("select * from blog_comment");
            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                while (dr.Read())
                {


                    // Every value, the comment id included, goes in as a parameter. The identity
                    // setting is switched on and off in the same batch as the insert.
                    DbCommand ins = SqlDb.GetSqlStringCommand(@"
            SET IDENTITY_INSERT blog_Comment on;
            INSERT INTO [blog_Comment] 
            ([comm_id],[log_id], [comm_content], [comm_authorID], [comm_author], 
            [comm_editMark], [comm_hidden], [comm_ubbFlags], [comm_postTime], [comm_ip]) 
            VALUES (@comm_id,@logID, @content, @authorID, @author, @editMark, @hidden, @ubbFlags, @postTime, @ip);
            SET IDENTITY_INSERT blog_Comment off");

                    SqlDb.AddInParameter(ins, "comm_id", System.Data.DbType.Int32, Convert.ToInt32(dr["comm_id"].ToString()));
                    // blog_id in the Access comment row is the article id. It is stored in log_id
                    // so the comment keeps pointing at the article that TranArticle migrates under
                    // the same id.
                    SqlDb.AddInParameter(ins, "logID", System.Data.DbType.Int32, Convert.ToInt32(dr["blog_id"].ToString()));
                    SqlDb.AddInParameter(ins, "content", System.Data.DbType.String, dr["comm_content"].ToString());
                    // Comments take a fixed author id of 0, an empty edit mark and hidden = false.
                    // Only the author name, content, post time and IP come from the Access row.
                    SqlDb.AddInParameter(ins, "authorID", System.Data.DbType.Int32, 0);
                    SqlDb.AddInParameter(ins, "author", System.Data.DbType.String, dr["comm_author"].ToString());
                    SqlDb.AddInParameter(ins, "editMark", System.Data.DbType.String, string.Empty);
                    SqlDb.AddInParameter(ins, "hidden", System.Data.DbType.Boolean, false);
                    SqlDb.AddInParameter(ins, "ubbFlags", System.Data.DbType.Int32, "111111");
                    // Convert.ToDateTime parses the text form of the Access date using the current
                    // culture. An empty value throws and stops the loop.
                    SqlDb.AddInParameter(ins, "postTime", System.Data.DbType.DateTime, Convert.ToDateTime(dr["comm_posttime"].ToString()));
                    SqlDb.AddInParameter(ins, "ip", System.Data.DbType.String, dr["comm_postip"].ToString());
                    SqlDb.ExecuteNonQuery(ins);
                    
                }
            }
        }

        /// <summary>
        /// 留言簿
        /// </summary>
        public void TranGuestBook()
        {
            DbCommand query = AccessDb.GetSqlStringCommand("select * from blog_book");
            // db and SqlDb are the same object, so the ExecuteNonQuery call on SqlDb further down
            // runs on the same database as the commands built through db.
            Database db = SqlDb;
            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                while (dr.Read())
                {
                    // The DateTime.Now value is always replaced by one of the two branches below.
                    // When the reply time is empty the post time is used instead, so an entry with
                    // no reply gets replyTime equal to postTime.
                    DateTime replyTime = DateTime.Now;
                    if (string.IsNullOrEmpty(dr["book_replyTime"].ToString()))
                    {
                        replyTime = Convert.ToDateTime(dr["book_postTime"].ToString());
                    }
                    else
                    {
                        replyTime = Convert.ToDateTime(dr["book_replyTime"].ToString());
                    }

                    DbCommand ins = db.GetSqlStringCommand(@"
            SET IDENTITY_INSERT Guestbook on;
            INSERT INTO [Guestbook] 
            ([gb_id],[gb_username], [gb_userID], 
            [gb_content], [gb_editMark], [gb_ubbFlags], [gb_postTime], [gb_replyUsername], 
            [gb_reply], [gb_replyTime], [gb_hidden], [gb_ip]) VALUES 
            (@gbId,@username, @userID, @content, @editMark, @ubbFlags, @postTime, 
            @replyUsername, @reply, @replyTime, @hidden, @ip)
            SET IDENTITY_INSERT Guestbook off");
                    
                    // book_id is parsed with int.Parse, so a non-numeric or empty id throws
                    // FormatException before the insert.
                    db.AddInParameter(ins, "gbId", System.Data.DbType.String, int.Parse(dr["book_id"].ToString()));
                    db.AddInParameter(ins, "userName",System.Data.DbType.String, dr["book_messager"].ToString());
                    db.AddInParameter(ins, "userID", System.Data.DbType.Int32,0);
                    db.AddInParameter(ins, "content",System.Data.DbType.String, dr["book_content"].ToString());
                    db.AddInParameter(ins, "editMark",System.Data.DbType.String, string.Empty);
                    db.AddInParameter(ins, "ubbFlags", System.Data.DbType.String, "111111");
                    db.AddInParameter(ins, "postTime",System.Data.DbType.DateTime, Convert.ToDateTime(dr["book_postTime"].ToString()));
                    db.AddInParameter(ins, "replyUserName",System.Data.DbType.String, dr["book_replyAuthor"].ToString());
                    // A null or empty reply is stored as an empty string. DBNull becomes an empty
                    // string through ToString anyway, so both branches give the same result for a
                    // missing reply.
                    db.AddInParameter(ins, "reply", System.Data.DbType.String, string.IsNullOrEmpty(dr["book_reply"].ToString())?string.Empty:dr["book_reply"].ToString());
                    db.AddInParameter(ins, "replyTime",System.Data.DbType.DateTime, replyTime);
                    // book_HiddenReply decides the hidden flag of the whole guestbook row.
                    db.AddInParameter(ins, "hidden", System.Data.DbType.Boolean, Convert.ToBoolean(dr["book_HiddenReply"].ToString()));
                    db.AddInParameter(ins, "ip", System.Data.DbType.String, dr["book_ip"].ToString());
                    SqlDb.ExecuteNonQuery(ins);
                }
            }

        }

        /// <summary>
        /// 用户
        /// </summary>
        public void TranUser()
        {
            // Copies member rows with their ids, names, passwords, salts and hash keys as stored
            // in Access. No value is re-encoded on the way.
            DbCommand query = AccessDb.GetSqlStringCommand("select * from blog_member");
            Database db = SqlDb;
            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                while (dr.Read())
                {
                    DbCommand ins = db.GetSqlStringCommand(@"
            SET IDENTITY_INSERT blog_User on;
            INSERT INTO [blog_User] 
            ([user_id],[user_name], [user_password], 
            [user_salt], [user_groupID], [user_gender], [user_email], 
            [user_hideEmail], [user_homepage], [user_articleCount], 
            [user_commentCount], [user_lastVisit], [user_ip],[user_hashKey]) 
            VALUES 
            (@user_id,@user_name, @user_password, @user_salt, @user_groupID, @user_gender, 
            @user_email, @user_hideEmail, @user_homepage, 
            @user_articleCount, @user_commentCount, @user_lastVisit, @user_ip,@user_hashKey);
            SET IDENTITY_INSERT blog_User off;");

                    db.AddInParameter(ins, "user_id", System.Data.DbType.Int32,Convert.ToInt32(dr["mem_id"].ToString()));
                    db.AddInParameter(ins, "user_name", System.Data.DbType.String, dr["mem_name"].ToString());
                    db.AddInParameter(ins, "user_password", System.Data.DbType.String, dr["mem_password"].ToString());
                    db.AddInParameter(ins, "user_salt",System.Data.DbType.String, dr["mem_salt"].ToString());
                    string mem_Status = dr["mem_Status"].ToString();
                    // Members whose mem_Status is exactly "SupAdmin" (case-sensitive) get group id
                    // 1. Every other status, empty included, gets group id 3.
                    int groupid = 3;
                    if (mem_Status == "SupAdmin")
                    {
                        groupid = 1;
                    }
                    
                    db.AddInParameter(ins, "user_groupID",System.Data.DbType.Int32, groupid);
                    // mem_sex must be numeric text, because Convert.ToInt32 on an empty string
                    // throws FormatException.
                    db.AddInParameter(ins, "user_gender",System.Data.DbType.Int32, Convert.ToInt32(dr["mem_sex"].ToString()));
                    db.AddInParameter(ins, "user_email", System.Data.DbType.String, dr["mem_email"].ToString());
                    db.AddInParameter(ins, "user_hideEmail",System.Data.DbType.Boolean, Convert.ToBoolean(dr["mem_hideemail"].ToString()));
                    db.AddInParameter(ins, "user_homepage",System.Data.DbType.String, dr["mem_homepage"].ToString());
                    db.AddInParameter(ins, "user_articleCount",System.Data.DbType.Int32, Convert.ToInt32(dr["mem_PostLogs"].ToString()));
                    db.AddInParameter(ins, "user_commentCount", System.Data.DbType.Int32,Convert.ToInt32(dr["mem_PostComms"].ToString()));
                    // This value is passed as the string form of the Access date with
                    // DbType.DateTime. The provider turns it into a date when the command runs.
                    db.AddInParameter(ins, "user_lastVisit", System.Data.DbType.DateTime, dr["mem_lastvisit"].ToString());
                    db.AddInParameter(ins, "user_ip",System.Data.DbType.String, dr["mem_lastip"].ToString());
                    db.AddInParameter(ins, "user_hashKey",System.Data.DbType.String, dr["mem_hashKey"].ToString());
                    db.ExecuteNonQuery(ins);
                }
            }
        }


        /// <summary>
        /// 刨根问底
        /// </summary>
        public void TranTrackBack()
        {
            // Trackback rows keep their ids. blog_id maps to log_id, tb_site maps to tb_blog,
            // tb_Intro maps to tb_excerpt, and the IP is always empty.
            DbCommand query = AccessDb.GetSqlStringCommand("select * from blog_trackback");
            Database db = SqlDb;
            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                while (dr.Read())
                {
                    DbCommand ins = db.GetSqlStringCommand(@"
           SET IDENTITY_INSERT blog_Trackback on;
           INSERT INTO [blog_Trackback] 
           ([tb_id],[log_id], [tb_url], [tb_title], [tb_blog], [tb_excerpt], [tb_time], [tb_ip]) 
           VALUES (@tb_id,@log_id, @tb_url, @tb_title, @tb_blog, @tb_excerpt, @tb_time, @tb_ip)
           SET IDENTITY_INSERT blog_Trackback off;");

                    db.AddInParameter(ins, "tb_id",System.Data.DbType.Int32, Convert.ToInt32(dr["tb_id"].ToString()));
                    db.AddInParameter(ins, "log_id", System.Data.DbType.Int32, Convert.ToInt32(dr["blog_id"].ToString()));
                    db.AddInParameter(ins, "tb_url", System.Data.DbType.String, dr["tb_url"].ToString());
                    db.AddInParameter(ins, "tb_title",System.Data.DbType.String, dr["tb_title"].ToString());
                    db.AddInParameter(ins, "tb_blog",System.Data.DbType.String, dr["tb_site"].ToString());
                    db.AddInParameter(ins, "tb_excerpt",System.Data.DbType.String, dr["tb_Intro"].ToString());
                    // A trackback with an empty post time throws here and stops the migration at
                    // that row.
                    db.AddInParameter(ins, "tb_time",System.Data.DbType.DateTime, Convert.ToDateTime(dr["tb_posttime"].ToString()));
                    db.AddInParameter(ins, "tb_ip",System.Data.DbType.String, string.Empty);
                    db.ExecuteNonQuery(ins);
                }
            }
        }


        /// <summary>
        /// 用户组-已从逻辑中删除
        /// </summary>
        public void TranUserGroup()
        {
        }




        /// <summary>
        /// 边栏 数据删除丢失
        /// </summary>
        public void TranWidget()
        {

        }

        /// <summary>
        /// 文章
        /// </summary>
        public void TranArticle()
        {
            // Copies articles with their original log_id. The content, comment, trackback and tag
            // rows migrated elsewhere refer to articles by this id.
            DbCommand query = AccessDb.GetSqlStringCommand("select * from blog_content");
            Database db = SqlDb;
            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                while (dr.Read())
                {
                    DbCommand ins = db.GetSqlStringCommand(@"
             SET IDENTITY_INSERT blog_Article on;
             INSERT INTO [blog_Article] 
            ([log_id],[log_catID], [log_title], [log_authorID], [log_author], [log_editMark],
             [log_trackbackURL], [log_content0], [log_content1], [log_mode], [log_locked],
              [log_selected], [log_ubbFlags], [log_postTime], [log_ip], 
              [log_commentCount], [log_viewCount], [log_trackbackCount],log_istop,log_enablerss) 
              VALUES 
              (@logID,@catID, @title, @authorID, @author, @editMark, 
              @trackbackURL, @content0, @content1, @mode, @locked, 
              @selected, @ubbFlags, @postTime, @ip, 
              @commentCount, @viewCount, @trackbackCount,@istop,@enableInRss)
              SET IDENTITY_INSERT blog_Article off;");

                    // An empty log_Modify passes through as an empty edit mark. A non-empty one is
                    // rewritten as user and date joined by "$|$".
                    string editMark = string.Empty;
                    string oldMark = dr["log_Modify"].ToString();
                    if (oldMark.Length > 0)
                    {
                        // The parse expects a first space, then the " 于" marker, then "编辑". If any
                        // is missing, IndexOf returns -1 and Substring throws
                        // ArgumentOutOfRangeException. Worked example, oldMark "A B 于C编辑":
                        // VbPos1=1, VbPos2=3, VbPos3=6. pbUser = Substring(1,2) = " B" (it keeps
                        // the leading space) and pbDate = Substring(5,3) = "C编辑", so editMark is "
                        // B$|$C编辑".
                        int VbPos1 = oldMark.IndexOf(" ");
                        int VbPos2 = oldMark.IndexOf(" 于");
                        int VbPos3 = oldMark.IndexOf("编辑");
                        string pbUser = oldMark.Substring(VbPos1, VbPos2 - VbPos1);
                        string pbDate = oldMark.Substring(VbPos2 + 2, VbPos3 - VbPos2);
                        editMark = pbUser + "$|$" + pbDate;
                    }
                    else
                    {
                        editMark = oldMark;
                    }

                    // log_cateid is copied as is. Articles in categories that TranCategory skipped
                    // because they had a URL still point at those ids.
                    db.AddInParameter(ins, "logID",System.Data.DbType.Int32, Convert.ToInt32(dr["log_id"].ToString()));
                    db.AddInParameter(ins, "catID",System.Data.DbType.Int32, Convert.ToInt32(dr["log_cateid"].ToString()));
                    db.AddInParameter(ins, "title",System.Data.DbType.String, dr["log_title"].ToString());
                    db.AddInParameter(ins, "authorID", System.Data.DbType.Int32, 0);
                    db.AddInParameter(ins, "author",System.Data.DbType.String, dr["log_author"].ToString());
                    db.AddInParameter(ins, "editMark",System.Data.DbType.String, editMark);
                    db.AddInParameter(ins, "trackbackURL",System.Data.DbType.String, dr["log_FromUrl"].ToString());
                    db.AddInParameter(ins, "content0",System.Data.DbType.String, dr["log_Intro"].ToString());
                    db.AddInParameter(ins, "content1", System.Data.DbType.String, dr["log_Content"].ToString());
                    // Every article is stored with the Public post mode, selected = false, author
                    // id 0, an empty IP and RSS turned on, whatever the Access row holds.
                    // log_DisComment becomes the locked flag.
                    db.AddInParameter(ins, "mode", System.Data.DbType.Int16, (int)EntryPostMode.Public);
                    db.AddInParameter(ins, "locked", System.Data.DbType.Boolean, Convert.ToBoolean(dr["log_DisComment"].ToString()));
                    db.AddInParameter(ins, "selected", System.Data.DbType.Boolean, false);
                    // log_ubbFlags goes into the SQL column unchanged.
                    db.AddInParameter(ins, "ubbFlags",System.Data.DbType.String, dr["log_ubbFlags"].ToString());
                    db.AddInParameter(ins, "postTime",System.Data.DbType.DateTime, Convert.ToDateTime(dr["log_PostTime"].ToString()));
                    db.AddInParameter(ins, "ip", System.Data.DbType.String, string.Empty);
                    db.AddInParameter(ins, "commentCount",System.Data.DbType.Int32, Convert.ToInt32(dr["log_CommNums"].ToString()));
                    db.AddInParameter(ins, "viewCount",System.Data.DbType.Int32, Convert.ToInt32(dr["log_ViewNums"].ToString()));
                    db.AddInParameter(ins, "trackbackCount",System.Data.DbType.Int32, Convert.ToInt32(dr["log_QuoteNums"].ToString()));
                    db.AddInParameter(ins, "istop",System.Data.DbType.Boolean, Convert.ToBoolean(dr["log_isTop"].ToString()));
                    db.AddInParameter(ins, "enableInRss", System.Data.DbType.Boolean, true);
                    db.ExecuteNonQuery(ins);
                }
            }
        }


        /// <summary>
        /// 词组过滤-已经从业务逻辑删除
        /// </summary>
        public void TranWordFilter()
        {

        }

        /// <summary>
        /// 获取tag集合模型
        /// </summary>
        /// <returns></returns>
        private List<Tag> GetTagList()
        {
            // Loads only the id and name of every Access tag. TranTag uses this list to turn the
            // ids stored in an article into tag names.
            DbCommand query = AccessDb.GetSqlStringCommand("select tag_id,tag_Name from blog_tag");

            var list = new List<Tag>();

            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                while (dr.Read())
                {

                    Tag info = new Tag();
                    // A tag row with an empty id throws FormatException and ends the whole load.
                    info.TagID = Convert.ToInt32(dr["tag_id"].ToString());
                    info.Name = dr["tag_Name"].ToString();
                    list.Add(info);
                }
                // Returns inside the using block, so the reader is disposed before the list
                // reaches the caller. An empty tag table gives an empty list, not null.
                return list;

            }
        }

        /// <summary>
        /// 数据迁移标签
        /// </summary>
        public void TranTag()
        {
            // Reads the tag string of every article. Articles with an empty tag string insert
            // nothing.
            DbCommand query = AccessDb.GetSqlStringCommand("select log_id,log_tag from blog_content");
            Database db = SqlDb;
            // Loaded before the article reader opens, so lookups run against the in-memory list
            // and need no second Access reader.
            var tagList = GetTagList();
            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                while (dr.Read())
                {
                    string tag = dr["log_tag"].ToString();
                    int logid = Convert.ToInt32(dr["log_id"].ToString());

                    if (tag.Length > 0)
                    {
                        // Each tag is stored as an opening character, an id and a closing '}'.
                        // Splitting on '}' leaves empty pieces, which the length check skips.
                        // Example: "{3}{7}" splits into "{3", "{7" and "", and dropping the first
                        // character gives the ids 3 and 7.
                        string[] pbTag = tag.Split('}');
                        foreach (var item in pbTag)
                        {
                            if (item.Length > 0)
                            {
                                var itemTag = item.Substring(1);
                                // Convert.ToInt32 runs inside the predicate for each tag compared,
                                // so a piece that is not numeric after its first character throws
                                // FormatException.
                                var WellevanTag = tagList.Find(t => t.TagID == Convert.ToInt32(itemTag));
                                // An id no longer among the loaded tags is skipped.
                                if (WellevanTag == null) continue;
                                //插入
                                DbCommand ins = db.GetSqlStringCommand(string.Format(
                                    "insert into blog_tag (log_id,tag_Name) values({0},@tag_Name)",
                                    logid));
                                // One blog_tag row is inserted per tag on each article, holding
                                // the article id and the tag name, not the old tag id. An article
                                // that lists the same tag twice gets two rows.
                                db.AddInParameter(ins, "tag_Name", System.Data.DbType.String, WellevanTag.Name);
                                db.ExecuteNonQuery(ins);

                            }



                        }
                    }
                }

            }
        }

        /// <summary>
        /// 数据迁移站设置
        /// </summary>
        public void TranInfo()
        {
            // Only the first row of blog_Info is used, and if the table is empty nothing is
            // updated. All the updates go to SQL Server as one batch in a single command.
            DbCommand query = AccessDb.GetSqlStringCommand("select * from blog_Info");
            StringBuilder sb = new StringBuilder();
            Database db = SqlDb;
            using (IDataReader dr = AccessDb.ExecuteReader(query))
            {
                if (dr.Read())
                {
                    // Text settings are passed as parameters. Counters and page sizes are
                    // formatted straight into the SQL, so their Access values must be numeric
                    // text, or the batch fails when it runs.
                    sb.Append("update blog_settings set set_value1=@blogTitle where set_name='blogTitle';");
                    sb.Append("update blog_settings set set_value1=@baseURL where set_name='baseURL';");
                    sb.AppendFormat("update blog_settings set set_value0={0} where set_name='counterArticle';", dr["blog_LogNums"].ToString());
                    sb.AppendFormat("update blog_settings set set_value0={0} where set_name='counterComment';", dr["blog_CommNums"].ToString());
                    sb.AppendFormat("update blog_settings set set_value0={0} where set_name='counterVisitor';", dr["blog_VisitNums"].ToString());
                    sb.AppendFormat("update blog_settings set set_value0={0} where set_name='counterTrackback';", dr["blog_tbNums"].ToString());
                    sb.AppendFormat("update blog_settings set set_value0={0} where set_name='articlePerPageNormal';", dr["blog_PerPage"].ToString());
                    sb.AppendFormat("update blog_settings set set_value0={0} where set_name='commentPerPage';", dr["blog_commPage"].ToString());
                    sb.Append("update blog_settings set set_value1=@blogWebMaster where set_name='blogWebMaster';");
                    sb.Append("update blog_settings set set_value1=@blogWebMasterEmail where set_name='blogWebMasterEmail';");
                    sb.AppendFormat("update blog_settings set set_value0={0} where set_name='minPostDuration';", dr["blog_commTimerout"].ToString());
                    // blog_Disregister is a disable flag, so its opposite is stored under enableRegister.
                    sb.AppendFormat("update blog_settings set set_value0={0} where set_name='enableRegister';", BooleanToInt(!Convert.ToBoolean(dr["blog_Disregister"].ToString())));

                    // The batch updates only settings rows that already exist with these set_name
                    // values. If a name has no row, its update changes nothing and raises no
                    // error.
                    DbCommand ins = db.GetSqlStringCommand(sb.ToString());
                    // The four parameters match the @ names in the batch above. Their order does
                    // not matter, but each name must be added exactly once.
                    db.AddInParameter(ins, "blogTitle", System.Data.DbType.String, dr["blog_Title"].ToString());
                    db.AddInParameter(ins, "baseURL", System.Data.DbType.String, dr["blog_URL"].ToString());
                    db.AddInParameter(ins, "blogWebMaster", System.Data.DbType.String, dr["blog_master"].ToString());
                    db.AddInParameter(ins, "blogWebMasterEmail", System.Data.DbType.String, dr["blog_email"].ToString());
                    db.ExecuteNonQuery(ins);
                }
            }
        }

        #endregion

        #region M_私有方法

     
        /// <summary>
        /// BooleanToInt
        /// sql替代
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        int BooleanToInt(bool value)
        {
            // Turns a bool into the 1 or 0 that is formatted into SQL text, as in the category
            // lock flag and the enableRegister setting.
            if (value)
            {
                return 1;
            }

            return 0;
        }

        #endregion

    }
}
