using System;
using System.Data.SqlClient;
using CYVIVEX.Kernel;
using CYVIVEX.Injection;
using System.Threading.Tasks;

namespace CYVIVEX.Data
{
    /// <summary>
    /// Holds the database connection and creates factories and environments on top of it.
    /// </summary>
    public interface IDataProvider
    {
        string ConnectString { get; set; }
        string DatabaseName { get; }

        /// <summary>
        /// Initiate the connection to the Database
        /// </summary>
        /// <returns></returns>
        bool OpenConnection();

        /// <summary>
        /// Returns an existing connection to a specific client
        /// </summary>
        /// <param name="consumerId"></param>
        /// <returns></returns>
        SqlConnection GetConnection(Guid consumerId);

        void ReleaseConnection(Guid consumerId);

        /// <summary>
        /// Returns if the connection has already been established
        /// </summary>
        bool ConnectionEstablished { get; }

        /// <summary>
        /// Close the connection to the Database
        /// </summary>
        void CloseConnection();

        /// <summary>
        /// skipAdaption creates a factory that leaves the database structure unchanged, as needed
        /// for backup and restore.
        /// </summary>
        IDataFactory CreateDataFactory(bool skipAdaption);

        Task<IEnvironmentInitInfo> CreateEnvironment(EnvironmentParamter parameter);

        IEnvironmentInitializer EnvironmentInitializer(CYVIVEXEnvironment environment);

        string ClientName { get; }
    }
}
