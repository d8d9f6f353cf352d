/*
 * Declares the contract for building database commands. Each builder returns DbCommand objects,
 * which the caller then executes: inserts, updates, views, data transfer, table and view cleanup,
 * column maintenance, validation selects, deleted-record removal and index rebuilds. Two settable
 * properties carry the schema binding switch and the date format. Two factory-style methods hand
 * out the index manager and the changed-value logging manager.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Data.Common;

#endregion

namespace CYVIVEX.Data
{
    public interface IDatabaseManager
    {
        /// <summary>
        /// In the SQL Server implementation this switch adds the dbo schema to table names and is
        /// also passed to view statements.
        /// </summary>
        Boolean SchemaBinding { get; set;  }
        /// <summary>
        /// Format string used to render DateTime values into SQL text.
        /// </summary>
        String DataBaseDateFormatString { get; set; }

        /// <summary>
        /// These two builders return a single command; the SQL Server implementation returns null
        /// instead of throwing when building fails.
        /// </summary>
        DbCommand BuildInsertCommand(String tableName, IColumnDescriptor[] columnDescriptors);
        DbCommand BuildUpdateCommand(String tableName, IColumnDescriptor[] columnDescriptors, IColumnDescriptor[] whereColumns);
        
        List<DbCommand> BuildInsertCommands(String tablename, Guid uid, Guid? metaClassID, IColumnDescriptor[] columns);
        List<DbCommand> BuildUpdateCommands(String tablename, Guid uid, IColumnDescriptor[] columns);
        List<DbCommand> BuildViewCommands(string viewName, string tablename, string parentViewName, Guid uid, Guid? metaUID, IColumnDescriptor[] propColumns);
        List<DbCommand> BuildDropViewCommands(String viewName, String tablename);
        List<DbCommand> BuildTransferDataCommands(String sourceTableName, String targetTableName, IColumnDescriptor[] columns);
        List<DbCommand> BuildCreateTableCommands(String sourceTableName, String targetTableName, IColumnDescriptor[] columns);
        List<DbCommand> BuildClearDataCommands(String tableName, IColumnDescriptor[] columns);        

        // datenbank indexmanager instantiieren
        IDBIndexManager DataBaseIndexManager();

        // changedvaluelogging liefern 
        IChangedValueLoggingManager ChangedValueLoggingManager(IDataFactory factory);

        // struktur ansehen anhand der anzugebenden tabellen, löscht nicht benötigte Tabellen
        List<DbCommand> BuildCleanTableStructureCommands(String[] validTableNames, SQLDataProvider provider);
        /// <summary>
        /// The array holds the view names to keep; the SQL Server implementation builds drops for
        /// every catalog view not in it.
        /// </summary>
        List<DbCommand> BuildCleanViewStructureCommands(String[] validTableNames, SQLDataProvider provider);
        List<DbCommand> BuildMaintainColumns(String tableName, IColumnDescriptor[] columns);

        List<DbCommand> BuildSelectValidationInstances(string tableName, string viewName, string propertyName);
        List<DbCommand> BuildSelecProxyInstances(string tableName, string viewName, String[] propertyNames);

        List<DbCommand> BuildSelectNeedValidationMetaProperties(CYVIVEX.Kernel.MetaClass metaClass, int? needsValidationCompareValue);
        List<DbCommand> BuildRemoveDeletedRecords(String metaClassTableName, string rootTableName);
        List<DbCommand> BuildRebuildIndices(string tableName);
    }
}
