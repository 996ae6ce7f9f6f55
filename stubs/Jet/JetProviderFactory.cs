// Stand-in for the Jet (Access) engine behind the "System.Data.OleDb" provider: an ADO.NET
// provider that keeps the .mdb as an SQLite file (Mono.Data.Sqlite) and adapts Access SQL to it.
using System;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Jet
{
    public sealed class JetProviderFactory : DbProviderFactory
    {
        public static readonly JetProviderFactory Instance = new JetProviderFactory();

        public override DbConnection CreateConnection()
        {
            return new JetConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new JetCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new JetParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new JetDataAdapter();
        }

        /// <summary>
        /// Compacts the database file (as Jet's CompactDatabase does) and leaves the whole
        /// database in that one file, so it can be copied. Like Jet, it fails while the database
        /// is in use; readers that were dropped without being closed are collected first.
        /// </summary>
        public static void Compact(string path)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            using (SqliteConnection connection = new SqliteConnection(JetConnection.SqliteConnectionString(path)))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "VACUUM";
                    command.ExecuteNonQuery();
                    command.CommandText = "PRAGMA wal_checkpoint(TRUNCATE)";
                    if (Convert.ToInt32(command.ExecuteScalar()) != 0)
                    {
                        throw new InvalidOperationException("The database " + path + " is in use and cannot be compacted.");
                    }
                }
            }
        }
    }
}
