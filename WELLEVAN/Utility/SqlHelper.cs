/*
 * Runs SQL in two ways. RunSQL and RunAccessSQL fetch a script through WebRequest and execute it
 * batch by batch over their own SqlClient or OleDb connection. The ExecuteNonQuery, ExecuteReader
 * and ExecuteScalar overloads pass one query string to an Enterprise Library Database. Each of
 * those overloads builds its command through GetCommand, which attaches parameters only when an
 * array is given.
 */
using System;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Net;
using System.Data.OleDb;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace WELLEVAN.Utility
{
    /// <summary>
    ///  可以根据Sql脚本生成数据库
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// SqlServer执行Sql
        /// </summary>
        /// <param name="fileUrl">文件位置</param>
        /// <param name="connectionString">连接字符串</param>
        /// <param name="timeout">超时时间</param>
        public static void RunSQL(string fileUrl, string connectionString, int timeout)
        {
            // Declared outside try so finally can close it after a failed command; it stays null
            // if the download fails, and finally then skips it.
            SqlConnection conn = null;
            try
            {
                // WebRequest picks a handler from the URI scheme, so fileUrl may name a local file
                // or a web address, provided WebRequest supports its scheme.
                var r = WebRequest.Create(fileUrl);
                using (var reader = new StreamReader(r.GetResponse().GetResponseStream()))
                {
                    conn = new SqlConnection(connectionString);
                    conn.Open();
                    while (!reader.EndOfStream)
                    {
                        StringBuilder strSQL = new StringBuilder();
                        SqlCommand cmd = conn.CreateCommand();
                        // Collects lines up to a line reading GO, ignoring case and surrounding
                        // spaces. GO is a client-side batch separator that SQL Server does not
                        // accept, so that line is dropped. Lines "CREATE TABLE T(x int)", "go",
                        // "INSERT T VALUES(1)" give two commands.
                        while (!reader.EndOfStream)
                        {
                            string text = reader.ReadLine();
                            if (text != null && text.ToUpper().Trim().Equals("GO")) break;
                            strSQL.AppendLine(text);
                        }
                        // Skips batches that are only whitespace, such as those between two GO
                        // lines or after a final GO.
                        if (strSQL.ToString().Trim().Length == 0) continue;
                        cmd.CommandText = strSQL.ToString();
                        cmd.CommandTimeout = timeout;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (conn != null)
                {
                    try
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Access数据库执行SQL
        /// </summary>
        /// <param name="fileUrl">文件路径</param>
        /// <param name="connectionString">连接字符串</param>
        /// <param name="timeout">执行时间</param>
        public static void RunAccessSQL(string fileUrl, string connectionString, int timeout)
        {
            OleDbConnection conn = null;
            try
            {
                var r = WebRequest.Create(fileUrl);
                using (StreamReader reader = new StreamReader(r.GetResponse().GetResponseStream()))
                {
                    conn = new OleDbConnection(connectionString);
                    conn.Open();
                    while (!reader.EndOfStream)
                    {
                        StringBuilder strSQL = new StringBuilder();
                        OleDbCommand cmd = conn.CreateCommand();
                        while (!reader.EndOfStream)
                        {
                            string text = reader.ReadLine();
                            if (text != null && text.ToUpper().Trim().Equals("GO")) break;
                            strSQL.AppendLine(text);
                        }
                        // The Access OLE DB provider runs one statement per command, so each batch
                        // is also split on ';' and each non-blank piece runs alone. "A;B;" yields
                        // A and B, and the empty tail is skipped.
                        string[] strTmp = strSQL.ToString().Split(';');
                        foreach (var item in strTmp)
                        {
                            if (item.Trim().Length > 0)
                            {
                                cmd.CommandText = item;
                                cmd.CommandTimeout = timeout;
                                cmd.ExecuteNonQuery();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (conn != null)
                {
                    try
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        public static int ExecuteNonQuery(string query, Database db)
        {
            return db.ExecuteNonQuery(GetCommand(query, db, null));
        }

        public static int ExecuteNonQuery(string query, Database db, DbParameter[] parameters)
        {
            return db.ExecuteNonQuery(GetCommand(query, db, parameters));
        }

        /// <summary>
        /// 返回的Reader关闭时同时关闭连接
        /// </summary>
        public static IDataReader ExecuteReader(string query, Database db)
        {
            return db.ExecuteReader(GetCommand(query, db, null));
        }

        public static IDataReader ExecuteReader(string query, Database db, DbParameter[] parameters)
        {
            return db.ExecuteReader(GetCommand(query, db, parameters));
        }

        public static object ExecuteScalar(string query, Database db)
        {
            return db.ExecuteScalar(GetCommand(query, db, null));
        }

        public static object ExecuteScalar(string query, Database db, DbParameter[] parameters)
        {
            return db.ExecuteScalar(GetCommand(query, db, parameters));
        }

        /// <summary>
        /// The text is wrapped in a command made by db, so its SQL dialect and the parameter types
        /// must suit db's provider. Parameters are added in array order, and a null array leaves
        /// the command without any.
        /// </summary>
        private static DbCommand GetCommand(string query, Database db, DbParameter[] parameters)
        {
            DbCommand command = db.GetSqlStringCommand(query);
            if (parameters != null)
            {
                command.Parameters.AddRange(parameters);
            }
            return command;
        }

    }
}
