/*
 * Builds parameterized INSERT commands that write one change-log row for each changed field
 * flagged for logging, without executing them. BuildLogValueChangeCommands filters the incoming
 * descriptors and asks BuildLogTableColumnDescriptors for the property name, index and
 * previous-value columns of each one. It then puts the fixed key, session, version, timestamp and
 * validation columns in front of them and turns the row into SQL text plus bound parameters.
 * Column names other than the table name and the ID column are formed by
 * DataFactory.ColumnNameManager each time they are read, so the factory must be set before any
 * command is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace CYVIVEX.Data.SQLServer
{
    internal class ChangedValueLoggingManager : IChangedValueLoggingManager
    {
        /// <summary>
        /// Table name returned by LogChangeTableName; unlike most column names it is used as is and
        /// not passed through the column name manager.
        /// </summary>
        public static string TABLE_NAME = "UST_CHANGELOG";
        /// <summary>
        /// Used unchanged by ContentIDColumnName; the other column constants below are passed
        /// through ColumnNameManager.CreateName before use.
        /// </summary>
        protected static string ID_COLUMN_NAME = "ID";
        protected static string TS_COLUMN_NAME = "TS";
        protected static string VALIDATION_TS_COLUMN_NAME = "VALIDATION_TS";
        protected static string VALIDATION_LOGIN_COLUMN_NAME = "VALIDATION_LOGIN";
        protected static string VERSION_COLUMN_NAME = "VERSION";
        protected static string SESSION_COLUMN_NAME = "UPDATESESSION";
        protected static string NAME_COLUMN_NAME = "NAME";
        protected static string IDX_COLUMN_NAME = "IDX";

        /// <summary>
        /// SQLDataFactory der die GT beschreibt
        /// </summary>
        protected SQLDataFactory DataFactory { get; set; }

        /// <summary>
        /// Datenbank des Manager
        /// </summary>
        protected SqlDatabase DataBase { get; set; }

        /// <summary>
        /// Erzeugt eine neue Instanz von ChangedValueLoggingManager
        /// </summary>
        /// <param name="dataBase">Entrprise-Datenbankkonnektor, über den der Zugriff läuft</param>
        /// <param name="factory">SQLDataFactory der die GT beschreibt</param>
        public ChangedValueLoggingManager(SqlDatabase dataBase, SQLDataFactory factory)
        {
            // Both values are stored without checks; a null factory only shows up later as a
            // NullReferenceException when a name getter or the property-column parsing runs.
            DataFactory = factory;
            DataBase = dataBase;
        }

        /// <summary>
        /// The command builder reads every name through these virtual properties, so a subclass can
        /// redirect the log to another table or other columns by overriding them.
        /// </summary>
        public virtual string LogChangeTableName
        {
            get { return TABLE_NAME; }
        }

        public virtual string ContentIDColumnName
        {
            get
            {
                return ID_COLUMN_NAME;
            }
        }

        public virtual string TSColumnName
        {
            get
            {
                // The name is rebuilt on every read; nothing is cached.
                return DataFactory.ColumnNameManager.CreateName(TS_COLUMN_NAME);
            }
        }

        public virtual string ValidationTSColumnName
        {
            get
            {
                return DataFactory.ColumnNameManager.CreateName(VALIDATION_TS_COLUMN_NAME);
            }
        }

        public virtual string ValidationLoginColumnName
        {
            get
            {
                return DataFactory.ColumnNameManager.CreateName(VALIDATION_LOGIN_COLUMN_NAME);
            }
        }

        public virtual string VersionColumnName
        {
            get
            {
                return DataFactory.ColumnNameManager.CreateName(VERSION_COLUMN_NAME);
            }
        }

        public virtual string UpdateSessionColumnName
        {
            get
            {
                return DataFactory.ColumnNameManager.CreateName(SESSION_COLUMN_NAME);
            }
        }

        public virtual string PropertyNameColumnName
        {
            get
            {
                return DataFactory.ColumnNameManager.CreateName(NAME_COLUMN_NAME);
            }
        }

        public virtual string PropertyIndexColumnName
        {
            get
            {
                return DataFactory.ColumnNameManager.CreateName(IDX_COLUMN_NAME);
            }
        }

        #region IChangedValueLoggingManager Members


        /// <summary>
        /// Erzeugt alle Insert-Kommandos für Log-Einträge von Feldänderungen
        /// </summary>
        /// <param name="uid">UID des entsprechenden Contents</param>
        /// <param name="version">Version des entsprechenden Contents</param>
        /// <param name="sessionUID">ID des aktuellen SQLSessions</param>
        /// <param name="globalTimeStamp">Globaler Zeitstempel des Updates</param>
        /// <param name="propColumns">Array der Feldbeschreibungen</param>
        /// <returns>Liste von Kommandoobjekten</returns>
        public virtual List<DbCommand> BuildLogValueChangeCommands(Guid uid, int version, Guid sessionUID, DateTime globalTimeStamp, IColumnDescriptor[] propColumns)
        {
            // Stays empty when propColumns is null or empty, or when no column qualifies, so
            // callers always get a list and never null.
            List<DbCommand> result = new List<DbCommand>();

            if ((propColumns != null) && (propColumns.Length > 0))
            {
                foreach (IColumnDescriptor colDescriptor in propColumns)
                {
                    // Descriptors that are not DBColumnDescriptor are skipped, as are those whose
                    // LogChangedValue flag is off.
                    if((colDescriptor as DBColumnDescriptor) != null && (colDescriptor as DBColumnDescriptor).LogChangedValue)
                    {
                        DBColumnDescriptor[] logColumns = BuildLogTableColumnDescriptors(colDescriptor as DBColumnDescriptor);
                        // An empty array means the column name was not recognized as a property
                        // column, and then no log row is produced for it.
                        if ((logColumns != null) && (logColumns.Length > 0))
                        {
                            List<DBColumnDescriptor> logEntryDescriptor = new List<DBColumnDescriptor>();
                            // Fixed columns come first in a set order; the same list later drives
                            // parameter binding, so column and parameter order always match.
                            logEntryDescriptor.Add(new DBColumnDescriptor(ContentIDColumnName, uid, DbType.Guid));
                            logEntryDescriptor.Add(new DBColumnDescriptor(UpdateSessionColumnName, sessionUID, DbType.Guid));
                            logEntryDescriptor.Add(new DBColumnDescriptor(VersionColumnName, version, DbType.Int32));
                            // A per-column ChangeLogTS overrides the shared update time; for
                            // example, with a global time of 10:00 and ChangeLogTS 09:55, the row
                            // is stored with 09:55.
                            DateTime logTS = globalTimeStamp;
                            if ((colDescriptor as DBColumnDescriptor).ChangeLogTS != null)
                            {
                                logTS = (colDescriptor as DBColumnDescriptor).ChangeLogTS.Value;
                            }
                            logEntryDescriptor.Add(new DBColumnDescriptor(TSColumnName, logTS, DbType.DateTime));
                            // Validation columns are added even when no value exists, with null as
                            // the value, so every log insert has the same column set.
                            if ((colDescriptor as DBColumnDescriptor).ValidationTS != null)
                            {
                                logEntryDescriptor.Add(new DBColumnDescriptor(ValidationTSColumnName, (colDescriptor as DBColumnDescriptor).ValidationTS.Value, DbType.DateTime));
                            }
                            else
                            {
                                logEntryDescriptor.Add(new DBColumnDescriptor(ValidationTSColumnName, null, DbType.DateTime));
                            }
                            if ((colDescriptor as DBColumnDescriptor).ValidationLogin != null)
                            {
                                logEntryDescriptor.Add(new DBColumnDescriptor(ValidationLoginColumnName, (colDescriptor as DBColumnDescriptor).ValidationLogin.Value, DbType.Guid));
                            }
                            else
                            {
                                logEntryDescriptor.Add(new DBColumnDescriptor(ValidationLoginColumnName, null, DbType.Guid));
                            }
                            // Property name, index and, where available, the old value are
                            // appended after the fixed columns.
                            logEntryDescriptor.AddRange(logColumns);
                            SQLStatement statement = SQLStatement.CreateInsertIntoStatement(LogChangeTableName, logEntryDescriptor.ToArray());
                            // Values are not written into the SQL text; they are bound below as
                            // parameters, using each descriptor's ParameterName.
                            DbCommand command = DataBase.GetSqlStringCommand(statement.ToString());
                            // If no command is returned, the field is silently left out of the
                            // result.
                            if (command != null)
                            {
                                foreach(DBColumnDescriptor desc in logEntryDescriptor)
                                {
                                    // Each parameter uses the descriptor's own DbType, including
                                    // null values for the validation columns.
                                    DataBase.AddInParameter(command, desc.ParameterName, desc.DataBaseType, desc.ColumnValue);
                                }
                                result.Add(command);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the property-specific log columns for one changed field, or an empty array when
        /// column is null or its name does not parse as a property column.
        /// </summary>
        private DBColumnDescriptor[] BuildLogTableColumnDescriptors(DBColumnDescriptor column)
        {
            List<DBColumnDescriptor> logColumns = new List<DBColumnDescriptor>();
            if (column != null)
            {
                string propertyName = null;
                // Placeholders only; IsValidPropertyColumnName sets both through its out
                // parameters.
                int propertyIndex = -1;
                if (DataFactory.ColumnNameManager.IsValidPropertyColumnName(column.ColumnName, out propertyName, out propertyIndex))
                {
                    logColumns.Add(new DBColumnDescriptor(PropertyNameColumnName, propertyName, DbType.String));
                    logColumns.Add(new DBColumnDescriptor(PropertyIndexColumnName, propertyIndex, DbType.Int32));
                    // The old-value column is chosen by the field's data type through the sandbox
                    // manager's naming helper.
                    string oldValueColumnName = SandboxSQLDataManagerV252.BuildSandboxValueColumnName(DataFactory, column.DataBaseType);
                    // When no column name exists for that type, the row still logs the name and
                    // index but not the previous value.
                    if (!String.IsNullOrEmpty(oldValueColumnName))
                    {
                        // PreviousValue is bound with the field's own DbType, so the log column
                        // keeps the source column's type.
                        logColumns.Add(new DBColumnDescriptor(oldValueColumnName, column.PreviousValue, column.DataBaseType));
                    }
                }
            }

            return logColumns.ToArray();
        }

        #endregion
    }

}
