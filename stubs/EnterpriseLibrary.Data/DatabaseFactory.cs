// Stand-in for Enterprise Library Data (Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory):
// builds a Database from a <connectionStrings> entry and its providerName.
using System;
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
        /// <summary>
        /// The database named by &lt;dataConfiguration defaultDatabase="..."/&gt;.
        /// </summary>
        public static Database CreateDatabase()
        {
            DatabaseSettings settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");
            if (settings == null)
            {
                throw new ConfigurationErrorsException("The dataConfiguration section with a defaultDatabase is missing.");
            }
            return CreateDatabase(settings.DefaultDatabase);
        }

        public static Database CreateDatabase(string name)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            if (settings == null)
            {
                throw new ConfigurationErrorsException("The connection string \"" + name + "\" is missing.");
            }
            if (settings.ProviderName == "System.Data.SqlClient")
            {
                return new SqlDatabase(settings.ConnectionString);
            }
            return new GenericDatabase(settings.ConnectionString, GetFactory(settings.ProviderName));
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
