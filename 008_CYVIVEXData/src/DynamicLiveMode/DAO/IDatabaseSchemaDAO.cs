/*
 * Contract for listing database names over a given SqlConnection.
 */
using System.Data.SqlClient;


namespace CYVIVEX.Data.DynamicLiveMode.DAO {
    public interface IDatabaseSchemaDAO {
        string[] GetDatabaseNames(SqlConnection connection);
    }
}
