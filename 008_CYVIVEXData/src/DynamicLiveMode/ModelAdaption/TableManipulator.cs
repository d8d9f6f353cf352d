using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using CYVIVEX.Data.DynamicLiveMode.DAO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption
{
    /// <summary>
    /// Carries out the schema changes of the Live Mode on SQL Server: the system tables, one table
    /// TBL_&lt;entity id&gt; per entity definition holding ID, METAID, ARCHIVESTATUS and one column
    /// COL_&lt;column id&gt; per property assignment, its table type, indexes, reporting views, the
    /// change notification trigger of root tables and number sequences. Names are built from ids
    /// only; values always go in as parameters.
    /// </summary>
    public class TableManipulator : ITableManipulator
    {
        public const string TABLE_PREFIX = "TBL_";
        public const string COLUMN_PREFIX = "COL_";
        public const string TYPE_PREFIX = "TYP_";
        public const string TRIGGER_PREFIX = "TRG_CN_";
        public const string INDEX_PREFIX = "IDX";
        public const string PRIMARYKEY_PREFIX = "PK";
        public const string SEQUENCE_TABLE_NAME = "UST_SEQUENCE_STATE";
        public const string SEQUENCE_ID_COLUMN_NAME = "SEQUENCE_ID";
        public const string MAX_SEQUENCE_VALUE_COLUMN_NAME = "MAX_SEQUENCE_VALUE";

        /// <summary>
        /// DDL can run long on big tables, so no client timeout applies.
        /// </summary>
        private const int DDL_COMMAND_TIMEOUT = 0;

        public TableManipulator(CYVIVEXEnvironment environment)
        {
            Environment = environment;
        }

        protected CYVIVEXEnvironment Environment { get; private set; }

        #region names

        /// <summary>
        /// TBL_ followed by the id in 32 hex digits, e.g. TBL_0A1B...; the name of the table of an
        /// entity definition.
        /// </summary>
        public static string ConvertToTableName(Guid entityDefinitionId)
        {
            return TABLE_PREFIX + ConvertToIdentifier(entityDefinitionId);
        }

        /// <summary>
        /// COL_ followed by the column id in 32 hex digits; also the name of its statement
        /// parameter.
        /// </summary>
        public static string ConvertToColumnName(Guid columnId)
        {
            return COLUMN_PREFIX + ConvertToIdentifier(columnId);
        }

        public static string ConvertToTypeName(Guid entityDefinitionId)
        {
            return TYPE_PREFIX + ConvertToIdentifier(entityDefinitionId);
        }

        public static string ConvertToTriggerName(Guid entityDefinitionId)
        {
            return TRIGGER_PREFIX + ConvertToTableName(entityDefinitionId);
        }

        /// <summary>
        /// Same scheme as the classic index manager: IDX_&lt;column&gt;_&lt;table&gt;.
        /// </summary>
        public static string ConvertToIndexName(string tableName, string columnName)
        {
            return string.Format("{0}_{1}_{2}", INDEX_PREFIX, columnName, tableName);
        }

        private static string ConvertToIdentifier(Guid id)
        {
            return id.ToString("N").ToUpperInvariant();
        }

        /// <summary>
        /// The properties that go into the default composite index together with METAID.
        /// </summary>
        public static bool IsDelStatusOrVersionProperty(string propertyName)
        {
            return propertyName == Constants.DELSTATUS_PROPERTY_NAME || propertyName == Constants.VERSION_PROPERTY_NAME;
        }

        #endregion

        #region index statements

        /// <summary>
        /// One non-unique index on METAID and one on ARCHIVESTATUS, named IDX_&lt;table&gt;_METAID and
        /// IDX_&lt;table&gt;_ARCHIVESTATUS.
        /// </summary>
        public static string CreateAddMetaIdAndArchiveStatusIndexStatements(string tableName)
        {
            var result = new StringBuilder();
            foreach (string column in new[] { Constants.META_ID_COLUMN_NAME, Constants.ARCHIVE_STATUS_COLUMN_NAME })
            {
                result.AppendLine(SQLStatement.CreateIndexStatement(tableName, new[] { column },
                    string.Format("{0}_{1}_{2}", INDEX_PREFIX, tableName, column), false, false).ToString() + ";");
            }
            return result.ToString();
        }

        /// <summary>
        /// The composite index IDX_&lt;table&gt;_MI on METAID followed by the given columns (the
        /// DELSTATUS and VERSION columns, keyed by property name, taken in name order).
        /// </summary>
        public static string CreateAddDefaultCompositeIndexStatements(string tableName, Dictionary<string, Guid> columnIdsByPropertyName)
        {
            var columns = new List<string> { Constants.META_ID_COLUMN_NAME };
            if (columnIdsByPropertyName != null)
            {
                columns.AddRange(columnIdsByPropertyName.OrderBy(kvp => kvp.Key, StringComparer.Ordinal).Select(kvp => ConvertToColumnName(kvp.Value)));
            }
            return SQLStatement.CreateIndexStatement(tableName, columns.ToArray(), string.Format("{0}_{1}_MI", INDEX_PREFIX, tableName), false, false).ToString() + ";";
        }

        #endregion

        #region system tables

        /// <summary>
        /// Creates each system table of the Live Mode that does not exist yet; existing ones are
        /// left as they are.
        /// </summary>
        public virtual void CreateSystemTablesIfNecessary(SqlConnection connection)
        {
            foreach (KeyValuePair<string, string> table in SystemTableDefinitions())
            {
                if (!TableExists(table.Key, connection))
                {
                    Execute("CREATE TABLE " + table.Key + " (" + table.Value + ")", connection);
                }
            }
        }

        /// <summary>
        /// Table name and column list of every system table the DAOs work on.
        /// </summary>
        protected virtual IEnumerable<KeyValuePair<string, string>> SystemTableDefinitions()
        {
            yield return new KeyValuePair<string, string>(EntityDefinitionDAO.ENTITY_DEFINITION_TABLE_NAME,
                EntityDefinitionDAO.ENTITY_DEFINITION_ID_COLUMN_NAME + " [uniqueidentifier] NOT NULL PRIMARY KEY, "
                + EntityDefinitionDAO.ENTITY_NAME_COLUMN_NAME + " [nvarchar] (" + EntityDefinitionDAO.ENTITY_NAME_COLUMN_WIDTH + ") NULL, "
                + EntityDefinitionDAO.INHERITANCE_PARENT_ID_COLUMN_NAME + " [uniqueidentifier] NULL, "
                + EntityDefinitionDAO.ISDELETED_COLUMN_NAME + " [bit] NOT NULL");
            yield return new KeyValuePair<string, string>(PropertyDefinitionDAO.PROPERTY_DEFINITION_TABLE_NAME,
                PropertyDefinitionDAO.PROPERTY_DEFINITION_ID_COLUMN_NAME + " [uniqueidentifier] NOT NULL PRIMARY KEY, "
                + PropertyDefinitionDAO.PROPERTY_DEFINITION_NAME_COLUMN_NAME + " [nvarchar] (" + PropertyDefinitionDAO.PROPERTY_DEFINITION_NAME_COLUMN_WIDTH + ") NULL, "
                + PropertyDefinitionDAO.COLUMN_WIDTH_COLUMN_NAME + " [int] NOT NULL, "
                + PropertyDefinitionDAO.INDEX_COUNT_COLUMN_NAME + " [int] NOT NULL, "
                + PropertyDefinitionDAO.DATA_TYPE_COLUMN_NAME + " [int] NOT NULL, "
                + PropertyDefinitionDAO.ISDELETED_COLUMN_NAME + " [bit] NOT NULL");
            yield return new KeyValuePair<string, string>(Entity2PropertyAssignmentDAO.E2P_ASSIGNMENT_TABLE_NAME,
                Entity2PropertyAssignmentDAO.E2P_COLUMN_ID_COLUMN_NAME + " [uniqueidentifier] NOT NULL PRIMARY KEY, "
                + Entity2PropertyAssignmentDAO.E2P_ENTITY_DEFINITION_ID_COLUMN_NAME + " [uniqueidentifier] NOT NULL, "
                + Entity2PropertyAssignmentDAO.E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME + " [uniqueidentifier] NOT NULL, "
                + Entity2PropertyAssignmentDAO.E2P_INDEX_COLUMN_NAME + " [int] NOT NULL, "
                + Entity2PropertyAssignmentDAO.E2P_INDEX_TYPE_COLUMN_NAME + " [int] NOT NULL, "
                + Entity2PropertyAssignmentDAO.E2P_ISDELETED_COLUMN_NAME + " [bit] NOT NULL");
            yield return new KeyValuePair<string, string>(SystemSettingDAO.SYSTEM_SETTING_TABLE_NAME,
                "[" + SystemSettingDAO.KEY_COLUMN_NAME + "] [int] NOT NULL PRIMARY KEY, "
                + "[" + SystemSettingDAO.VALUE_COLUMN_NAME + "] [nvarchar] (MAX) NULL");
            yield return new KeyValuePair<string, string>(ModuleVersionDAO.MODULE_VERSION_TABLE_NAME,
                ModuleVersionDAO.MODULE_ID_COLUMN_NAME + " [uniqueidentifier] NOT NULL PRIMARY KEY, "
                + ModuleVersionDAO.MODULE_VERSION_COLUMN_NAME + " [nvarchar] (" + ModuleVersionDAO.MODULE_VERSION_COLUMN_WIDTH + ") NOT NULL");
            yield return new KeyValuePair<string, string>(ChangeLogDAO.TABLE_NAME,
                ChangeLogDAO.ID_COLUMN_NAME + " [uniqueidentifier] NOT NULL, "
                + ChangeLogDAO.TS_COLUMN_NAME + " [datetime] NULL, "
                + ChangeLogDAO.VALIDATION_TS_COLUMN_NAME + " [datetime] NULL, "
                + ChangeLogDAO.VALIDATION_LOGIN_COLUMN_NAME + " [uniqueidentifier] NULL, "
                + ChangeLogDAO.VERSION_COLUMN_NAME + " [int] NULL, "
                + ChangeLogDAO.SESSION_COLUMN_NAME + " [uniqueidentifier] NULL, "
                + ChangeLogDAO.PROPERTY_NAME_COLUMN_NAME + " [nvarchar] (" + ChangeLogDAO.NAME_COLUMN_WIDTH + ") NULL, "
                + ChangeLogDAO.PROPERTY_IDX_COLUMN_NAME + " [int] NULL, "
                + ChangeLogDAO.STRING_VALUE_COLUMN_NAME + " [nvarchar] (" + ChangeLogDAO.STRING_COLUMN_WIDTH + ") NULL, "
                + ChangeLogDAO.BOOL_VALUE_COLUMN_NAME + " [bit] NULL, "
                + ChangeLogDAO.DATETIME_VALUE_COLUMN_NAME + " [datetime] NULL, "
                + ChangeLogDAO.DOUBLE_VALUE_COLUMN_NAME + " [float] NULL, "
                + ChangeLogDAO.LONG_VALUE_COLUMN_NAME + " [bigint] NULL, "
                + ChangeLogDAO.GUID_VALUE_COLUMN_NAME + " [uniqueidentifier] NULL, "
                + ChangeLogDAO.INT_VALUE_COLUMN_NAME + " [int] NULL, "
                + ChangeLogDAO.XML_VALUE_COLUMN_NAME + " [nvarchar] (" + ChangeLogDAO.STRING_COLUMN_WIDTH + ") NULL");
            yield return new KeyValuePair<string, string>(ChangeNotificationDAO.TABLE_NAME,
                ChangeNotificationDAO.NOTIFICATION_NR_COLUMN_NAME + " [bigint] IDENTITY(1,1) NOT NULL PRIMARY KEY, "
                + ChangeNotificationDAO.ID_COLUMN_NAME + " [uniqueidentifier] NOT NULL, "
                + ChangeNotificationDAO.META_ID_COLUMN_NAME + " [uniqueidentifier] NULL, "
                + ChangeNotificationDAO.TS_COLUMN_NAME + " [datetime] NOT NULL, "
                + ChangeNotificationDAO.SESSION_COLUMN_NAME + " [uniqueidentifier] NOT NULL");
            yield return new KeyValuePair<string, string>(SEQUENCE_TABLE_NAME,
                SEQUENCE_ID_COLUMN_NAME + " [nvarchar] (255) NOT NULL PRIMARY KEY, "
                + MAX_SEQUENCE_VALUE_COLUMN_NAME + " [int] NOT NULL");
        }

        #endregion

        #region tables, types and columns

        /// <summary>
        /// Creates TBL_&lt;id&gt; with ID (primary key), METAID, ARCHIVESTATUS and one column per
        /// entry (column id to its property definition), plus the default indexes; false when the
        /// table exists already.
        /// </summary>
        public virtual bool CreateTable(Guid entityDefinitionId, Dictionary<Guid, PropertyDefinitionTuple> columnDescriptors, SqlConnection connection)
        {
            if (TableExists(ConvertToTableName(entityDefinitionId), connection))
            {
                return false;
            }
            foreach (string statement in CreateTableStatements(entityDefinitionId, columnDescriptors))
            {
                Execute(statement, connection);
            }
            return true;
        }

        /// <summary>
        /// The statements CreateTable runs: CREATE TABLE, the primary key on ID, the METAID and
        /// ARCHIVESTATUS indexes and the composite index over METAID, DELSTATUS and VERSION.
        /// </summary>
        internal static List<string> CreateTableStatements(Guid entityDefinitionId, Dictionary<Guid, PropertyDefinitionTuple> columnDescriptors)
        {
            string tableName = ConvertToTableName(entityDefinitionId);
            var columns = new List<DBColumnDescriptor>(DefaultColumns());
            var compositeIndexColumns = new Dictionary<string, Guid>();
            foreach (KeyValuePair<Guid, PropertyDefinitionTuple> column in columnDescriptors)
            {
                columns.Add(CreateColumnDescriptor(column.Key, (PropertyTypes)column.Value.DataType, column.Value.ColumnWidth));
                if (IsDelStatusOrVersionProperty(column.Value.PropertyDefinitionName))
                {
                    compositeIndexColumns[column.Value.PropertyDefinitionName] = column.Key;
                }
            }

            return new List<string>
            {
                SQLStatement.CreateTableStatement(tableName, columns.ToArray(), new[] { Constants.ID_COLUMN_NAME }).ToString(),
                SQLStatement.CreateAlterTablePrimaryKeyStatement(tableName, new[] { Constants.ID_COLUMN_NAME },
                    string.Format("{0}_{1}", PRIMARYKEY_PREFIX, tableName)).ToString(),
                CreateAddMetaIdAndArchiveStatusIndexStatements(tableName),
                CreateAddDefaultCompositeIndexStatements(tableName, compositeIndexColumns)
            };
        }

        /// <summary>
        /// (Re)creates the table type TYP_&lt;id&gt; with the default columns and one column per
        /// entry (column details to column id), matching the entity's table.
        /// </summary>
        public virtual bool CreateType(Guid entityDefinitionId, Dictionary<PropertyColumnDetails, Guid> columnDescriptors, SqlConnection connection)
        {
            string typeName = ConvertToTypeName(entityDefinitionId);
            var columnDefinitions = new List<string>();
            foreach (DBColumnDescriptor column in DefaultColumns())
            {
                columnDefinitions.Add(SQLStatement.CreateTableColumnsStatement(column, new[] { Constants.ID_COLUMN_NAME }).ToString());
            }
            foreach (KeyValuePair<PropertyColumnDetails, Guid> column in columnDescriptors)
            {
                columnDefinitions.Add(SQLStatement.CreateTableColumnsStatement(
                    CreateColumnDescriptor(column.Value, column.Key.PropertyType, column.Key.ColumnWidth), null).ToString());
            }

            Execute(string.Format("IF TYPE_ID(N'{0}') IS NOT NULL DROP TYPE {0}", typeName), connection);
            Execute(string.Format("CREATE TYPE {0} AS TABLE ({1})", typeName, string.Join(", ", columnDefinitions)), connection);
            return true;
        }

        /// <summary>
        /// Adds the column for a property assignment; a column that exists already is left alone.
        /// </summary>
        public virtual bool CreateColumn(Guid entityDefinitionId, Guid columnId, PropertyDefinitionTuple columnDescriptor, SqlConnection connection)
        {
            string tableName = ConvertToTableName(entityDefinitionId);
            string columnName = ConvertToColumnName(columnId);
            if (ColumnExists(tableName, columnName, connection))
            {
                return true;
            }
            DBColumnDescriptor column = CreateColumnDescriptor(columnId, (PropertyTypes)columnDescriptor.DataType, columnDescriptor.ColumnWidth);
            Execute(string.Format("ALTER TABLE {0} ADD {1}", tableName, SQLStatement.CreateTableColumnsStatement(column, null)), connection);
            return true;
        }

        /// <summary>
        /// Changes type and width of an existing column; indexes on it must be dropped before.
        /// </summary>
        public virtual bool AlterColumn(Guid entityDefinitionId, Guid columnId, PropertyDefinitionTuple columnDescriptor, SqlConnection connection)
        {
            string tableName = ConvertToTableName(entityDefinitionId);
            DBColumnDescriptor column = CreateColumnDescriptor(columnId, (PropertyTypes)columnDescriptor.DataType, columnDescriptor.ColumnWidth);
            Execute(string.Format("ALTER TABLE {0} ALTER COLUMN {1}", tableName, SQLStatement.CreateTableColumnsStatement(column, null)), connection);
            return true;
        }

        #endregion

        #region indexes

        public virtual bool DropIndex(Guid entityId, Guid columnId, SqlConnection connection)
        {
            string tableName = ConvertToTableName(entityId);
            Execute(SQLStatement.CreateDropIndexStatement(tableName, ConvertToIndexName(tableName, ConvertToColumnName(columnId))).ToString(), connection);
            return true;
        }

        /// <summary>
        /// A unique index for UniqueColumnIndex, a plain one for ColumnIndex; NoIndex creates none.
        /// </summary>
        public virtual bool CreateIndex(Guid entityId, Guid columnId, PropertyIndexTypes indexType, SqlConnection connection)
        {
            string statement = CreateIndexStatement(entityId, columnId, indexType);
            if (statement != null)
            {
                Execute(statement, connection);
            }
            return true;
        }

        /// <summary>
        /// CREATE [UNIQUE] NONCLUSTERED INDEX IDX_&lt;column&gt;_&lt;table&gt; on the column; null
        /// for NoIndex.
        /// </summary>
        internal static string CreateIndexStatement(Guid entityId, Guid columnId, PropertyIndexTypes indexType)
        {
            if (indexType == PropertyIndexTypes.NoIndex)
            {
                return null;
            }
            string tableName = ConvertToTableName(entityId);
            string columnName = ConvertToColumnName(columnId);
            return SQLStatement.CreateIndexStatement(tableName, new[] { columnName }, ConvertToIndexName(tableName, columnName), false,
                indexType == PropertyIndexTypes.UniqueColumnIndex).ToString();
        }

        #endregion

        #region views

        public virtual bool DropView(string viewName, Guid entityDefinitionId, SqlConnection connection)
        {
            Execute(SQLStatement.CreateDropViewCommand(viewName).ToString(), connection);
            return true;
        }

        /// <summary>
        /// Creates (or replaces) a view over the entity's table joined by ID with the tables of
        /// its parents (inheritance, nearest first), in the given database and schema. Each column
        /// is named after its property, with _&lt;index&gt; appended for indexed values; archived
        /// rows are left out.
        /// </summary>
        public virtual bool CreateView(string viewName, string database, string owner, Guid entityDefinitionId, List<Guid> inheritance,
            Dictionary<Guid, Dictionary<Guid, PropertyColumnDetails>> columnDetails, SqlConnection connection)
        {
            DropView(viewName, entityDefinitionId, connection);
            Execute(CreateViewStatement(viewName, database, owner, entityDefinitionId, inheritance, columnDetails), connection);
            return true;
        }

        /// <summary>
        /// The CREATE VIEW statement of CreateView.
        /// </summary>
        internal static string CreateViewStatement(string viewName, string database, string owner, Guid entityDefinitionId, List<Guid> inheritance,
            Dictionary<Guid, Dictionary<Guid, PropertyColumnDetails>> columnDetails)
        {
            var entities = new List<Guid> { entityDefinitionId };
            if (inheritance != null)
            {
                entities.AddRange(inheritance);
            }

            var selectColumns = new List<string>
            {
                "t0." + Constants.ID_COLUMN_NAME,
                "t0." + Constants.META_ID_COLUMN_NAME
            };
            var columnNames = new HashSet<string>(new[] { Constants.ID_COLUMN_NAME, Constants.META_ID_COLUMN_NAME }, StringComparer.OrdinalIgnoreCase);
            var from = new StringBuilder();
            var where = new List<string>();
            for (int i = 0; i < entities.Count; i++)
            {
                string alias = "t" + i;
                string table = string.Format("[{0}].[{1}].[{2}]", database, owner, ConvertToTableName(entities[i]));
                if (i == 0)
                {
                    from.Append(table + " " + alias);
                }
                else
                {
                    from.AppendFormat(" INNER JOIN {0} {1} ON {1}.{2} = t0.{2}", table, alias, Constants.ID_COLUMN_NAME);
                }
                where.Add(string.Format("{0}.{1} = 0", alias, Constants.ARCHIVE_STATUS_COLUMN_NAME));

                Dictionary<Guid, PropertyColumnDetails> columns;
                if (columnDetails != null && columnDetails.TryGetValue(entities[i], out columns))
                {
                    foreach (KeyValuePair<Guid, PropertyColumnDetails> column in columns.OrderBy(c => c.Value.PropertyName, StringComparer.Ordinal).ThenBy(c => c.Value.Index))
                    {
                        string columnAlias = column.Value.Index < 0 ? column.Value.PropertyName : column.Value.PropertyName + "_" + column.Value.Index;
                        if (columnNames.Add(columnAlias))
                        {
                            selectColumns.Add(string.Format("{0}.{1} AS [{2}]", alias, ConvertToColumnName(column.Key), columnAlias.Replace("]", "]]")));
                        }
                    }
                }
            }

            return string.Format("CREATE VIEW [{0}] AS SELECT {1} FROM {2} WHERE {3}", viewName, string.Join(", ", selectColumns), from, string.Join(" AND ", where));
        }

        #endregion

        #region change notification

        /// <summary>
        /// An AFTER INSERT, UPDATE trigger on the entity's table that writes one row per changed
        /// instance into UST_CHANGE_NOTIFICATION: its ID and METAID, the time and the session that
        /// changed it (the update session column, else the create session column, else the empty
        /// id). Without an update session column no trigger is created.
        /// </summary>
        public virtual bool CreateChangeNotificationTrigger(Guid entityDefinitionId, SqlConnection connection, Guid? updateSessionCol, Guid? createSessionCol = null)
        {
            if (!updateSessionCol.HasValue)
            {
                return false;
            }
            RemoveChangeNotificationTrigger(entityDefinitionId, connection);
            Execute(CreateChangeNotificationTriggerStatement(entityDefinitionId, updateSessionCol.Value, createSessionCol), connection);
            return true;
        }

        /// <summary>
        /// The CREATE TRIGGER statement of CreateChangeNotificationTrigger.
        /// </summary>
        internal static string CreateChangeNotificationTriggerStatement(Guid entityDefinitionId, Guid updateSessionCol, Guid? createSessionCol)
        {
            var sessionColumns = new List<string> { "i." + ConvertToColumnName(updateSessionCol) };
            if (createSessionCol.HasValue)
            {
                sessionColumns.Add("i." + ConvertToColumnName(createSessionCol.Value));
            }
            sessionColumns.Add("CAST('" + Guid.Empty + "' AS uniqueidentifier)");

            return string.Format(
                "CREATE TRIGGER {0} ON {1} AFTER INSERT, UPDATE AS BEGIN SET NOCOUNT ON; " +
                "INSERT INTO {2} ({3}, {4}, {5}, {6}) SELECT i.{7}, i.{8}, GETDATE(), COALESCE({9}) FROM inserted i; END",
                ConvertToTriggerName(entityDefinitionId), ConvertToTableName(entityDefinitionId), ChangeNotificationDAO.TABLE_NAME,
                ChangeNotificationDAO.ID_COLUMN_NAME, ChangeNotificationDAO.META_ID_COLUMN_NAME, ChangeNotificationDAO.TS_COLUMN_NAME,
                ChangeNotificationDAO.SESSION_COLUMN_NAME, Constants.ID_COLUMN_NAME, Constants.META_ID_COLUMN_NAME,
                string.Join(", ", sessionColumns));
        }

        /// <summary>
        /// Drops the trigger if there is one; a missing trigger or table raises nothing.
        /// </summary>
        public virtual void RemoveChangeNotificationTrigger(Guid entityDefinitionId, SqlConnection connection)
        {
            string triggerName = ConvertToTriggerName(entityDefinitionId);
            Execute(string.Format("IF OBJECT_ID(N'{0}', N'TR') IS NOT NULL DROP TRIGGER {0}", triggerName), connection);
        }

        #endregion

        #region sequences

        /// <summary>
        /// Adds the state row of the number group, starting at 1, unless it exists; returns the
        /// number the next instance of the group will get.
        /// </summary>
        public virtual int CreateSequence(string numberGroup, SqlConnection connection)
        {
            string sql = string.Format(
                "IF NOT EXISTS (SELECT * FROM {0} WHERE {1} = @{1}) INSERT INTO {0} ({1}, {2}) VALUES (@{1}, 1); " +
                "SELECT {2} FROM {0} WHERE {1} = @{1}",
                SEQUENCE_TABLE_NAME, SEQUENCE_ID_COLUMN_NAME, MAX_SEQUENCE_VALUE_COLUMN_NAME);
            var command = new SqlCommand(sql, connection);
            command.Parameters.Add(new SqlParameter("@" + SEQUENCE_ID_COLUMN_NAME, SqlDbType.NVarChar, 255) { Value = numberGroup });
            return Convert.ToInt32(command.ExecuteScalar());
        }

        #endregion

        #region helpers

        /// <summary>
        /// ID (the key), METAID (the instance's own meta class) and ARCHIVESTATUS (0 for a live
        /// row), which every entity table and type starts with.
        /// </summary>
        protected static IEnumerable<DBColumnDescriptor> DefaultColumns()
        {
            yield return new DBColumnDescriptor(Constants.ID_COLUMN_NAME, null, DbType.Guid);
            yield return new DBColumnDescriptor(Constants.META_ID_COLUMN_NAME, null, DbType.Guid);
            yield return new DBColumnDescriptor(Constants.ARCHIVE_STATUS_COLUMN_NAME, null, DbType.Int32);
        }

        protected static DBColumnDescriptor CreateColumnDescriptor(Guid columnId, PropertyTypes propertyType, int columnWidth)
        {
            return new DBColumnDescriptor(ConvertToColumnName(columnId), null, propertyType) { MaxStringLength = columnWidth };
        }

        protected static bool TableExists(string tableName, SqlConnection connection)
        {
            var command = new SqlCommand("SELECT COUNT(*) FROM sys.tables WHERE name = @name", connection);
            command.Parameters.Add(new SqlParameter("@name", SqlDbType.NVarChar, 128) { Value = tableName });
            return Convert.ToInt32(command.ExecuteScalar()) > 0;
        }

        protected static bool ColumnExists(string tableName, string columnName, SqlConnection connection)
        {
            var command = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @table AND COLUMN_NAME = @column", connection);
            command.Parameters.Add(new SqlParameter("@table", SqlDbType.NVarChar, 128) { Value = tableName });
            command.Parameters.Add(new SqlParameter("@column", SqlDbType.NVarChar, 128) { Value = columnName });
            return Convert.ToInt32(command.ExecuteScalar()) > 0;
        }

        protected static void Execute(string sql, SqlConnection connection)
        {
            var command = new SqlCommand(sql, connection) { CommandTimeout = DDL_COMMAND_TIMEOUT };
            command.ExecuteNonQuery();
        }

        #endregion
    }
}
