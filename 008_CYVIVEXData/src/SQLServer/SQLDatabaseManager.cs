/*
 * Builds SQL Server DbCommand objects from SQLStatement trees and column descriptors through an
 * Enterprise Library SqlDatabase, leaving the data-specific insert, update, view and select
 * builders to subclasses. Every builder reads DataBase, and several read DataFactory, IDColumnName
 * or MetaIDColumnName, so these must be assigned before any call. Most builders catch exceptions,
 * log them through CYVIVEXKernel.LogException and return null, false or an empty list instead of
 * throwing. The cleanup builders read object names from the system catalog through a caller's
 * SQLDataProvider and return DROP commands without running them. The changed-value logging manager
 * is created once and then cached in an instance field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Data;
using System.Data.Common;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SQLServer
{
    using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    internal abstract class SQLDatabaseManager : IDatabaseManager
    {
        public static int NO_INDEX_IDENTIFIER = -1;
        /// <summary>
        /// Schema name that BuildTableName puts in front of names while SchemaBinding is on.
        /// </summary>
        public static String DATABASE_OWNER = "dbo";
        /// <summary>
        /// Together with SYSTEM_TABLES_VIEW and SYSTEM_VIEWS_VIEW this forms the catalog sources
        /// [sys].[TABLES] and [sys].[VIEWS] that the cleanup builders read names from.
        /// </summary>
        public static String DATABASE_SYS_OWNER = "sys";
        public static String SYSTEM_TABLES_VIEW = "TABLES";
        public static String SYSTEM_VIEWS_VIEW = "VIEWS";
        /// <summary>
        /// View name that IsSystemViewName treats as a system view, so view cleanup keeps it even
        /// when the caller's valid list lacks it.
        /// </summary>
        public static String SYSTEM_PROPERTY_VIEWNAME = "URV_METAPROPERTIES";

        /// <summary>
        /// Filled on the first ChangedValueLoggingManager call that passes a SQLDataFactory and
        /// reused after that.
        /// </summary>
        private IChangedValueLoggingManager m_changeLogManager = null;


        #region IDatabaseManager Members
        public abstract IDBIndexManager DataBaseIndexManager();

        public abstract List<DbCommand> BuildInsertCommands(string tablename, Guid uid, Guid? metaClassID, IColumnDescriptor[] columns);
        public abstract List<DbCommand> BuildUpdateCommands(string tablename, Guid uid, IColumnDescriptor[] columns);
        public abstract List<DbCommand> BuildViewCommands(string viewName, string tablename, string parentViewName, Guid uid, Guid? metaUID, IColumnDescriptor[] propColumns);
        public abstract List<DbCommand> BuildDropViewCommands(string viewName, string tablename);
        public abstract List<DbCommand> BuildTransferDataCommands(string sourceTableName, string targetTableName, IColumnDescriptor[] columns);
        public abstract List<DbCommand> BuildClearDataCommands(string tableName, IColumnDescriptor[] columns);
        public abstract List<DbCommand> BuildSelectValidationInstances(string tableName, string viewName, string propertyName);
        public abstract List<DbCommand> BuildSelecProxyInstances(string tableName, string viewName, string[] propertyNames);

        /// <summary>
        /// Supplies the column and table name managers and the delete info column that the
        /// validation and removal builders use.
        /// </summary>
        protected SQLDataFactory DataFactory { get; set; }
        protected SqlDatabase DataBase { get; set; }

        /// <summary>
        /// Key and meta key column names; they fill the select lists of the data views and the ID
        /// subqueries of the validation and removal builders.
        /// </summary>
        protected String IDColumnName { get; set; }
        protected String MetaIDColumnName { get; set; }

        public String DataBaseDateFormatString { get; set; }
        public bool SchemaBinding { get; set; }
        
        /// <summary>
        /// Only elements that are DBColumnDescriptor take part, and other descriptor kinds are
        /// dropped silently. Returns null when none are left or when building fails, so callers
        /// must handle a null command.
        /// </summary>
        public virtual DbCommand BuildInsertCommand(string tableName, IColumnDescriptor[] columnDescriptors)
        {
            try
            {
                // filter db column descriptors
                List<DBColumnDescriptor> dbDescriptors = new List<DBColumnDescriptor>();
                foreach (IColumnDescriptor descriptor in columnDescriptors)
                    if (descriptor is DBColumnDescriptor)
                        dbDescriptors.Add((DBColumnDescriptor)descriptor);

                if (dbDescriptors.Count > 0)
                {
                    SQLStatement statement = SQLStatement.CreateInsertIntoStatement(tableName, dbDescriptors.ToArray());

                    DbCommand command = DataBase.GetSqlStringCommand(statement.ToString());

                    foreach (var descriptor in dbDescriptors)
                    {
                        // Only descriptors that support parameters get a bound value, while the
                        // statement text is built from all filtered descriptors.
                        if (descriptor.SupportsParameter)
                            DataBase.AddInParameter(command, descriptor.ParameterName, descriptor.DataBaseType, descriptor.ColumnValue);
                    }

                    return command;
                }
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(DataExceptionCodes.SQLBuildInsertCommandsFailed, this, e);
            }

            return null;
        }

        /// <summary>
        /// Turns any SQLStatement into a command, not only SELECTs; BuildRemoveDeletedRecords
        /// passes a DELETE through it. A null statement raises an assertion and returns null, and
        /// any error while building is logged and also returns null.
        /// </summary>
        internal virtual DbCommand CreateSelectCommand(SQLStatement sqlStatement, IColumnDescriptor[] columnParameters)
        {
            if (sqlStatement == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), DataExceptionCodes.SQLSelectStructIsInvalid, this);
                return null;
            }

            try
            {
                DbCommand command = DataBase.GetSqlStringCommand(sqlStatement.ToString());
                if (columnParameters != null)
                {
                    System.Collections.Generic.HashSet<string> mappedColumns = new System.Collections.Generic.HashSet<string>();
                    // The foreach casts each element to DBColumnDescriptor, so an element of
                    // another descriptor kind throws and the whole call returns null through the
                    // catch.
                    foreach (DBColumnDescriptor descriptor in columnParameters)
                    {
                        // Null entries and descriptors whose value is null bind no parameter.
                        if (descriptor != null && descriptor.ColumnValue != null)
                        {
                            // The first descriptor with a given parameter name wins. For example,
                            // if two descriptors share "@P" with values 1 and 2, only 1 is bound,
                            // which keeps AddInParameter from adding the same name twice.
                            if (!mappedColumns.Contains(descriptor.ParameterName)) // only one mapping
                            {
                                DataBase.AddInParameter(command, descriptor.ParameterName, descriptor.DataBaseType, descriptor.ColumnValue);
                                mappedColumns.Add(descriptor.ParameterName);
                            }
                        }
                    }
                }

                return command;
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(DataExceptionCodes.SQLBuildSelectCommandFailed, this, e);
            }
            return null;
        }

        /// <summary>
        /// Both arrays must have DBColumnDescriptor[] as their runtime array type. An
        /// IColumnDescriptor[] that holds only DBColumnDescriptor objects fails the check, as does
        /// a null array, and the method then returns null.
        /// </summary>
        public virtual DbCommand BuildUpdateCommand(string tableName, 
            IColumnDescriptor[] columnDescriptors, 
            IColumnDescriptor[] whereColumns)
        {
            try
            {
                if (columnDescriptors is DBColumnDescriptor[] &&
                    whereColumns is DBColumnDescriptor[])
                {
                    SQLStatement statement = 
                        SQLStatement.CreateUpdateStatement(tableName, 
                        (DBColumnDescriptor[])columnDescriptors, 
                        (DBColumnDescriptor[])whereColumns);

                    DbCommand command = DataBase.GetSqlStringCommand(statement.ToString());

                    foreach (DBColumnDescriptor desc in columnDescriptors )
                    {
                        // Auto-increased columns are left out of the SET parameters, while the
                        // WHERE columns below are bound whenever they support parameters.
                        if (!desc.AutoIncreaseValue && desc.SupportsParameter)
                            DataBase.AddInParameter(command, desc.ParameterName, desc.DataBaseType, desc.ColumnValue);
                    }

                    foreach (DBColumnDescriptor desc in whereColumns)
                    {
                        if(desc.SupportsParameter)
                            DataBase.AddInParameter(command, desc.ParameterName, desc.DataBaseType, desc.ColumnValue);
                    }
                    
                    return command;
                }
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(DataExceptionCodes.SQLBuildUpdateCommandsFailed, this, e);
            }

            return null;
        }

        /// <summary>
        /// Renders a value as SQL text. DateTime values use DataBaseDateFormatString, and Double
        /// values have commas turned into dots, so a culture that prints 3.5 as "3,5" still yields
        /// "3.5". All other types use plain ToString.
        /// </summary>
        public virtual String ConvertToDataBaseFormat(object value, DbType type)
        {
            if(type == DbType.DateTime)
            {
                if (value != null)
                {
                    return ((DateTime)value).ToString(DataBaseDateFormatString);
                }                
            }
            if(type == DbType.Double)
            {
                if (value != null)
                {
                    string strValue = value.ToString();
                    return strValue.Replace(',', '.');
                }
            }

            return value.ToString();
        }

        /// <summary>
        /// Runs the name through BuildTableName first. On failure it logs, leaves dropViewCommand
        /// null and returns false.
        /// </summary>
        protected bool CreateDropViewCommand(string viewName, out DbCommand dropViewCommand)
        {
            dropViewCommand = null;
            try
            {
                dropViewCommand = DropViewCommand(BuildTableName(viewName));
                return true;
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(DataExceptionCodes.SQLCreateDropViewCommandFailed, this, e);
            }
            return false;
        }

        public virtual DbCommand DropViewCommand(string viewName)
        {
            SQLStatement sqlStatement = SQLStatement.CreateDropViewCommand(viewName);
            return DataBase.GetSqlStringCommand(sqlStatement.ToString());
        }

        /// <summary>
        /// Keeps only DBColumnDescriptor elements as the select list, selects them from tableName
        /// with inStruct as the optional condition, and wraps the result in a view statement that
        /// follows SchemaBinding. Errors are logged without a source object and yield null.
        /// </summary>
        internal virtual DbCommand CreateViewCommand(string viewName, string tableName, SQLStatement inStruct, IColumnDescriptor[] columnDescriptors)
        {
            try
            {
                List<DBColumnDescriptor> dbDescriptors = new List<DBColumnDescriptor>();
                foreach (IColumnDescriptor descriptor in columnDescriptors)
                    if (descriptor is DBColumnDescriptor)
                        dbDescriptors.Add((DBColumnDescriptor)descriptor);

                SQLStatement sqlStatement = SQLStatement.CreateSelectStatement(tableName, SQLStatement.CreateSelectPart(dbDescriptors.ToArray()), inStruct, null);

                var viewStruct = SQLStatement.CreateViewStatement(viewName, sqlStatement, SchemaBinding);
                return DataBase.GetSqlStringCommand(viewStruct.ToString());
            }
            catch(Exception e)
            {
                CYVIVEXKernel.LogException(DataExceptionCodes.SQLCreateViewCommandFailed, null, e);
            }
            return null;
        }

        /// <summary>
        /// Builds a view over two sources. The parent view's ID and meta ID, qualified by the
        /// parent view name, come first, followed by the property columns. For parent "P" and table
        /// "T" without schema binding, the sources are "[P], [T]" joined by the condition "P.ID =
        /// T.ID". Because CreateViewCommand catches its own errors, a true result can still come
        /// with a null command.
        /// </summary>
        protected virtual bool CreateDataViewCommand(string viewName, string parentViewName, 
            string tableViewName, IColumnDescriptor[] propColumns, out DbCommand command)
        {
            command = null;
            try
            {
                List<DBColumnDescriptor> dbDescriptors = new List<DBColumnDescriptor>();

                // include meta class and object id
                dbDescriptors.Add(new DBColumnDescriptor(String.Format("{0}.{1}", parentViewName, IDColumnName), null, DbType.Guid));
                dbDescriptors.Add(new DBColumnDescriptor(String.Format("{0}.{1}", parentViewName, MetaIDColumnName), null, DbType.Guid));

                // add further columns
                if (propColumns != null)
                {
                    // Only DBColumnDescriptor elements are appended; other descriptor kinds are
                    // skipped.
                    dbDescriptors.AddRange(propColumns.OfType<DBColumnDescriptor>());
                }

                // create from tables
                String from_t = String.Format("{0}, {1}", BuildTableName(parentViewName), BuildTableName(tableViewName));
                
                // [table1].ID = [table2].ID
                SQLStatement inStruct = new SQLConstant(String.Format("{0}.ID = {1}.ID", parentViewName, tableViewName));

                command = CreateViewCommand(BuildTableName(viewName), from_t, inStruct, dbDescriptors.ToArray());
            }
            catch(Exception e)
            {
                CYVIVEXKernel.LogException(DataExceptionCodes.SQLCreateDataViewCommandFailed, this, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Single-source variant that selects ID, meta ID and the property columns straight from
        /// tableViewName, with no condition. Each property descriptor is copied with a null value,
        /// so only its name and type reach the view definition. As with the other overload, true
        /// can come with a null command.
        /// </summary>
        protected virtual bool CreateDataViewCommand(string viewName, string tableViewName, 
            IColumnDescriptor[] propColumns, out DbCommand command)
        {
            command = null;
            try
            {
                List<DBColumnDescriptor> dbDescriptors = new List<DBColumnDescriptor>();

                // include meta class and object id
                dbDescriptors.Add(new DBColumnDescriptor(IDColumnName, null, DbType.Guid));
                dbDescriptors.Add(new DBColumnDescriptor(MetaIDColumnName, null, DbType.Guid));

                // correct all db column desc to have null value
                if (propColumns != null)
                {
                    foreach ( DBColumnDescriptor srcdescriptor in propColumns.OfType<DBColumnDescriptor>())
                    {
                        DBColumnDescriptor descriptor = new DBColumnDescriptor(srcdescriptor.ColumnName, null, srcdescriptor.DataBaseType);
                        dbDescriptors.Add(descriptor);
                    }
                }

                command = CreateViewCommand(BuildTableName(viewName), BuildTableName(tableViewName), null, dbDescriptors.ToArray());
            }
            catch(Exception e)
            {
                CYVIVEXKernel.LogException(DataExceptionCodes.SQLCreateDataViewCommandFailed, this, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Already bracketed names pass unchanged, so a name can safely go through this twice.
        /// Otherwise "Items" becomes "[dbo].[Items]" with SchemaBinding on and "[Items]" with it
        /// off.
        /// </summary>
        protected virtual String BuildTableName(String nativeName)
        {
            if (nativeName.StartsWith("["))
                return nativeName;
            else if (SchemaBinding)
                return String.Format("[{0}].[{1}]", DATABASE_OWNER, nativeName);
            else
                return String.Format("[{0}]", nativeName);
        }

        /// <summary>
        /// Selects the NAME column of the given catalog view and returns the names without
        /// duplicates. On any error it logs and returns whatever was read so far, possibly nothing,
        /// and cleanup then builds no drop commands for the names it never saw.
        /// </summary>
        private List<String> FetchDBTableNames(SQLDataProvider provider, String systemTableName)
        {
            List<String> dbTableNameCollection = new List<string>();

            try
            {

                // create stmt
                SQLStatement columnValue = SQLStatement.CreateSelectPart("NAME");
                SQLStatement stmt = SQLStatement.CreateSelectStatement(systemTableName, columnValue, null, null);

                DbCommand cmd = DataBase.GetSqlStringCommand(stmt.ToString());

                using (IDataReader reader = provider.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        String name = reader.GetString(0);
                        if (!dbTableNameCollection.Contains(name))
                            dbTableNameCollection.Add(name);
                    }

                    reader.Close();
                }
            }
            catch(Exception e)
            {
                CYVIVEXKernel.LogException(DataExceptionCodes.SQLFetchingViewNamesFailed, this, e);
            }
            return dbTableNameCollection;
        }

        /// <summary>
        /// Strips brackets, then compares exactly and with case against the sandbox table name and
        /// the changed-value log table name.
        /// </summary>
        protected virtual bool IsSystemTableName(string tableName)
        {
            String checkString = tableName.Replace("[", "").Replace("]", "");
            return checkString.Equals(SandboxSQLDataManagerV202.TABLE_NAME_V21) || checkString.Equals(CYVIVEX.Data.SQLServer.ChangedValueLoggingManager.TABLE_NAME);
        }

        protected virtual bool IsSystemViewName(string viewName)
        {
            String checkString = viewName.Replace("[", "").Replace("]", "");
            return checkString.Equals(SYSTEM_PROPERTY_VIEWNAME);
        }

        /// <summary>
        /// A name passes if the valid list holds it bare or in single brackets. For example,
        /// "Items" matches "Items" or "[Items]" but not "[dbo].[Items]", and the match is exact and
        /// case-sensitive. Names that fail fall back to the system table or view check.
        /// </summary>
        private bool IsValidDatabaseStructName(string nameToCheck, string[] validNames, bool isViewName)
        {
            String decoratedDatabaseName = String.Format("[{0}]", nameToCheck);

            // compare if table
            if( validNames.Contains(nameToCheck) || validNames.Contains(decoratedDatabaseName) )
                return true;

            // check System Tables / views
            if (isViewName)
                return IsSystemViewName(nameToCheck);
            else
                return IsSystemTableName(nameToCheck);
        }

        /// <summary>
        /// Lists every table name in [sys].[TABLES] and returns a DROP TABLE command for each one
        /// that is neither in validTableNames nor a system table. The commands are only built here;
        /// the caller runs them.
        /// </summary>
        public virtual List<DbCommand> BuildCleanTableStructureCommands(
            String[] validTableNames, SQLDataProvider provider)
        {
            // create result collection
            List<DbCommand> dropViewCommands = new List<DbCommand>();

            // create select stmt
            String systemTableName = String.Format("[{0}].[{1}]", DATABASE_SYS_OWNER, SYSTEM_TABLES_VIEW);
            var dbTableNameCollection = FetchDBTableNames(provider, systemTableName);

            // get all table names from data base that have nothing in common with known table names,
            // i.e. remove the old, unusable tables that remained from deletes
            foreach (var dbTable in dbTableNameCollection)
            {
                if (!IsValidDatabaseStructName(dbTable, validTableNames, false))
                {
                    DbCommand lDropViewCmd = DataBase.GetSqlStringCommand(SQLStatement.CreateDropTableCommand(dbTable).ToString());
                    if ( lDropViewCmd != null )
                    dropViewCommands.Add(lDropViewCmd);
                }
            }

            return dropViewCommands;
        }

        /// <summary>
        /// Makes the same pass over [sys].[VIEWS], returning a DROP VIEW command for each view that
        /// is neither in the valid list nor the system property view.
        /// </summary>
        public virtual List<DbCommand> BuildCleanViewStructureCommands(
            String[] validViewNames, SQLDataProvider provider)
        {
            // create result collection
            List<DbCommand> dropViewCommands = new List<DbCommand>();

            // create select stmt
            String viewNamesName = String.Format("[{0}].[{1}]", DATABASE_SYS_OWNER, SYSTEM_VIEWS_VIEW);
            var dbViewNameCollection = FetchDBTableNames(provider, viewNamesName);

            // get all view names from data base that have nothing in common with known view names,
            // i.e. remove the old, unusable views that remained from deletes
            foreach (var dbView in dbViewNameCollection)
            {
                if (!IsValidDatabaseStructName(dbView, validViewNames, true))
                {
                    DbCommand lDropViewCmd = DataBase.GetSqlStringCommand(SQLStatement.CreateDropViewCommand(dbView).ToString());
                    if ((lDropViewCmd) != null)
                        dropViewCommands.Add( lDropViewCmd );
                }
            }

            return dropViewCommands;
        }


        /// <summary>
        /// Produces one command for each statement that SQLStatement.CreateAlterTableAdd returns
        /// for the columns. If the array's runtime type is not DBColumnDescriptor[], the list is
        /// empty.
        /// </summary>
        public virtual List<DbCommand> BuildMaintainColumns(string tableName, IColumnDescriptor[] columns)
        {
            List<DbCommand> sqlTasks = new List<DbCommand>();

            if (columns is DBColumnDescriptor[])
            {
                foreach ( SQLStatement stmt in SQLStatement.CreateAlterTableAdd(tableName, (DBColumnDescriptor[])columns))
                {
                    DbCommand cmd = DataBase.GetSqlStringCommand(stmt.ToString());
                    if (cmd != null)
                        sqlTasks.Add(cmd);
                }
            }

            return sqlTasks;
        }

        public virtual List<DbCommand> BuildCreateTableCommands(string sourceTableName, string targetTableName, IColumnDescriptor[] columns)
        {
            return new List<DbCommand>();
        }

        /// <summary>
        /// While no manager exists, a null or non-SQL factory returns null and the next call tries
        /// again. Once created, the same instance is returned and later factory arguments are
        /// ignored.
        /// </summary>
        public virtual IChangedValueLoggingManager ChangedValueLoggingManager(IDataFactory factory)
        {
            if (m_changeLogManager == null)
            {
                if (factory != null && factory is SQLDataFactory)
                {
                    m_changeLogManager = new ChangedValueLoggingManager(this.DataBase, (SQLDataFactory)factory);
                }
            }

            return m_changeLogManager;
        }

        /// <summary>
        /// Wraps raw SQL text in a command, returning null after logging if that fails.
        /// </summary>
        public virtual DbCommand CreateSqlCommand(string sqlCommand)
        {
            try
            {
                var cmd = DataBase.GetSqlStringCommand(sqlCommand);
                return cmd;
            }
            catch(Exception e)
            {
                CYVIVEXKernel.LogException(DataExceptionCodes.SQLDatabaseCmdFailed, this, e);
            }
            return null;
        }



        /// <summary>
        /// Builds one query that selects IDs from the meta class's view where the delete info
        /// column matches its descriptor's value and the ID is in a subquery over the meta class's
        /// table. With a compare value, say 1, the subquery takes only rows whose NEEDSVALIDATION
        /// column equals 1; without one it takes every row. A null meta class gives an empty list.
        /// </summary>
        public virtual List<DbCommand> BuildSelectNeedValidationMetaProperties(MetaClass metaClass, int? needsValidationCompareValue)
        {
            if( metaClass != null )
            {
                var notDeletedCol = DataFactory.GetDeleteInfoColumnDescriptor();
                var cols = new List<DBColumnDescriptor>() { notDeletedCol };

                SQLGrouping whereClauseNeedVal = null;
                if (needsValidationCompareValue.HasValue)
                {
                    var needsValidationCol = new DBColumnDescriptor(DataFactory.ColumnNameManager.CreateName("NEEDSVALIDATION"), needsValidationCompareValue.Value, DbType.Int32);
                    whereClauseNeedVal = SQLStatement.CreateWherePart(needsValidationCol);
                    // The compare column joins the parameter list so its value is bound alongside
                    // the delete info value.
                    cols.Add(needsValidationCol);
                }

                var selContSql = SQLStatement.CreateSelectStatement(DataFactory.TableNameManager.CreateName(metaClass), SQLStatement.CreateSelectPart(IDColumnName), whereClauseNeedVal, null);
                var inStatement = new SQLInStruct(IDColumnName, selContSql);
                var whereClause = SQLStatement.CreateWherePart(new DBColumnDescriptor[] { notDeletedCol }, inStatement);

                var selPropSql = SQLStatement.CreateSelectStatement(DataFactory.ViewNameManager.CreateName(metaClass), SQLStatement.CreateSelectPart(IDColumnName), whereClause, null);

                // The returned list holds a null element if CreateSelectCommand failed.
                var cmd = CreateSelectCommand(selPropSql, cols.ToArray());

                return new List<DbCommand>() { cmd };
            }
            else
                return new List<DbCommand>();
        }

        /// <summary>
        /// Deletes from metaClassTableName every row whose ID is among rootTableName's rows with
        /// the delete info column equal to -1. A null or empty name on either side returns an empty
        /// list.
        /// </summary>
        public virtual List<DbCommand> BuildRemoveDeletedRecords(string metaClassTableName, string rootTableName)
        {
            if (!String.IsNullOrEmpty(metaClassTableName) && !String.IsNullOrEmpty(rootTableName))
            {
                // delete if delete == -1

                // where delete == -1
                var colDesc = new DBColumnDescriptor(DataFactory.ColumnNameManager.DeleteInfoName, -1, DbType.Int32);
                var whereClause = SQLStatement.CreateWherePart(colDesc);

                // select ID from Contents
                var selectStmt = SQLStatement.CreateSelectStatement(rootTableName, SQLStatement.CreateSelectPart(IDColumnName), whereClause, null);

                // in select
                var selectClause = new SQLInStruct(IDColumnName, selectStmt);

                // delete from table xyz where delete == -1
                var deleteSql = SQLStatement.CreateDeleteStatement(metaClassTableName, selectClause);
                // CreateSelectCommand serves the DELETE as well, since it only turns the statement
                // into text and binds the -1 parameter.
                var cmd = CreateSelectCommand(deleteSql, new IColumnDescriptor[] { colDesc });

                return new List<DbCommand>() { cmd };
            }
            else
                return new List<DbCommand>();
        }

        /// <summary>
        /// The table name goes into the ALTER INDEX text as given, without BuildTableName, so it
        /// has to arrive in a form SQL Server accepts. A null or empty name gives an empty list,
        /// and a failed CreateSqlCommand leaves a null element.
        /// </summary>
        public virtual List<DbCommand> BuildRebuildIndices(string tableName)
        {
            if (!String.IsNullOrEmpty(tableName))
            {
                return new List<DbCommand>() { CreateSqlCommand(String.Format("ALTER INDEX ALL ON {0} REBUILD", tableName)) };
            }
            else
                return new List<DbCommand>();
        }

        
        #endregion
    }
}
