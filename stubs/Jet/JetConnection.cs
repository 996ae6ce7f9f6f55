// Stand-in for the Jet (Access) engine: a connection to the .mdb, which is an SQLite file.
// "Provider=...;Data Source=|DataDirectory|blog.mdb" opens that file in WAL journal mode.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace Jet
{
    public sealed class JetConnection : DbConnection
    {
        private readonly SqliteConnection inner = new SqliteConnection();
        private string connectionString = string.Empty;
        private string dataSource = string.Empty;

        static JetConnection()
        {
            SqliteFunction.RegisterFunction(typeof(YearFunction));
            SqliteFunction.RegisterFunction(typeof(MonthFunction));
            SqliteFunction.RegisterFunction(typeof(DayFunction));
        }

        internal SqliteConnection Inner
        {
            get { return inner; }
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? string.Empty;
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = connectionString;
                object source;
                dataSource = builder.TryGetValue("Data Source", out source) ? ResolvePath((string)source) : string.Empty;
                inner.ConnectionString = SqliteConnectionString(dataSource);
            }
        }

        public override string Database
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The full path of the database file.
        /// </summary>
        public override string DataSource
        {
            get { return dataSource; }
        }

        public override string ServerVersion
        {
            get { return inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return inner.State; }
        }

        public override void Open()
        {
            inner.Open();
        }

        public override void Close()
        {
            inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            inner.ChangeDatabase(databaseName);
        }

        /// <summary>
        /// The requested isolation level is ignored here; OleDbConnection hands it to the provider.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new JetTransaction(this, inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand()
        {
            JetCommand command = new JetCommand();
            command.Connection = this;
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// |DataDirectory| is the AppDomain's "DataDirectory" (App_Data under ASP.NET); Windows
        /// backslashes become the local separator.
        /// </summary>
        internal static string ResolvePath(string path)
        {
            if (path.StartsWith("|DataDirectory|", StringComparison.OrdinalIgnoreCase))
            {
                string directory = (string)AppDomain.CurrentDomain.GetData("DataDirectory") ?? AppDomain.CurrentDomain.BaseDirectory;
                path = Path.Combine(directory, path.Substring("|DataDirectory|".Length).TrimStart('\\', '/'));
            }
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        internal static string SqliteConnectionString(string path)
        {
            return "Data Source=" + ResolvePath(path) + ";FailIfMissing=True;Journal Mode=WAL";
        }
    }
}
