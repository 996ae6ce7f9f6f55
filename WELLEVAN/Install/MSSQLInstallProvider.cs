/*
 * Sets up a new SQL Server blog database for the installer: it builds a SQL-login connection
 * string from the form values, can check that it opens, runs three bundled setup scripts in order,
 * then creates the first admin user and stores the blog title. Script execution uses the supplied
 * connection string, while InitBlog goes through the Enterprise Library default database from
 * configuration, so it writes to whichever database that configuration names.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using System.Data.Common;

using WELLEVAN.Entity;
using WELLEVAN.Data;
using WELLEVAN.Security;
using WELLEVAN.Web;
using WELLEVAN.Common;
using WELLEVAN.Utility;

namespace WELLEVAN.Install
{
    public class MSSQLInstallProvider : InstallProvider 
    {
        public override void InitializeDataBase(string dataSource, string dataName, string userName, string password)
        {
            // SQL authentication format, e.g. server "db1" and catalog "blog" give "Data
            // Source=db1;Initial Catalog=blog;uid=...;password=...".
            string connectionString = string.Format("Data Source={0};" +
                                                    "Initial Catalog={1};" +
                                                    "uid={2};" +
                                                    "password={3}",
                                                    dataSource, dataName, userName, password);
            // MapPath turns the site-relative script paths into physical file paths; the scripts
            // run in numeric order with a one-second pause between them, each given 600 as its
            // timeout value.
            string sql1 = HttpContext.Current.Server.MapPath("~/Install/sqlServer/Installation01.sql");
            string sql2 = HttpContext.Current.Server.MapPath("~/Install/sqlServer/Installation02.sql");
            string sql3 = HttpContext.Current.Server.MapPath("~/Install/sqlServer/Installation03.sql");
            //执行SQL脚本的超时时间
            int timeOut = 600;

            //执行第一个SQL语句
            SqlHelper.RunSQL(sql1, connectionString, timeOut);

            //等待1秒
            Thread.Sleep(1000);
            //执行第二个SQL语句
            SqlHelper.RunSQL(sql2, connectionString, timeOut);

            //等待1秒
            Thread.Sleep(1000);
            //执行第三个SQL语句
            SqlHelper.RunSQL(sql3, connectionString, timeOut);
        }

        public override void InitBlog(string adminName, string adminPassword, string blogTitle)
        {
            User user = new User();
            user.UserName = adminName;
            // Only the SHA-1 hash of the admin password is stored, with an empty salt; GroupID 1
            // is also the group that RenderComment shows comment IPs to.
            user.Password = StringSecurity.StringToSHA1Hash(adminPassword);
            user.Homepage = string.Empty;
            user.Salt = "";
            user.IP = RequestWrapper.IP;
            user.Gender = 0;
            user.GroupID = 1;
            user.HideEmail = true;
            user.Email = "";
            user.LastVisit = DateTime.Now;
            DbProvider.Instance().InsertUser(user);
            Database database = DatabaseFactory.CreateDatabase();
            
            StringBuilder sb = new StringBuilder();
            // The title is passed as a parameter and written to set_value1 of the blogTitle
            // settings row.
            sb.Append("update blog_settings set set_value1=@blogTitle where set_Name='blogTitle';");
            DbCommand cmd = database.GetSqlStringCommand(sb.ToString());
            database.AddInParameter(cmd, "@blogTitle", DbType.String, blogTitle);
            database.ExecuteNonQuery(cmd);
        }

        public override bool TestConnection(string dataSource, string dataName, string userName, string password)
        {
            string connectionString = string.Format("Data Source={0};" +
                                                    "Initial Catalog={1};" +
                                                    "uid={2};" +
                                                    "password={3}",
                                                    dataSource, dataName, userName, password);
            SqlConnection conn = new SqlConnection(connectionString);
            try
            {
                // Returns true once Open succeeds; any failure is rethrown for the install page to
                // report, so false is never returned.
                conn.Open();
                return true;
            }
            catch (Exception ex)
            {
                //throw给前台进行出错的提示
                throw ex;
            }
        }
    }
}
