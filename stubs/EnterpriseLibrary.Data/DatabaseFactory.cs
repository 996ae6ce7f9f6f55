// Stand-in for Enterprise Library Data (Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory):
// builds a Database from a <connectionStrings> entry and its providerName.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        // Like Enterprise Library, the configuration is read once and each named database is
        // built once.
        private static readonly DatabaseSettings settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");
        private static readonly Dictionary<string, Database> databases = new Dictionary<string, Database>();

        /// <summary>
        /// The database named by &lt;dataConfiguration defaultDatabase="..."/&gt;.
        /// </summary>
        public static Database CreateDatabase()
        {
            if (settings == null)
            {
                throw new ConfigurationErrorsException("The dataConfiguration section with a defaultDatabase is missing.");
            }
            return CreateDatabase(settings.DefaultDatabase);
        }

        public static Database CreateDatabase(string name)
        {
            lock (databases)
            {
                Database database;
                if (!databases.TryGetValue(name, out database))
                {
                    database = Create(name);
                    databases.Add(name, database);
                }
                return database;
            }
        }

        private static Database Create(string name)
        {
            ConnectionStringSettings connection = ConfigurationManager.ConnectionStrings[name];
            if (connection == null)
            {
                throw new ConfigurationErrorsException("The connection string \"" + name + "\" is missing.");
            }
            if (connection.ProviderName == "System.Data.SqlClient")
            {
                return new SqlDatabase(connection.ConnectionString);
            }
            return new GenericDatabase(connection.ConnectionString, GetFactory(connection.ProviderName));
        }

        /// <summary>
        /// The factory that &lt;system.data&gt;&lt;DbProviderFactories&gt; names for the provider.
        /// DbProviderFactories.GetFactory puts the framework's own Odbc, OleDb and SqlClient
        /// factories ahead of the configured ones, so a configuration that maps one of those
        /// names to another factory is read here.
        /// </summary>
        private static DbProviderFactory GetFactory(string providerName)
        {
            DataSet section = ConfigurationManager.GetSection("system.data") as DataSet;
            if (section != null && section.Tables.Contains("DbProviderFactories"))
            {
                foreach (DataRow row in section.Tables["DbProviderFactories"].Rows)
                {
                    if (string.Equals((string)row["InvariantName"], providerName, StringComparison.OrdinalIgnoreCase))
                    {
                        Type type = Type.GetType((string)row["AssemblyQualifiedName"], true);
                        return (DbProviderFactory)type.GetField("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
                    }
                }
            }
            return DbProviderFactories.GetFactory(providerName);
        }
    }
}
