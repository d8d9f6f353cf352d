// Stand-in for Enterprise Library 6's Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase (not served):
// a Database on System.Data.SqlClient.
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    /// <summary>A SQL Server database; parameters are named with a leading '@'.</summary>
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(connectionString, SqlClientFactory.Instance)
        {
        }

        public override string BuildParameterName(string name)
        {
            if (string.IsNullOrEmpty(name) || name[0] == '@')
                return name;
            return "@" + name;
        }
    }
}
