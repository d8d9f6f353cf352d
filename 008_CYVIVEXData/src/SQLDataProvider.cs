/*
 * Abstract base for a SQL Server data provider. `OpenConnection` builds an Enterprise Library
 * `SqlDatabase` from the decrypted connect string, and the execute methods run through that
 * object. Those methods log failures via the kernel and return null or 0 instead of throwing, so
 * `OpenConnection` must succeed before they, or `CreateEnvironment`, are used. Separately,
 * per-thread `SqlConnection`s are pooled in `m_connections` and shared by consumer GUIDs.
 * `GetConnection` registers and opens, `ReleaseConnection` deregisters, and the last release
 * closes and removes the entry, all under `m_connectionLock`. Subclasses supply `ClientName` and
 * the environment initializer, and a static handler resolves assemblies by simple name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Transactions;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Kernel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.Utility;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace CYVIVEX.Data
{
    /// <summary>
    /// can handle the communication between the CYVIVEX runtime and the database for CYVIVEX
    /// </summary>
    public abstract partial class SQLDataProvider : IDataProvider
    {
        /// <summary>
        /// Base ADO.NET database object
        /// </summary>
        protected SqlDatabase m_dataBase;  //  Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase

        /// <summary>
        /// default property pooling: the connection string
        /// </summary>
        private string m_sConnectString = "";

        /// <summary>
        /// the name of the connected database
        /// </summary>
        private string m_dbName = "";

        /// <summary>
        /// connection states
        /// </summary>
        private bool m_connectionOK;

        /// <summary>
        /// Keyed by managed thread id (boxed int). It is read and changed only under
        /// `m_connectionLock`, including removals made by `PooledConnection.Close`.
        /// </summary>
        internal Dictionary<object, PooledConnection> m_connections = new Dictionary<object, PooledConnection>();
        private object m_connectionLock = new object();

        /// <summary>
        /// One entry per thread: a connection plus the set of consumers using it. The entry removes
        /// itself from the provider's dictionary when closed.
        /// </summary>
        internal class PooledConnection
        {
            public PooledConnection(SQLDataProvider provider, int threadId)
            {
                this.provider = provider;
                this.ThreadId = threadId;
            }

            public int ThreadId { get; set; }

            private HashSet<Guid> consumers;
            public HashSet<Guid> Consumers
            {
                get
                {
                    return consumers ?? (consumers = new HashSet<Guid>());
                }
            }

            public SqlConnection Connection { get; set; }

            /// <summary>
            /// Duplicate ids are ignored, so a consumer that registers twice needs only one
            /// release.
            /// </summary>
            public void RegisterConsumer(Guid id)
            {
                if (!this.Consumers.Contains(id))
                {
                    this.Consumers.Add(id);
                }
            }

            /// <summary>
            /// Once the set is empty, the connection is closed even if the id was never registered.
            /// </summary>
            public void DeregisterConsumer(Guid id)
            {
                if (this.Consumers.Contains(id))
                {
                    this.Consumers.Remove(id);
                }

                if (this.Consumers.Count == 0)
                {
                    Close();
                }
            }

            public void Close()
            {
                this.Connection?.Close();
                // This mutates the dictionary, which is why callers iterating `m_connections` work
                // on a copy.
                provider.m_connections.Remove(this.ThreadId);
            }

            private SQLDataProvider provider;
        }


        private const string MULTIPLE_RESULT_SETS = "MultipleActiveResultSets";
        private const string TYPE_SYSTEM_VERSION = "Type System Version";
        private const string TYPE_SYSTEM_VERSION_SQL_2012 = "SQL Server 2012";

        #region Public Properties

        /// <summary>
        /// The name of the provider: Clientname + "SQLProvider"
        /// </summary>
        public abstract string ClientName { get; }

        /// <summary>
        /// Must supply the initializer for the given environment
        /// </summary>
        public abstract IEnvironmentInitializer EnvironmentInitializer(CYVIVEXEnvironment environment);

        /// <summary>
        /// Gets the database object
        /// </summary>
        public SqlDatabase Database
        {
            get { return this.m_dataBase; }
        }

        /// <summary>
        /// Gets or sets the database connect string
        /// </summary>
        public virtual string ConnectString
        {
            get { return this.m_sConnectString; }
            set
            {
                this.m_sConnectString = value;

                // The `Contains` checks are case-sensitive and only append missing keys. For
                // example, "Server=s;Database=d" becomes "Server=s;Database=d;Type System
                // Version=SQL Server 2012;MultipleActiveResultSets=True". The value must not be
                // null.
                if (!this.m_sConnectString.Contains(TYPE_SYSTEM_VERSION))
                    this.m_sConnectString += string.Format(";{0}={1}", TYPE_SYSTEM_VERSION, TYPE_SYSTEM_VERSION_SQL_2012);

                if (!this.m_sConnectString.Contains(MULTIPLE_RESULT_SETS))
                    this.m_sConnectString += string.Format(";{0}={1}", MULTIPLE_RESULT_SETS, bool.TrueString);
            }
        }

        /// <summary>
        /// Gets the database name
        /// </summary>
        public virtual string DatabaseName
        {
            get { return this.m_dbName; }
        }

        protected virtual bool UseSchemaBinding { get; set; }
        public bool LogSqlStatements
        {
            get; set;
        }
        #endregion



        #region Constructors

        /// <summary>
        /// Constructor for a SQL Server database object
        /// </summary>
        protected SQLDataProvider() : base()
        {
        }

        /// <summary>
        /// Runs once per AppDomain, when the type is first used, so the resolver is registered a
        /// single time.
        /// </summary>
        static SQLDataProvider()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = null;
            // Requests for resource assemblies are left unresolved by returning null.
            if (!args.Name.Contains("resources"))
            {
                var shortName = new Regex(",.*").Replace(args.Name, string.Empty);
                assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(a => a.GetName().Name == shortName) ??
                           LoadFromFile(shortName);
            }
            return assembly;
        }

        private static Assembly LoadFromFile(string name)
        {
            Assembly assembly = null;
            // Searches the current working directory and all its subdirectories, and takes the
            // first "<name>.dll" found.
            var loadfile = Directory.GetFiles(Directory.GetCurrentDirectory(), name + ".dll", SearchOption.AllDirectories).FirstOrDefault();
            if (loadfile != null)
                assembly = Assembly.LoadFile(loadfile);
            return assembly;
        }

        #endregion

        /// <summary>
        /// Decrypts the inputText if a valid encrypted string else returns the inputString
        /// </summary>
        /// <param name="inputText">The inputText to chekc and decrypt if nessecary</param>
        /// <returns>The decrypted value of the inputText value</returns>
        private String DecryptPassword(String inputText)
        {
            // Uses the same `payload_hash` check as `ConnectionStringSecurityHelper.AutoDecrypt`.
            // Null, empty, non-matching or failing input is returned unchanged.
            if (!String.IsNullOrEmpty(inputText))
            {
                String output = null;
                try
                {
                    String[] inp = inputText.Split('_');
                    if (inp.Length == 2)
                    {
                        // Compute hash in old style to check === 
                        byte[] oldhash = Convert.FromBase64String(inp[1]);
                        byte[] hash = (new SHA1Managed().ComputeHash(Encoding.ASCII.GetBytes(inp[0])));
                        if (oldhash.SequenceEqual(hash))
                        {
                            output = EncryptionManager.getInstance().Decrypt(Convert.FromBase64String(inp[0]));
                        }
                    }
                }
                catch { output = null; }
                if (output != null) return output;
            }
            return inputText;
        }

        #region Public Methods

        /// <summary>
        /// Initializes the database connection of the data provider
        /// </summary>
        public virtual bool OpenConnection()
        {
            // A second open raises an assertion and returns false, leaving the existing database
            // object in place.
            if (ConnectionEstablished)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), (int)CYVIVEXDataAssertionCode.CONNECTION_ALREADY_OPEN, this);
                return false;
            }

            try
            {
                // Create database connection
                this.m_dataBase = new SqlDatabase(ConnectionStringEncryptor.DecryptConnectionString(this.ConnectString));
                if (this.m_dataBase != null)
                {
                    // Check connection state
                    using (DbConnection db = this.m_dataBase.CreateConnection())
                    {
                        db.Open();
                        this.m_connectionOK = db.State == ConnectionState.Open;
                        this.m_dbName = db.Database;
                        db.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                // On failure `m_connectionOK` stays false, so the method returns false rather than
                // throwing.
                CYVIVEXKernel.LogException((int)CYVIVEXDataExceptionCode.DATAPROVIDER_CONNECTION_ESTABLISH_ERROR, this, exc);
            }

            return this.ConnectionEstablished;
        }

        /// <summary>
        /// All consumers on the same managed thread share one `SqlConnection`. It is opened inside
        /// the lock, so a slow open blocks other threads' `GetConnection` and `ReleaseConnection`.
        /// `ReleaseConnection` must be called on the same thread, since both look up the current
        /// thread id.
        /// </summary>
        public virtual SqlConnection GetConnection(Guid consumerId)
        {
            lock (m_connectionLock)
            {
                var threadId = Thread.CurrentThread.ManagedThreadId;

                PooledConnection pooledConnection = null;

                if (!m_connections.TryGetValue(threadId, out pooledConnection))
                {
                    pooledConnection = new PooledConnection(this, threadId);
                    this.m_connections.Add(threadId, pooledConnection);
                }

                pooledConnection.RegisterConsumer(consumerId);

                SqlConnection conn = pooledConnection.Connection;
                // A missing, closed or broken connection is replaced. A broken one is closed
                // first, then a new connection is opened from the decrypted connect string.
                if (conn == null || conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
                {
                    if (conn != null) conn.Close();

                    // setup a new connection:
                    conn = new SqlConnection(ConnectionStringEncryptor.DecryptConnectionString(ConnectString));
                    conn.Open();
                    pooledConnection.Connection = conn;
                }

                return conn;
            }
        }

        /// <summary>
        /// Called from a thread other than the one that got the connection, this either finds no
        /// entry and does nothing, or deregisters from that thread's entry instead.
        /// </summary>
        public void ReleaseConnection(Guid consumerId)
        {
            lock (m_connectionLock)
            {
                var threadId = Thread.CurrentThread.ManagedThreadId;

                PooledConnection pooledConnection = null;

                if (m_connections.TryGetValue(threadId, out pooledConnection))
                {
                    if (pooledConnection == null) return;

                    pooledConnection.DeregisterConsumer(consumerId);
                }
            }
        }
        /// <summary>
        /// Gets the connection status
        /// </summary>
        public virtual bool ConnectionEstablished
        {
            get { return this.m_connectionOK; }
        }

        /// <summary>
        /// Closes the connection to the database
        /// </summary>
        public virtual void CloseConnection()
        {
            // Closing when not open, or with no database object, only raises an assertion and
            // returns.
            if (!ConnectionEstablished)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), (int)CYVIVEXDataAssertionCode.CONNECTION_ALREADY_CLOSED, this);
                return;
            }

            if (this.m_dataBase == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), (int)CYVIVEXDataAssertionCode.CONNECTION_DATABASE_NULL, this);
                return;
            }

            lock (m_connectionLock)
            {
                // close all connections
                var connections = new List<PooledConnection>(m_connections.Values);
                foreach (var conn in connections)
                {
                    conn?.Close();
                }

                m_connections.Clear();
            }

            // Resetting both fields allows `OpenConnection` to be called again.
            this.m_dataBase = null;
            this.m_connectionOK = false;
        }

        /// <summary>
        /// Returns an object of IDataFactory. 
        /// </summary>
        /// <param name="skipDatabaseAdaption">Whether the database adaption is skipped</param>
        public virtual IDataFactory CreateDataFactory(bool skipDatabaseAdaption)
        {
            // The factory gets a back-reference to this provider for its data access.
            DLMUBIKDataFactory dataFactory = new DLMUBIKDataFactory(skipDatabaseAdaption);
            dataFactory.DataProvider = this;
            return dataFactory;
        }

        /// <summary>
        /// Creates and initializes a CYVIVEX environment for CYVIVEX client applications
        /// </summary>
        /// <returns>new CYVIVEX environment as singleton</returns>
        public virtual async Task<IEnvironmentInitInfo> CreateEnvironment(EnvironmentParamter parameter)
        {
            if (!ConnectionEstablished)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), (int)CYVIVEXDataAssertionCode.CONNECTION_IS_NOT_OPEN, this);
                return null;
            }

            // `success` is set just before the successful return. Every other path after the
            // environment was created terminates it in the finally block.
            bool success = false;
            CYVIVEXEnvironment environment = null;
            try
            {
                // Create Environment that supplies access to database and core application services

                IDataFactory factory = CreateDataFactory(parameter.SkipDatabaseAdaption);
                if (factory != null)
                {
                    environment = InternalCreateEnvironmentObject(factory, parameter.ValidityDuration);

                    // Load and initialize the model at this point
                    IEnvironmentInitializer initializer = EnvironmentInitializer(environment);
                    if (initializer != null)
                    {
                        IEnvironmentInitInfo initInfo = await initializer.Initialize(parameter);
                        
                        // Missing modules are logged before `OK` is checked, so they are reported
                        // even when initialization succeeds.
                        LogEnvironmentInitProblems(initInfo);

                        if (initInfo != null && initInfo.OK)
                        {
                            success = true;
                            return initInfo;
                        }
                        else throw new InvalidProgramException("Initialization of environment failed !");
                    }
                    else throw new InvalidProgramException("Environment Initializer must not be null. Initialization of environment failed !");
                }
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException((int)CYVIVEXDataExceptionCode.DATAPROVIDER_ENVIRONMENT_CREATION_ERROR, this, exc);
            }
            finally
            {
                if (!success && environment != null)
                {
                    environment.Terminate();
                }
            }

            return null;
        }

        /// <summary>
        /// Every configured module that is not installed is logged as an exception but does not
        /// fail initialization.
        /// </summary>
        void LogEnvironmentInitProblems(IEnvironmentInitInfo initInfo)
        {
            if (initInfo != null && initInfo.InjectionInformation != null &&
                initInfo.InjectionInformation.ConfiguredModules != null)
            {
                foreach (var configModule in initInfo.InjectionInformation.ConfiguredModules)
                {
                    if (!configModule.Installed)
                    {
                        var message = string.Format("Configured CYVIVEX Module '{0}' [ID={1}] not installed on the current satellite!", configModule.Name, configModule.UID.ToString());
                        CYVIVEXKernel.LogException((int)CYVIVEXDataExceptionCode.ENVIRONMENT_CYVIVEX_MODULE_NOT_INSTALLED, this, new Exception(message));
                    }
                }
            }
        }

        /// <summary>
        /// Override point for subclasses that need their own environment type.
        /// </summary>
        protected virtual CYVIVEXEnvironment InternalCreateEnvironmentObject(IDataFactory factory, int validityDuration)
        {
            return new CYVIVEXEnvironment(factory, validityDuration);
        }

        #endregion

        #region SQL handling

        /// <summary>
        /// Returns a Data Reader for a specific Query
        /// </summary>
        /// <param name="sqlCommand">Text command to be transformed</param>
        public virtual IDataReader ExecuteReader(string sqlCommand)
        {
            try
            {
                if (LogSqlStatements)
                    CYVIVEXKernel.LogSQLStatement(sqlCommand);

                // The caller owns and must dispose the returned reader. After any error the result
                // is null, so callers must check for it.
                return this.m_dataBase.ExecuteReader(CommandType.Text, sqlCommand);
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException((int)CYVIVEXDataExceptionCode.DATAPROVIDER_EXECUTE_READER_ERROR, this, exc);
            }

            return null;
        }

        /// <summary>
        /// The statement is rendered with `ToString` and executed as plain text without parameters.
        /// </summary>
        internal virtual IDataReader ExecuteReader(SQLStatement sqlCommand)
        {
            return ExecuteReader(sqlCommand.ToString());
        }

        /// <summary>
        /// Returns a Data Reader for a specific Query
        /// </summary>
        /// <param name="command">Command to be executed</param>
        public virtual IDataReader ExecuteReader(DbCommand command)
        {
            try
            {
                if (LogSqlStatements)
                    CYVIVEXKernel.LogSQLCommand(command);
                return this.m_dataBase.ExecuteReader(command);
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException((int)CYVIVEXDataExceptionCode.DATAPROVIDER_EXECUTE_READER_ERROR, this, exc);
            }

            return null;
        }

        /// <summary>
        /// Executes a SQL command
        /// </summary>
        /// <param name="sqlCommand">SQL command as string object</param>
        /// <returns>Returns the number of affected rows</returns>
        public virtual int ExecuteNonQuery(string sqlCommand)
        {
            // -1 keeps the command's default timeout, because only values >= 0 are applied.
            return ExecuteNonQuery(sqlCommand, -1);
        }

        /// <summary>
        /// Executes a SQL command with timeout
        /// </summary>
        /// <param name="sqlCommand">SQL command as string object</param>
        /// <returns>Returns the number of affected rows</returns>
        public virtual int ExecuteNonQuery(string sqlCommand, int timeout)
        {
            try
            {
                if (LogSqlStatements)
                    CYVIVEXKernel.LogSQLStatement(sqlCommand);

                DbCommand cmd = this.m_dataBase.GetSqlStringCommand(sqlCommand);
                if (timeout >= 0)
                    cmd.CommandTimeout = timeout;

                return this.m_dataBase.ExecuteNonQuery(cmd);
            }
            catch (TransactionAbortedException abort)
            {
                CYVIVEXKernel.LogException(5201, this, abort);
                CYVIVEXKernel.LogError(5201, this, MethodInfo.GetCurrentMethod(), "Transaction aborted due to timeout. You have to configure the max timout for transactions. " + Environment.NewLine + "This must be done in the machine.config in C:\\Windows\\Microsoft.NET\\Framework\\v4.0.30319\\Config: " + Environment.NewLine + "<configuration> <system.transactions> <machineSettings maxTimeout=\"01:00:00\" /> </system.transactions> </configuration>");
                throw abort;
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException((int)CYVIVEXDataExceptionCode.DATAPROVIDER_EXECUTE_NON_QUERY_ERROR, this, exc);
            }

            return 0;
        }

        /// <summary>
        /// Builds but does not execute the command. The caller runs it, for example via
        /// `ExecuteReader(DbCommand)`.
        /// </summary>
        internal virtual DbCommand BuildSelectCommand(SQLStatement sqlStatement, DBColumnDescriptor[] columnParameters = null)
        {
            if (sqlStatement == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), (int)UBIKDBAssertionCode.SQL_STATEMENT_IS_NOT_VALID, this);
                return null;
            }

            try
            {
                DbCommand cmd = this.Database.GetSqlStringCommand(sqlStatement.ToString());

                // some columed descriptors may have identical parameter names (e.g. 'ClusterConceptList')
                // so we have to check this before we add parameters
                if (columnParameters != null)
                {
                    // The first descriptor wins for each parameter name. For example, two
                    // descriptors named "ClusterConceptList" bind only the first value. Null
                    // descriptors and those with a null `ColumnValue` add no parameter at all.
                    HashSet<string> parameters = new HashSet<string>();
                    foreach (DBColumnDescriptor descriptor in columnParameters)
                    {
                        if (descriptor != null && descriptor.ColumnValue != null && !parameters.Contains(descriptor.ParameterName))
                        {

                            this.Database.AddInParameter(cmd, descriptor.ParameterName, descriptor.DataBaseType, descriptor.ColumnValue);
                            parameters.Add(descriptor.ParameterName);
                        }
                    }
                }

                return cmd;
            }
            catch (Exception exc)
            {
                // Errors while building are logged and give null, like a null statement.
                CYVIVEXKernel.LogException((int)UBIKDBExceptionCode.SQL_QUERY_BUILDER_ERROR, this, exc);
            }

            return null;
        }

        #endregion
    }
}
