// Stand-in for Enterprise Library 6's Data Access Application Block (Microsoft.Practices.EnterpriseLibrary.Data),
// which no registry serves. It holds only the members CYVIVEX.Data calls and hands every call on to the
// ADO.NET provider factory of the concrete database (SqlDatabase: System.Data.SqlClient).
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    /// <summary>
    /// A database reached through one connection string; commands made here run on a connection
    /// opened per call, readers close theirs when disposed.
    /// </summary>
    public abstract class Database
    {
        private readonly DbProviderFactory _factory;

        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            if (string.IsNullOrEmpty(connectionString)) throw new ArgumentException("The connection string must not be empty.", nameof(connectionString));
            if (dbProviderFactory == null) throw new ArgumentNullException(nameof(dbProviderFactory));
            ConnectionString = connectionString;
            _factory = dbProviderFactory;
        }

        public string ConnectionString { get; }

        public DbProviderFactory DbProviderFactory => _factory;

        /// <summary>A new, closed connection on the connection string.</summary>
        public virtual DbConnection CreateConnection()
        {
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }

        public virtual DbCommand GetSqlStringCommand(string query)
        {
            if (string.IsNullOrEmpty(query)) throw new ArgumentException("The command text must not be empty.", nameof(query));
            DbCommand command = _factory.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = query;
            return command;
        }

        public virtual void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = BuildParameterName(name);
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>Parameter name as the provider writes it (SQL Server: with a leading '@').</summary>
        public virtual string BuildParameterName(string name)
        {
            return name;
        }

        public virtual int ExecuteNonQuery(DbCommand command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            if (command.Connection != null && command.Connection.State == ConnectionState.Open)
                return command.ExecuteNonQuery();
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                try
                {
                    return command.ExecuteNonQuery();
                }
                finally
                {
                    command.Connection = null;
                }
            }
        }

        /// <summary>
        /// The reader owns the connection it opened: disposing it closes the connection.
        /// </summary>
        public virtual IDataReader ExecuteReader(DbCommand command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            if (command.Connection != null && command.Connection.State == ConnectionState.Open)
                return command.ExecuteReader();
            DbConnection connection = CreateConnection();
            try
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        public virtual IDataReader ExecuteReader(CommandType commandType, string commandText)
        {
            DbCommand command = GetSqlStringCommand(commandText);
            command.CommandType = commandType;
            return ExecuteReader(command);
        }
    }
}
