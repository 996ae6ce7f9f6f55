// Stand-in for Enterprise Library Data (Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase):
// a Database over System.Data.SqlClient, whose parameter names carry "@".
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(connectionString, SqlClientFactory.Instance)
        {
        }

        protected override string BuildParameterName(string name)
        {
            return name.StartsWith("@") ? name : "@" + name;
        }
    }
}
