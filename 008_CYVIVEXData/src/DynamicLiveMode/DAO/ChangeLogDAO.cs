/*
 * Reads and writes rows of the UST_CHANGE_LOG table, where each row holds one recorded value of
 * one property, and maps them to and from IPropertyChangeLogItem objects. Inserts, updates and the
 * lookup by object and property go through PreparedStatementAdapter instances that are built on
 * first use and then kept on the DAO. SelectAll runs a plain SqlCommand instead. Every write fills
 * a dictionary keyed by PropertyAssignmentKey whose names match the parameter names in the SQL
 * text and in the column type lists. Timestamps pass through TimeZoneFix with the database time
 * zone on the way in, ReadTuple converts them back on the way out, and the caller supplies the
 * connection for every call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.Utility;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.ChangeLog;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    /// <summary>
    /// Holds no connection of its own; each public method works on the SqlConnection passed in, and
    /// the only per-instance state is the provider and the three cached prepared statements.
    /// </summary>
    public class ChangeLogDAO : IChangeLogDAO
    {
        /// <summary>
        /// Table name used by the two SELECT texts; INSERT_COMMAND and UPDATE_COMMAND spell the
        /// same name out literally, so renaming the table means changing those strings as well.
        /// </summary>
        public const string TABLE_NAME = "UST_CHANGE_LOG";
        /// <summary>
        /// Each column-name constant is used three ways: as the column in the SQL text, as the "@"
        /// parameter name, and as the PropertyName of the matching key and PropertyColumnDetails
        /// entry. All three must stay identical for a value to reach its parameter.
        /// </summary>
        public const string ID_COLUMN_NAME = "ID";
        public const string TS_COLUMN_NAME = "TS";
        public const string VALIDATION_TS_COLUMN_NAME = "VALIDATION_TS";
        public const string VALIDATION_LOGIN_COLUMN_NAME = "VALIDATION_LOGIN";
        public const string VERSION_COLUMN_NAME = "VERSION";
        public const string SESSION_COLUMN_NAME = "UPDATESESSION";
        public const string PROPERTY_NAME_COLUMN_NAME = "NAME";
        public const string PROPERTY_IDX_COLUMN_NAME = "IDX";
        public const string STRING_VALUE_COLUMN_NAME = "VALUE_STR";
        public const string BOOL_VALUE_COLUMN_NAME = "VALUE_BOOL";
        public const string DATETIME_VALUE_COLUMN_NAME = "VALUE_DATETIME";
        public const string DOUBLE_VALUE_COLUMN_NAME = "VALUE_DOUBLE";
        public const string LONG_VALUE_COLUMN_NAME = "VALUE_LONG";
        public const string GUID_VALUE_COLUMN_NAME = "VALUE_GUID";
        public const string INT_VALUE_COLUMN_NAME = "VALUE_INT";
        public const string XML_VALUE_COLUMN_NAME = "VALUE_XML";
        public const string NAME_COLUMN_WIDTH = "4000";
        public const string STRING_COLUMN_WIDTH = "MAX";

        /// <summary>
        /// Applied only to the ad-hoc SqlCommand in SelectAll; the prepared statements built below
        /// are not given this value here.
        /// </summary>
        private const int COMMAND_TIMEOUT_SECONDS = 180;

        /// <summary>
        /// Shared keys that Insert and Update use to address dictionary slots. Index -1 marks a
        /// whole column rather than an element of an indexed property, and the same key objects are
        /// reused across calls and items.
        /// </summary>
        private static readonly PropertyAssignmentKey ID_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = ID_COLUMN_NAME };
        private static readonly PropertyAssignmentKey TS_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = TS_COLUMN_NAME };
        private static readonly PropertyAssignmentKey VALIDATION_TS_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = VALIDATION_TS_COLUMN_NAME };
        private static readonly PropertyAssignmentKey VALIDATION_LOGIN_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = VALIDATION_LOGIN_COLUMN_NAME };
        private static readonly PropertyAssignmentKey VERSION_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = VERSION_COLUMN_NAME };
        private static readonly PropertyAssignmentKey SESSION_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = SESSION_COLUMN_NAME };
        private static readonly PropertyAssignmentKey PROPERTY_NAME_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = PROPERTY_NAME_COLUMN_NAME };
        private static readonly PropertyAssignmentKey PROPERTY_IDX_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = PROPERTY_IDX_COLUMN_NAME };
        private static readonly PropertyAssignmentKey STRING_VALUE_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = STRING_VALUE_COLUMN_NAME };
        private static readonly PropertyAssignmentKey BOOL_VALUE_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = BOOL_VALUE_COLUMN_NAME };
        private static readonly PropertyAssignmentKey DATETIME_VALUE_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = DATETIME_VALUE_COLUMN_NAME };
        private static readonly PropertyAssignmentKey DOUBLE_VALUE_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = DOUBLE_VALUE_COLUMN_NAME };
        private static readonly PropertyAssignmentKey LONG_VALUE_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = LONG_VALUE_COLUMN_NAME };
        private static readonly PropertyAssignmentKey GUID_VALUE_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = GUID_VALUE_COLUMN_NAME };
        private static readonly PropertyAssignmentKey INT_VALUE_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = INT_VALUE_COLUMN_NAME };
        private static readonly PropertyAssignmentKey XML_VALUE_COLUMN_KEY = new PropertyAssignmentKey { Index = -1, PropertyName = XML_VALUE_COLUMN_NAME };

        /// <summary>
        /// Lists all sixteen columns and a parameter of the same name for each, so one row is
        /// written per change-log item. Adding a column means extending this text, the key list,
        /// the dictionary set-up in Insert and the column list in GetInsertPreparation together.
        /// </summary>
        private const string INSERT_COMMAND = "INSERT INTO UST_CHANGE_LOG ("
                                              + ID_COLUMN_NAME +
                                              ", " + TS_COLUMN_NAME +
                                              ", " + VALIDATION_TS_COLUMN_NAME +
                                              ", " + VALIDATION_LOGIN_COLUMN_NAME +
                                              ", " + VERSION_COLUMN_NAME +
                                              ", " + SESSION_COLUMN_NAME +
                                              ", " + PROPERTY_NAME_COLUMN_NAME +
                                              ", " + PROPERTY_IDX_COLUMN_NAME +
                                              ", " + STRING_VALUE_COLUMN_NAME +
                                              ", " + BOOL_VALUE_COLUMN_NAME +
                                              ", " + DATETIME_VALUE_COLUMN_NAME +
                                              ", " + DOUBLE_VALUE_COLUMN_NAME +
                                              ", " + LONG_VALUE_COLUMN_NAME +
                                              ", " + GUID_VALUE_COLUMN_NAME +
                                              ", " + INT_VALUE_COLUMN_NAME +
                                              ", " + XML_VALUE_COLUMN_NAME
                                              + ") VALUES (@"
                                              + ID_COLUMN_NAME +
                                              ", @" + TS_COLUMN_NAME +
                                              ", @" + VALIDATION_TS_COLUMN_NAME +
                                              ", @" + VALIDATION_LOGIN_COLUMN_NAME +
                                              ", @" + VERSION_COLUMN_NAME +
                                              ", @" + SESSION_COLUMN_NAME +
                                              ", @" + PROPERTY_NAME_COLUMN_NAME +
                                              ", @" + PROPERTY_IDX_COLUMN_NAME +
                                              ", @" + STRING_VALUE_COLUMN_NAME +
                                              ", @" + BOOL_VALUE_COLUMN_NAME +
                                              ", @" + DATETIME_VALUE_COLUMN_NAME +
                                              ", @" + DOUBLE_VALUE_COLUMN_NAME +
                                              ", @" + LONG_VALUE_COLUMN_NAME +
                                              ", @" + GUID_VALUE_COLUMN_NAME +
                                              ", @" + INT_VALUE_COLUMN_NAME +
                                              ", @" + XML_VALUE_COLUMN_NAME
                                              + ")";

        /// <summary>
        /// Rewrites only the eight VALUE_* columns. The row is found by ID, VERSION, NAME and IDX
        /// together, so those four values must be identical to the stored row or no row changes.
        /// </summary>
        private const string UPDATE_COMMAND = "UPDATE UST_CHANGE_LOG SET "
                                              + STRING_VALUE_COLUMN_NAME + "=@" + STRING_VALUE_COLUMN_NAME +
                                              ", " + BOOL_VALUE_COLUMN_NAME + "=@" + BOOL_VALUE_COLUMN_NAME +
                                              ", " + DATETIME_VALUE_COLUMN_NAME + "=@" + DATETIME_VALUE_COLUMN_NAME +
                                              ", " + DOUBLE_VALUE_COLUMN_NAME + "=@" + DOUBLE_VALUE_COLUMN_NAME +
                                              ", " + LONG_VALUE_COLUMN_NAME + "=@" + LONG_VALUE_COLUMN_NAME +
                                              ", " + GUID_VALUE_COLUMN_NAME + "=@" + GUID_VALUE_COLUMN_NAME +
                                              ", " + INT_VALUE_COLUMN_NAME + "=@" + INT_VALUE_COLUMN_NAME +
                                              ", " + XML_VALUE_COLUMN_NAME + "=@" + XML_VALUE_COLUMN_NAME +
                                              " WHERE  " +
                                              ID_COLUMN_NAME + "=@" + ID_COLUMN_NAME +
                                              " AND " + VERSION_COLUMN_NAME + "=@" + VERSION_COLUMN_NAME +
                                              " AND " + PROPERTY_NAME_COLUMN_NAME + "=@" + PROPERTY_NAME_COLUMN_NAME +
                                              " AND " + PROPERTY_IDX_COLUMN_NAME + "=@" + PROPERTY_IDX_COLUMN_NAME;

        /// <summary>
        /// Returns every row for one object and property, newest version first; rows that share a
        /// version come latest timestamp first. For example, versions 2, 3 and 3 with timestamps
        /// 09:00, 10:00 and 11:00 come back as (3, 11:00), (3, 10:00), (2, 09:00).
        /// </summary>
        private const string SELECT_BY_ID_AND_PROPERTY_COMMAND = "SELECT * FROM "
                                                                 + TABLE_NAME + " WHERE "
                                                                 + ID_COLUMN_NAME + " = @" + ID_COLUMN_NAME + " AND "
                                                                 + PROPERTY_NAME_COLUMN_NAME + " = @" + PROPERTY_NAME_COLUMN_NAME
                                                                 + " ORDER BY " + VERSION_COLUMN_NAME
                                                                 + " DESC, " + TS_COLUMN_NAME + " DESC";

        /// <summary>
        /// Same ordering as the filtered select, but over the whole table with no WHERE clause, so
        /// the result grows with the table.
        /// </summary>
        private const string SELECT_ALL_COMMAND = "SELECT * FROM " + TABLE_NAME
                                                                 + " ORDER BY " + VERSION_COLUMN_NAME
                                                                 + " DESC, " + TS_COLUMN_NAME + " DESC";

        /// <summary>
        /// Built lazily by the matching Get…Preparation method and reused by every later call on
        /// this instance.
        /// </summary>
        private PreparedStatementAdapter _selectByIdAndPropertyPreparation;
        private PreparedStatementAdapter _insertPreparation;
        private PreparedStatementAdapter _updatePreparation;

        /// <summary>
        /// Only stores the provider; no database work happens until a method is called.
        /// </summary>
        public ChangeLogDAO(DynamicLiveModeProvider dlmProvider)
        {
            DLMProvider = dlmProvider;
        }

        protected DynamicLiveModeProvider DLMProvider { get; private set; }

        /// <summary>
        /// Resolved through the provider on every access rather than captured at construction.
        /// </summary>
        protected SQLDataProvider SQLDataProvider
        {
            get
            {
                return DLMProvider.SQLDataProvider;
            }
        }

        /// <summary>
        /// Read afresh on each access from the provider's data factory; every timestamp conversion
        /// in this class passes this zone to TimeZoneFix.
        /// </summary>
        protected TimeZoneInfo DatabaseTimeZoneInfo
        {
            get
            {
                return DLMProvider.Environment.CYVIVEXDataFactory().DatabaseTimeZone;
            }
        }

        /// <summary>
        /// Loads every row into memory in the order set by SELECT_ALL_COMMAND, and each row is
        /// turned into an item by ReadTuple. An empty table yields an empty list, not null.
        /// </summary>
        public List<IPropertyChangeLogItem> SelectAll(SqlConnection connection)
        {
            var result = new List<IPropertyChangeLogItem>();
            // The command runs on the caller's connection, which SqlCommand.ExecuteReader requires
            // to be open already.
            var command = new SqlCommand(SELECT_ALL_COMMAND, connection);
            command.CommandTimeout = (COMMAND_TIMEOUT_SECONDS);
            // The using block closes the reader once all rows are read, so the connection can
            // serve the next command.
            using (IDataReader propertyAssignmentDataReader = command.ExecuteReader())
            {
                while (propertyAssignmentDataReader.Read())
                {
                    IPropertyChangeLogItem propertyAssignment = ReadTuple(propertyAssignmentDataReader);
                    result.Add(propertyAssignment);
                }
            }
            return result;
        }

        /// <summary>
        /// Creates the adapter the first time it is needed, with parameter types for the two filter
        /// values only, and returns the same instance on every later call.
        /// </summary>
        protected PreparedStatementAdapter GetSelectByObjectAndPropertyPreparation()
        {
            if (_selectByIdAndPropertyPreparation == null)
            {
                string sqlQuery = SELECT_BY_ID_AND_PROPERTY_COMMAND;
                List<PropertyColumnDetails> propertyColumns = new List<PropertyColumnDetails>
                {
                    new PropertyColumnDetails(ID_COLUMN_NAME, PropertyTypes.Guid),
                    new PropertyColumnDetails(PROPERTY_NAME_COLUMN_NAME, PropertyTypes.String)
                };
                _selectByIdAndPropertyPreparation = new PreparedStatementAdapter(DLMProvider, sqlQuery, null, false, false,
                                                                                 false, propertyColumns, true);
                // Initialize runs once, before the adapter is stored, so later callers skip
                // straight to the cached instance.
                _selectByIdAndPropertyPreparation.Initialize();
            }
            return _selectByIdAndPropertyPreparation;
        }

        /// <summary>
        /// Gets the change history of one property of one object through the cached prepared
        /// select. Rows come back version-descending, then timestamp-descending, so the first
        /// element is the latest entry; no match gives an empty list.
        /// </summary>
        public List<IPropertyChangeLogItem> SelectByObjectAndProperty(Guid objectUid, string propertyName,
                                                                            SqlConnection connection)
        {
            var result = new List<IPropertyChangeLogItem>();
            // Builds fresh keys with the same name and Index -1 as the static ones; the names must
            // match the two entries in the select preparation's column list.
            var queryParams = new Dictionary<PropertyAssignmentKey, object>();
            queryParams.Add(new PropertyAssignmentKey { Index = -1, PropertyName = ID_COLUMN_NAME }, objectUid);
            queryParams.Add(new PropertyAssignmentKey { Index = -1, PropertyName = PROPERTY_NAME_COLUMN_NAME }, propertyName);
            // The reader is disposed at the end of the block, as in SelectAll, and each row is
            // mapped by ReadTuple.
            using (IDataReader propertyAssignmentDataReader = GetSelectByObjectAndPropertyPreparation().ExecuteReader(queryParams, connection, false))
            {
                while (propertyAssignmentDataReader.Read())
                {
                    IPropertyChangeLogItem propertyAssignment = ReadTuple(propertyAssignmentDataReader);
                    result.Add(propertyAssignment);
                }
            }
            return result;
        }

        /// <summary>
        /// Lazily builds the insert adapter; the column list declares the parameter type for each
        /// of the sixteen INSERT parameters, in the same order as INSERT_COMMAND.
        /// </summary>
        protected PreparedStatementAdapter GetInsertPreparation()
        {
            if (_insertPreparation == null)
            {
                string sqlQuery = INSERT_COMMAND;
                // VALUE_XML is declared with PropertyTypes.String, and the timestamp columns use
                // TimeStamp, which matches the converted DateTime values Insert binds.
                List<PropertyColumnDetails> propertyColumns = new List<PropertyColumnDetails>
                {
                    new PropertyColumnDetails(ID_COLUMN_NAME, PropertyTypes.Guid),
                    new PropertyColumnDetails(TS_COLUMN_NAME, PropertyTypes.TimeStamp),
                    new PropertyColumnDetails(VALIDATION_TS_COLUMN_NAME, PropertyTypes.TimeStamp),
                    new PropertyColumnDetails(VALIDATION_LOGIN_COLUMN_NAME, PropertyTypes.Guid),
                    new PropertyColumnDetails(VERSION_COLUMN_NAME, PropertyTypes.Int),
                    new PropertyColumnDetails(SESSION_COLUMN_NAME, PropertyTypes.Guid),
                    new PropertyColumnDetails(PROPERTY_NAME_COLUMN_NAME, PropertyTypes.String),
                    new PropertyColumnDetails(PROPERTY_IDX_COLUMN_NAME, PropertyTypes.Int),
                    new PropertyColumnDetails(STRING_VALUE_COLUMN_NAME, PropertyTypes.String),
                    new PropertyColumnDetails(BOOL_VALUE_COLUMN_NAME, PropertyTypes.Bool),
                    new PropertyColumnDetails(DATETIME_VALUE_COLUMN_NAME, PropertyTypes.TimeStamp),
                    new PropertyColumnDetails(DOUBLE_VALUE_COLUMN_NAME, PropertyTypes.Double),
                    new PropertyColumnDetails(LONG_VALUE_COLUMN_NAME, PropertyTypes.Long),
                    new PropertyColumnDetails(GUID_VALUE_COLUMN_NAME, PropertyTypes.Guid),
                    new PropertyColumnDetails(INT_VALUE_COLUMN_NAME, PropertyTypes.Int),
                    new PropertyColumnDetails(XML_VALUE_COLUMN_NAME, PropertyTypes.String)
                };
                _insertPreparation = new PreparedStatementAdapter(DLMProvider, sqlQuery, null, false, false, false, propertyColumns, true);
                // Initialized once before caching, as with the select preparation.
                _insertPreparation.Initialize();
            }
            return _insertPreparation;
        }

        /// <summary>
        /// Writes one row per item, running one statement per item on the given connection. An
        /// empty list runs nothing, and the insert preparation is not even created, because
        /// GetInsertPreparation is called inside the loop.
        /// </summary>
        public void Insert(List<IPropertyChangeLogItem> items, SqlConnection connection)
        {
            // One dictionary is created and then overwritten for every item instead of being
            // rebuilt. Every key is added here with null, and each iteration must set all sixteen
            // so that no value from the previous item is carried into the next row.
            var queryParams = new Dictionary<PropertyAssignmentKey, object>();
            queryParams.Add(ID_COLUMN_KEY, null);
            queryParams.Add(TS_COLUMN_KEY, null);
            queryParams.Add(VALIDATION_TS_COLUMN_KEY, null);
            queryParams.Add(VALIDATION_LOGIN_COLUMN_KEY, null);
            queryParams.Add(VERSION_COLUMN_KEY, null);
            queryParams.Add(SESSION_COLUMN_KEY, null);
            queryParams.Add(PROPERTY_NAME_COLUMN_KEY, null);
            queryParams.Add(PROPERTY_IDX_COLUMN_KEY, null);
            queryParams.Add(STRING_VALUE_COLUMN_KEY, null);
            queryParams.Add(BOOL_VALUE_COLUMN_KEY, null);
            queryParams.Add(DATETIME_VALUE_COLUMN_KEY, null);
            queryParams.Add(DOUBLE_VALUE_COLUMN_KEY, null);
            queryParams.Add(LONG_VALUE_COLUMN_KEY, null);
            queryParams.Add(GUID_VALUE_COLUMN_KEY, null);
            queryParams.Add(INT_VALUE_COLUMN_KEY, null);
            queryParams.Add(XML_VALUE_COLUMN_KEY, null);
            // Items are written in list order; an exception from one statement stops the loop, and
            // the rows already inserted by earlier iterations are not undone here.
            foreach (IPropertyChangeLogItem item in items)
            {
                queryParams[ID_COLUMN_KEY] = item.UID;
                // Timestamp is converted with the database time zone before binding; ReadTuple
                // applies the reverse conversion, so a value that is written and then read should
                // come back in the same form.
                var sqlDateTime = TimeZoneFix.ConvertFromUTCToSQLDateTime(item.Timestamp, DatabaseTimeZoneInfo);
                queryParams[TS_COLUMN_KEY] = sqlDateTime;
                // The else branch matters because the dictionary is reused: without it, a null
                // ValidationTimeStamp would leave the previous item's converted value in place.
                if (item.ValidationTimeStamp != null)
                {
                    sqlDateTime = TimeZoneFix.ConvertFromUTCToSQLDateTime(item.ValidationTimeStamp.Value, DatabaseTimeZoneInfo);
                    queryParams[VALIDATION_TS_COLUMN_KEY] = sqlDateTime;
                }
                else
                {
                    queryParams[VALIDATION_TS_COLUMN_KEY] = null;
                }
                queryParams[VALIDATION_LOGIN_COLUMN_KEY] = item.ValidationLogin;
                queryParams[VERSION_COLUMN_KEY] = item.Version;
                queryParams[SESSION_COLUMN_KEY] = item.UpdateSession;
                queryParams[PROPERTY_NAME_COLUMN_KEY] = item.PropertyName;
                queryParams[PROPERTY_IDX_COLUMN_KEY] = item.Index;
                queryParams[STRING_VALUE_COLUMN_KEY] = item.ValueStr;
                queryParams[BOOL_VALUE_COLUMN_KEY] = item.ValueBool;
                // Declared inside the loop and reset to null on every pass, so an item without
                // ValueDateTime binds null rather than an earlier item's date.
                DateTime? valueDateTime = null;
                if (item.ValueDateTime != null)
                {
                    valueDateTime = TimeZoneFix.ConvertFromUTCToSQLDateTime(item.ValueDateTime.Value, DatabaseTimeZoneInfo);
                }
                queryParams[DATETIME_VALUE_COLUMN_KEY] = valueDateTime;
                queryParams[DOUBLE_VALUE_COLUMN_KEY] = item.ValueDouble;
                queryParams[LONG_VALUE_COLUMN_KEY] = item.ValueLong;
                queryParams[GUID_VALUE_COLUMN_KEY] = item.ValueGuid;
                queryParams[INT_VALUE_COLUMN_KEY] = item.ValueInt;
                queryParams[XML_VALUE_COLUMN_KEY] = item.ValueXML;
                // Fetching the preparation on each pass is cheap after the first, since the
                // adapter is cached in _insertPreparation.
                GetInsertPreparation().ExecuteNonQuery(queryParams, connection, false);
            }
        }

        /// <summary>
        /// Builds the update adapter lazily with the same sixteen-column type list as the insert.
        /// That includes TS, VALIDATION_TS, VALIDATION_LOGIN and UPDATESESSION, which
        /// UPDATE_COMMAND never references.
        /// </summary>
        protected PreparedStatementAdapter GetUpdatePreparation()
        {
            if (_updatePreparation == null)
            {
                string sqlQuery = UPDATE_COMMAND;
                List<PropertyColumnDetails> propertyColumns = new List<PropertyColumnDetails>
                {
                    new PropertyColumnDetails(ID_COLUMN_NAME, PropertyTypes.Guid),
                    new PropertyColumnDetails(TS_COLUMN_NAME, PropertyTypes.TimeStamp),
                    new PropertyColumnDetails(VALIDATION_TS_COLUMN_NAME, PropertyTypes.TimeStamp),
                    new PropertyColumnDetails(VALIDATION_LOGIN_COLUMN_NAME, PropertyTypes.Guid),
                    new PropertyColumnDetails(VERSION_COLUMN_NAME, PropertyTypes.Int),
                    new PropertyColumnDetails(SESSION_COLUMN_NAME, PropertyTypes.Guid),
                    new PropertyColumnDetails(PROPERTY_NAME_COLUMN_NAME, PropertyTypes.String),
                    new PropertyColumnDetails(PROPERTY_IDX_COLUMN_NAME, PropertyTypes.Int),
                    new PropertyColumnDetails(STRING_VALUE_COLUMN_NAME, PropertyTypes.String),
                    new PropertyColumnDetails(BOOL_VALUE_COLUMN_NAME, PropertyTypes.Bool),
                    new PropertyColumnDetails(DATETIME_VALUE_COLUMN_NAME, PropertyTypes.TimeStamp),
                    new PropertyColumnDetails(DOUBLE_VALUE_COLUMN_NAME, PropertyTypes.Double),
                    new PropertyColumnDetails(LONG_VALUE_COLUMN_NAME, PropertyTypes.Long),
                    new PropertyColumnDetails(GUID_VALUE_COLUMN_NAME, PropertyTypes.Guid),
                    new PropertyColumnDetails(INT_VALUE_COLUMN_NAME, PropertyTypes.Int),
                    new PropertyColumnDetails(XML_VALUE_COLUMN_NAME, PropertyTypes.String)
                };
                _updatePreparation = new PreparedStatementAdapter(DLMProvider, sqlQuery, null, false, false, false, propertyColumns, true);
                // Initialized once before caching, like the other two preparations.
                _updatePreparation.Initialize();
            }
            return _updatePreparation;
        }

        /// <summary>
        /// Rewrites the value columns of existing rows, one statement per item, matching each row
        /// by UID, Version, PropertyName and Index. An empty list runs nothing.
        /// </summary>
        public void Update(List<IPropertyChangeLogItem> items, SqlConnection connection)
        {
            // As in Insert, all keys are added up front and every one is reassigned on each pass,
            // so the shared dictionary carries nothing from one item to the next.
            var queryParams = new Dictionary<PropertyAssignmentKey, object>();
            queryParams.Add(ID_COLUMN_KEY, null);
            queryParams.Add(TS_COLUMN_KEY, null);
            queryParams.Add(VALIDATION_TS_COLUMN_KEY, null);
            queryParams.Add(VALIDATION_LOGIN_COLUMN_KEY, null);
            queryParams.Add(VERSION_COLUMN_KEY, null);
            queryParams.Add(SESSION_COLUMN_KEY, null);
            queryParams.Add(PROPERTY_NAME_COLUMN_KEY, null);
            queryParams.Add(PROPERTY_IDX_COLUMN_KEY, null);
            queryParams.Add(STRING_VALUE_COLUMN_KEY, null);
            queryParams.Add(BOOL_VALUE_COLUMN_KEY, null);
            queryParams.Add(DATETIME_VALUE_COLUMN_KEY, null);
            queryParams.Add(DOUBLE_VALUE_COLUMN_KEY, null);
            queryParams.Add(LONG_VALUE_COLUMN_KEY, null);
            queryParams.Add(GUID_VALUE_COLUMN_KEY, null);
            queryParams.Add(INT_VALUE_COLUMN_KEY, null);
            queryParams.Add(XML_VALUE_COLUMN_KEY, null);
            foreach (IPropertyChangeLogItem item in items)
            {
                queryParams[ID_COLUMN_KEY] = item.UID;
                // The timestamp is converted and bound, but UPDATE_COMMAND has no TS parameter, so
                // the stored TS of the row stays as it was.
                var sqlDateTime = TimeZoneFix.ConvertFromUTCToSQLDateTime(item.Timestamp, DatabaseTimeZoneInfo);
                queryParams[TS_COLUMN_KEY] = sqlDateTime;
                // Bound as it stands, without conversion; UPDATE_COMMAND does not reference
                // VALIDATION_TS, so this value does not reach the table.
                queryParams[VALIDATION_TS_COLUMN_KEY] = item.ValidationTimeStamp;
                queryParams[VALIDATION_LOGIN_COLUMN_KEY] = item.ValidationLogin;
                // Version, PropertyName and Index, together with UID above, feed the WHERE clause.
                // A mismatch in any of them means the statement matches no row.
                queryParams[VERSION_COLUMN_KEY] = item.Version;
                queryParams[SESSION_COLUMN_KEY] = item.UpdateSession;
                queryParams[PROPERTY_NAME_COLUMN_KEY] = item.PropertyName;
                queryParams[PROPERTY_IDX_COLUMN_KEY] = item.Index;
                queryParams[STRING_VALUE_COLUMN_KEY] = item.ValueStr;
                queryParams[BOOL_VALUE_COLUMN_KEY] = item.ValueBool;
                DateTime? valueDateTime = null;
                if (item.ValueDateTime != null)
                {
                    valueDateTime = TimeZoneFix.ConvertFromUTCToSQLDateTime(item.ValueDateTime.Value, DatabaseTimeZoneInfo);
                }
                queryParams[DATETIME_VALUE_COLUMN_KEY] = valueDateTime;
                queryParams[DOUBLE_VALUE_COLUMN_KEY] = item.ValueDouble;
                queryParams[LONG_VALUE_COLUMN_KEY] = item.ValueLong;
                queryParams[GUID_VALUE_COLUMN_KEY] = item.ValueGuid;
                queryParams[INT_VALUE_COLUMN_KEY] = item.ValueInt;
                queryParams[XML_VALUE_COLUMN_KEY] = item.ValueXML;
                // The affected-row count is not read, so an item whose key matches no stored row
                // changes nothing and raises no error.
                GetUpdatePreparation().ExecuteNonQuery(queryParams, connection, false);
            }
        }

        /// <summary>
        /// Builds a ChangeLogItem by walking every column the reader returns and matching on its
        /// name, so it does not depend on the column order that SELECT * yields. Columns with no
        /// case, such as any added to the table later, are ignored.
        /// </summary>
        private IPropertyChangeLogItem ReadTuple(IDataReader dataReader)
        {
            ChangeLogItem logItem = new ChangeLogItem();
            for (int fieldIndex = 0; fieldIndex < dataReader.FieldCount; fieldIndex++)
            {
                // NULL columns are skipped, so the matching members keep whatever ChangeLogItem
                // sets by default; a null VALUE_DATETIME, for example, leaves ValueDateTime unset.
                if (dataReader.IsDBNull(fieldIndex))
                    continue;

                string columnName = dataReader.GetName(fieldIndex);
                // Each case calls a typed getter that must match the column's SQL type; for
                // instance, GetInt32 on VERSION throws if the column holds a different integer
                // width.
                switch (columnName)
                {
                    case ID_COLUMN_NAME:
                        logItem.UID = dataReader.GetGuid(fieldIndex);
                        break;
                    case TS_COLUMN_NAME:
                        // The three timestamp columns are read as database-local DateTime values
                        // and passed through ConvertFromSQLDateTimeToUTC, the counterpart of the
                        // conversion applied on insert.
                        DateTime timestamp = dataReader.GetDateTime(fieldIndex);
                        logItem.Timestamp = TimeZoneFix.ConvertFromSQLDateTimeToUTC(timestamp, DatabaseTimeZoneInfo);
                        break;
                    case VALIDATION_TS_COLUMN_NAME:
                        DateTime validationTimestamp = dataReader.GetDateTime(fieldIndex);
                        logItem.ValidationTimeStamp = TimeZoneFix.ConvertFromSQLDateTimeToUTC(validationTimestamp, DatabaseTimeZoneInfo);
                        break;
                    case VALIDATION_LOGIN_COLUMN_NAME:
                        logItem.ValidationLogin = dataReader.GetGuid(fieldIndex);
                        break;
                    case VERSION_COLUMN_NAME:
                        logItem.Version = dataReader.GetInt32(fieldIndex);
                        break;
                    case SESSION_COLUMN_NAME:
                        logItem.UpdateSession = dataReader.GetGuid(fieldIndex);
                        break;
                    case PROPERTY_NAME_COLUMN_NAME:
                        logItem.PropertyName = dataReader.GetString(fieldIndex);
                        break;
                    case PROPERTY_IDX_COLUMN_NAME:
                        logItem.Index = dataReader.GetInt32(fieldIndex);
                        break;
                    case STRING_VALUE_COLUMN_NAME:
                        // VALUE_STR and VALUE_XML are both read with GetString, the same way the
                        // insert column list declares them both as String.
                        logItem.ValueStr = dataReader.GetString(fieldIndex);
                        break;
                    case BOOL_VALUE_COLUMN_NAME:
                        logItem.ValueBool = dataReader.GetBoolean(fieldIndex);
                        break;
                    case DATETIME_VALUE_COLUMN_NAME:
                        DateTime valueDateTime = dataReader.GetDateTime(fieldIndex);
                        logItem.ValueDateTime = TimeZoneFix.ConvertFromSQLDateTimeToUTC(valueDateTime, DatabaseTimeZoneInfo);
                        break;
                    case DOUBLE_VALUE_COLUMN_NAME:
                        logItem.ValueDouble = dataReader.GetDouble(fieldIndex);
                        break;
                    case LONG_VALUE_COLUMN_NAME:
                        logItem.ValueLong = dataReader.GetInt64(fieldIndex);
                        break;
                    case GUID_VALUE_COLUMN_NAME:
                        logItem.ValueGuid = dataReader.GetGuid(fieldIndex);
                        break;
                    case INT_VALUE_COLUMN_NAME:
                        logItem.ValueInt = dataReader.GetInt32(fieldIndex);
                        break;
                    case XML_VALUE_COLUMN_NAME:
                        logItem.ValueXML = dataReader.GetString(fieldIndex);
                        break;
                }
            }
            return logItem;
        }
    }
}
