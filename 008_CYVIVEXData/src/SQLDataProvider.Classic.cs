using System;
using System.Collections.Generic;
using System.Data.Common;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data
{
    /// <summary>
    /// The commands of the classic generation: the classic factory (SQLDataFactory) asks the provider
    /// for the commands of a meta class, the provider has them built by the database manager of the
    /// class's storage mode and runs a batch of them in one transaction.
    /// </summary>
    public abstract partial class SQLDataProvider
    {
        /// <summary>
        /// The classic factory this provider serves, set when the factory takes the provider; the
        /// database managers read column and table names and the delete level from it.
        /// </summary>
        internal SQLDataFactory ClassicFactory { get; set; }

        /// <summary>
        /// The command builder of a storage mode: the live mode keeps a table per meta class, the
        /// sandbox keeps every property value as a row of the shared sandbox property table.
        /// </summary>
        internal virtual SQLDatabaseManager CreateDataBaseManager(bool liveMode)
        {
            SQLDataFactory factory = ClassicFactory;
            SQLDatabaseManager manager;
            if (liveMode)
            {
                manager = new LiveModeSQLDatabaseManager(m_dataBase, factory.ColumnNameManager.IDName, factory.ColumnNameManager.MetaIDName, factory);
            }
            else
            {
                manager = new SandboxSQLDataManagerV252(m_dataBase, factory.ColumnNameManager.IDName, factory.ColumnNameManager.MetaIDName, factory);
            }
            manager.SchemaBinding = UseSchemaBinding;
            manager.DataBaseDateFormatString = factory.DataBaseDateFormatString;
            return manager;
        }

        /// <summary>
        /// Whether the class is stored in a table of its own: released to the live mode, or a system
        /// class (which, as with the table names, is never sandboxed).
        /// </summary>
        private static bool HasOwnTable(MetaClass mClass)
        {
            return mClass.ReleasedToLiveMode || mClass.IsSystemObject;
        }

        private SQLDatabaseManager CreateDataBaseManager(MetaClass mClass)
        {
            return CreateDataBaseManager(HasOwnTable(mClass));
        }

        /// <summary>
        /// Runs the commands in their order on one connection in one transaction, so a failing command
        /// undoes the batch and its exception goes to the caller. Returns the number of rows the
        /// commands affected (statements that report none count 0).
        /// </summary>
        internal virtual int ExecuteDBCommands(DbCommand[] commands)
        {
            int affectedRows = 0;
            using (DbConnection connection = m_dataBase.CreateConnection())
            {
                connection.Open();
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    foreach (DbCommand command in commands)
                    {
                        if (LogSqlStatements)
                            CYVIVEXKernel.LogSQLCommand(command);

                        command.Connection = connection;
                        command.Transaction = transaction;
                        int rows = command.ExecuteNonQuery();
                        if (rows > 0)
                            affectedRows += rows;
                    }
                    transaction.Commit();
                }
            }
            return affectedRows;
        }

        /// <summary>
        /// A command for the given SQL text, or null (logged) when none can be made.
        /// </summary>
        internal virtual DbCommand BuildSqlCommand(string sqlCommand)
        {
            return CreateDataBaseManager(true).CreateSqlCommand(sqlCommand);
        }

        internal virtual List<DbCommand> BuildInsertCommands(MetaClass mClass, string tableName, Guid uid, Guid? metaClassID, IColumnDescriptor[] columns)
        {
            return CreateDataBaseManager(mClass).BuildInsertCommands(tableName, uid, metaClassID, columns);
        }

        internal virtual List<DbCommand> BuildUpdateCommands(MetaClass mClass, string tableName, Guid uid, IColumnDescriptor[] columns)
        {
            return CreateDataBaseManager(mClass).BuildUpdateCommands(tableName, uid, columns);
        }

        internal virtual List<DbCommand> BuildLogValueChangeCommands(Guid uid, int version, Guid sessionUID, DateTime timeStamp, IColumnDescriptor[] columns)
        {
            return CreateDataBaseManager(true).ChangedValueLoggingManager(ClassicFactory).BuildLogValueChangeCommands(uid, version, sessionUID, timeStamp, columns);
        }

        internal virtual List<DbCommand> BuildViewCommands(MetaClass mClass, string viewName, string tableName, string parentViewName, Guid metaClassUID, Guid? inheritOwnerUID, IColumnDescriptor[] columns)
        {
            return CreateDataBaseManager(mClass).BuildViewCommands(viewName, tableName, parentViewName, metaClassUID, inheritOwnerUID, columns);
        }

        internal virtual List<DbCommand> BuildDropViewCommands(MetaClass mClass, string viewName, string tableName)
        {
            return CreateDataBaseManager(mClass).BuildDropViewCommands(viewName, tableName);
        }

        internal virtual List<DbCommand> BuildMaintainColumns(MetaClass mClass, string tableName, IColumnDescriptor[] columns)
        {
            return CreateDataBaseManager(mClass).BuildMaintainColumns(tableName, columns);
        }

        /// <summary>
        /// Moves a class from the sandbox into the live mode: its live table is created from the
        /// class's own columns and filled from the sandbox view that stands in for its table, then
        /// the class's sandbox property rows are removed and its sandbox views dropped (the removal
        /// reads that view, so it comes before the drop). The views of the live form are built by
        /// UpdateViewStructures like after any change of the class; the parent's view name
        /// (metaAttributeViewName) is not needed for these steps.
        /// </summary>
        internal virtual List<DbCommand> BuildReleaseDataCommands(MetaClass mClass, string metaViewName, string liveDataTableName, string metaTableName, string metaAttributeViewName, IColumnDescriptor[] columns)
        {
            SQLDatabaseManager live = CreateDataBaseManager(true);
            SQLDatabaseManager sandbox = CreateDataBaseManager(false);

            var commands = new List<DbCommand>();
            commands.AddRange(live.BuildCreateTableCommands(metaTableName, liveDataTableName, columns));
            commands.AddRange(live.BuildTransferDataCommands(metaTableName, liveDataTableName, columns));
            commands.AddRange(sandbox.BuildClearDataCommands(metaTableName, columns));
            commands.AddRange(sandbox.BuildDropViewCommands(metaViewName, metaTableName));
            return commands;
        }

        /// <summary>
        /// Moves a class out of the live mode into the sandbox: each of its own columns is copied from
        /// the live table into sandbox property rows, then its live view and its live table are
        /// dropped. The sandbox views are built by UpdateViewStructures.
        /// </summary>
        internal virtual List<DbCommand> BuildSandboxingDataCommands(MetaClass mClass, string metaViewName, string instanceTableName, string liveTableName, IColumnDescriptor[] columns)
        {
            SQLDatabaseManager live = CreateDataBaseManager(true);
            SQLDatabaseManager sandbox = CreateDataBaseManager(false);

            var commands = new List<DbCommand>();
            commands.AddRange(sandbox.BuildTransferDataCommands(liveTableName, instanceTableName, columns));
            commands.AddRange(live.BuildDropViewCommands(metaViewName, liveTableName));
            commands.AddRange(live.BuildClearDataCommands(liveTableName, columns));
            return commands;
        }

        /// <summary>
        /// Drops the tables that are neither in the list nor system tables.
        /// </summary>
        internal virtual List<DbCommand> BuildDeleteUnusedTablesCommands(string[] validTableNames)
        {
            return CreateDataBaseManager(true).BuildCleanTableStructureCommands(validTableNames, this);
        }

        /// <summary>
        /// Drops the views that are neither in the list nor system views.
        /// </summary>
        internal virtual List<DbCommand> BuildDeleteUnusedViewsCommands(string[] validViewNames)
        {
            return CreateDataBaseManager(true).BuildCleanViewStructureCommands(validViewNames, this);
        }

        internal virtual List<DbCommand> BuildSelectNeedValidationMetaProperties(MetaClass metaClass, int? needsValidationCompareValue)
        {
            return CreateDataBaseManager(metaClass).BuildSelectNeedValidationMetaProperties(metaClass, needsValidationCompareValue);
        }

        internal virtual List<DbCommand> BuildFindInstancesWithValidationTS(MetaClass metaClass, string tableName, string viewName, string propertyName)
        {
            return CreateDataBaseManager(metaClass).BuildSelectValidationInstances(tableName, viewName, propertyName);
        }

        internal virtual List<DbCommand> BuildFindProxyInstances(MetaClass metaClass, string tableName, string viewName, string[] propertyNames)
        {
            return CreateDataBaseManager(metaClass).BuildSelecProxyInstances(tableName, viewName, propertyNames);
        }

        /// <summary>
        /// Deletes the rows of the class's table whose object is marked deleted in the table of its
        /// root class. A sandboxed class has no table of its own: its values are sandbox property
        /// rows, removed through its root (BuildRemoveDeletedSandBoxPropertyRecords).
        /// </summary>
        internal virtual List<DbCommand> BuildRemoveDeletedRecords(MetaClass metaClass)
        {
            if (!HasOwnTable(metaClass))
                return new List<DbCommand>();

            MetaClass rootClass = metaClass;
            while (rootClass.Inheritance != null)
                rootClass = rootClass.Inheritance;

            return CreateDataBaseManager(true).BuildRemoveDeletedRecords(ClassicFactory.TableNameManager.CreateName(metaClass), ClassicFactory.TableNameManager.CreateName(rootClass));
        }

        /// <summary>
        /// Deletes the sandbox property rows of the objects marked deleted in the given root class.
        /// </summary>
        internal virtual List<DbCommand> BuildRemoveDeletedSandBoxPropertyRecords(MetaClass rootClass)
        {
            return CreateDataBaseManager(false).BuildRemoveDeletedRecords(SandboxSQLDataManagerV202.TABLE_NAME_V21, ClassicFactory.TableNameManager.CreateName(rootClass));
        }

        /// <summary>
        /// Rebuilds the indexes of the class's table; a sandboxed class has none of its own.
        /// </summary>
        internal virtual List<DbCommand> BuildRebuildIndices(MetaClass metaClass)
        {
            if (!HasOwnTable(metaClass))
                return new List<DbCommand>();

            return CreateDataBaseManager(true).BuildRebuildIndices(ClassicFactory.TableNameManager.CreateName(metaClass));
        }

        internal virtual List<DbCommand> BuildRebuildIndicesForSandboxProperties()
        {
            return CreateDataBaseManager(false).BuildRebuildIndices(SandboxSQLDataManagerV202.TABLE_NAME_V21);
        }
    }
}
