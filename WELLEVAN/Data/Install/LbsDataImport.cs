/*
 * Imports a blog from an Access database into SQL Server through two Enterprise Library database
 * objects built in the constructor. UpdateData runs an upgrade script against the Access file.
 * ChangeData reads the Access settings, copies the links setting into the FriendLink entries of
 * App_Data/Links.xml and adds a maxCommentURLCount row to SQL Server when that name is missing.
 * ImportTag turns each post's packed tag string into one SQL blog_tag row per tag. Methods that
 * call Server.MapPath need HttpContext.Current, so they run only inside a web request.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using WELLEVAN.Entity;
using WELLEVAN.Utility;
using System.Data.Common;
using System.Data;
using System.Xml;
using System.Web;

namespace WELLEVAN.Data.Install
{
    /// <summary>
    /// Summary description for LbsDataImport
    /// </summary>
    public class LbsDataImport
    {
        private string _oleDbConntectionString;

        /// <summary>
        /// Setting this after construction does not rebuild AccessDb, which keeps the string made
        /// in the constructor; only UpdateData reads the new value.
        /// </summary>
        public string OleDbConnectionString
        {
            get { return _oleDbConntectionString; }
            set { _oleDbConntectionString = value; }
        }


        /// <summary>
        /// oledbPath is the Access file path put into a Jet 4.0 OLE DB string; conn is a SQL Server
        /// connection string.
        /// </summary>
        public LbsDataImport(string oledbPath,string conn)
        {

            _oleDbConntectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;data source={0}",
                            oledbPath);

            _accessDb = new GenericDatabase(OleDbConnectionString, OleDbFactory.Instance);
            _sqlDb = new SqlDatabase(conn);


        }


        private GenericDatabase _accessDb;
        public GenericDatabase AccessDb
        {
            get { return _accessDb; }
        }

        private SqlDatabase _sqlDb;
        public SqlDatabase SqlDb
        {
            get { return _sqlDb; }
        }


        public void UpdateData()
        {
            // MapPath without a leading slash resolves against the current request's directory, so
            // the script path depends on which page calls this.
            string appPath = HttpContext.Current.Server.MapPath("Install/lbsUpdate/Installation01.sql");
            SqlHelper.RunAccessSQL(appPath, OleDbConnectionString, 6000);
        }

        public void ChangeData()
        {
            DbCommand dbCommand = AccessDb.GetSqlStringCommand("select * from blog_Settings");
            List<string> list = new List<string>();
            using (IDataReader reader = AccessDb.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    list.Add(reader["set_name"].ToString());
                    if (reader["set_name"].ToString() == "links")
                    {
                        ChangeLink(reader["set_value1"].ToString());
                    }
                }
            }
            // Runs after the reader is closed and receives every setting name read, so the check
            // covers the whole table.
            AddCommentURLCount(list);
        }

        private void AddCommentURLCount(List<string> list)
        {
            // The names checked come from the Access settings, while the default row is written to
            // the SQL Server database.
            bool hasItem = list.Contains("maxCommentURLCount");
            if (!hasItem)
            {

                SqlHelper.ExecuteNonQuery(@"INSERT INTO [blog_settings] 
                  ([set_name], [set_type], [set_value0], [set_value1])  
                  VALUES ('maxCommentURLCount','0','2','');",SqlDb);
            }
         }

        private void ChangeLink(string links)
        {
            XmlDocument doc=  GetLinksXml();
            XmlNode root = doc.DocumentElement;
            foreach (XmlNode node in root.ChildNodes) {
                // Each child of the root needs a LinkType attribute; in FriendLink nodes the first
                // child's value is replaced with the whole links setting.
                if (node.Attributes["LinkType"].Value == "FriendLink") {
                    node.FirstChild.Value = links;
                }
            }
            // Overwrites the file GetLinksXml loaded.
            doc.Save(HttpContext.Current.Server.MapPath("/App_Data/Links.xml"));
        }

        /// <summary>
        /// 读取XXLinks.xml文件
        /// </summary>
        /// <returns>XmlDocument对象</returns>
        public XmlDocument GetLinksXml()
        {
            XmlDocument xmlDoc = new XmlDocument();
            string path = HttpContext.Current.Server.MapPath("/App_Data/Links.xml");
            xmlDoc.Load(path);
            return xmlDoc;
        }


        private List<Tag> GetTagList()
        {
            DbCommand dbCommand =
                AccessDb.GetSqlStringCommand("select tag_id,tag_Name from blog_tag");
            List<Tag> list = new List<Tag>();
            using (IDataReader reader = AccessDb.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    Tag tag = new Tag();
                    tag.TagID = Convert.ToInt32(reader["tag_id"].ToString());
                    tag.Name = reader["tag_Name"].ToString();
                    list.Add(tag);
                }
                return list;

            }

        }

        public void ImportLink()
        {

        }

        public void ImportTag()
        {
            DbCommand dbCommand =
                AccessDb.GetSqlStringCommand("select log_id,log_tag from blog_content");
            Database newDb = this.SqlDb;
            // Tag names are loaded once from the Access tag table and looked up by ID for every
            // post.
            List<Tag> tagList = GetTagList(); 
            using (IDataReader reader = AccessDb.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    string tag = reader["log_tag"].ToString();
                    int log_id=Convert.ToInt32(reader["log_id"].ToString());
                    if (tag.Length > 0)
                    {
                        // log_tag packs IDs as braced items: "{3}{7}" splits into "{3", "{7" and
                        // "", the empty piece is skipped, and Substring(1) gives 3 and 7; a piece
                        // that is not a number after its first character throws FormatException.
                        string[] items = tag.Split('}');
                        foreach (string itemTag in items)
                        {
                            if (itemTag.Length > 0)
                            {
                                // An id missing from the Access tag table has no name and is skipped.
                                Tag tagObj = tagList.Find(delegate(Tag t) { return t.TagID == Convert.ToInt32(itemTag.Substring(1)); });
                                if (tagObj == null) continue;

                                // One row is inserted per post and tag pair, with no check for an
                                // existing row, so running the import again inserts the rows
                                // again.
                                DbCommand insertCommand = newDb.GetSqlStringCommand(
                                    "insert into blog_tag (log_id,tag_Name) values(@log_id,@tag_Name)");
                                newDb.AddInParameter(insertCommand, "@log_id", DbType.Int32, log_id);
                                newDb.AddInParameter(insertCommand, "@tag_Name", DbType.String, tagObj.Name);
                                newDb.ExecuteNonQuery(insertCommand);
                            }

                        }
                    }

                }
            }
        }

    }
}
