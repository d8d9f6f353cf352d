/*
 * Reads and writes property definition rows on a connection the caller supplies and keeps open.
 * Select builds the query through SQLStatement and the data provider, optionally filtered by id.
 * ReadTuple maps each row by column name, and GetAllPropertyDefinitions indexes the result by id.
 * Inserts and updates share CreateCommand, which binds the same six parameters to either command
 * text. Only this table is touched: changing a definition's type or width here leaves the entity
 * tables' columns as they are.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.SQLServer;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    /// <summary>
    /// Data access object for the table UST_PROPERTY_DEFINITION, which holds one row per property
    /// definition (meta property) with its column type, width, index count and deleted flag.
    /// </summary>
    public class PropertyDefinitionDAO : IPropertyDefinitionDAO
    {
        /// <summary>
        /// TableManipulator builds the table from these same names, so a rename changes both the
        /// DDL and the statements here.
        /// </summary>
        public const string PROPERTY_DEFINITION_TABLE_NAME = "UST_PROPERTY_DEFINITION";
        public const string PROPERTY_DEFINITION_ID_COLUMN_NAME = "PROPERTY_DEFINITION_ID";
        public const string PROPERTY_DEFINITION_NAME_COLUMN_NAME = "PROPERTY_DEFINITION_NAME";
        public const string COLUMN_WIDTH_COLUMN_NAME = "COLUMN_WIDTH";
        public const string INDEX_COUNT_COLUMN_NAME = "INDEX_COUNT";
        public const string DATA_TYPE_COLUMN_NAME = "DATA_TYPE";
        public const string ISDELETED_COLUMN_NAME = "ISDELETED";
        /// <summary>
        /// Sets both the nvarchar width in TableManipulator and the name parameter's size. A longer
        /// name is cut to 255 characters when sent.
        /// </summary>
        public const int PROPERTY_DEFINITION_NAME_COLUMN_WIDTH = 255;

        /// <summary>
        /// Parameters are named @ plus their column name, which matches the names CreateCommand
        /// binds.
        /// </summary>
        private const string INSERT_COMMAND = "INSERT INTO " + PROPERTY_DEFINITION_TABLE_NAME
            + " (" + PROPERTY_DEFINITION_ID_COLUMN_NAME + ", " + PROPERTY_DEFINITION_NAME_COLUMN_NAME + ", "
            + COLUMN_WIDTH_COLUMN_NAME + ", " + INDEX_COUNT_COLUMN_NAME + ", " + DATA_TYPE_COLUMN_NAME + ", " + ISDELETED_COLUMN_NAME
            + ") VALUES (@" + PROPERTY_DEFINITION_ID_COLUMN_NAME + ", @" + PROPERTY_DEFINITION_NAME_COLUMN_NAME + ", @"
            + COLUMN_WIDTH_COLUMN_NAME + ", @" + INDEX_COUNT_COLUMN_NAME + ", @" + DATA_TYPE_COLUMN_NAME + ", @" + ISDELETED_COLUMN_NAME + ")";
        /// <summary>
        /// Rewrites every column but the id. A changed DATA_TYPE or COLUMN_WIDTH only updates this
        /// row, and entity table columns are changed separately, for example through
        /// TableManipulator.AlterColumn.
        /// </summary>
        private const string UPDATE_COMMAND = "UPDATE " + PROPERTY_DEFINITION_TABLE_NAME + " SET "
            + PROPERTY_DEFINITION_NAME_COLUMN_NAME + " = @" + PROPERTY_DEFINITION_NAME_COLUMN_NAME + ", "
            + COLUMN_WIDTH_COLUMN_NAME + " = @" + COLUMN_WIDTH_COLUMN_NAME + ", "
            + INDEX_COUNT_COLUMN_NAME + " = @" + INDEX_COUNT_COLUMN_NAME + ", "
            + DATA_TYPE_COLUMN_NAME + " = @" + DATA_TYPE_COLUMN_NAME + ", "
            + ISDELETED_COLUMN_NAME + " = @" + ISDELETED_COLUMN_NAME
            + " WHERE " + PROPERTY_DEFINITION_ID_COLUMN_NAME + " = @" + PROPERTY_DEFINITION_ID_COLUMN_NAME;

        public PropertyDefinitionDAO(SQLDataProvider dataProvider)
        {
            // Nothing is created or checked here; every method expects an open connection on which
            // UST_PROPERTY_DEFINITION exists.
            DataProvider = dataProvider;
        }

        private SQLDataProvider DataProvider { get; set; }

        /// <summary>
        /// Every row, deleted definitions included, keyed by definition id.
        /// </summary>
        public Dictionary<Guid, PropertyDefinitionTuple> GetAllPropertyDefinitions(SqlConnection connection)
        {
            var result = new Dictionary<Guid, PropertyDefinitionTuple>();
            foreach (PropertyDefinitionTuple tuple in Select(null, connection))
            {
                // The indexer keeps the last row for a repeated id instead of throwing as Add
                // would. Under the table's primary key each id appears once.
                result[tuple.PropertyDefinitionId] = tuple;
            }
            return result;
        }

        /// <summary>
        /// Returns null when no row has the id; a deleted definition is returned too.
        /// </summary>
        public PropertyDefinitionTuple GetPropertyDefinition(Guid id, SqlConnection connection)
        {
            // The id is the primary key of the table TableManipulator creates, so the list holds
            // zero or one tuple.
            var where = new[] { new DBColumnDescriptor(PROPERTY_DEFINITION_ID_COLUMN_NAME, id, DbType.Guid) };
            List<PropertyDefinitionTuple> tuples = Select(where, connection);
            return tuples.Count > 0 ? tuples[0] : null;
        }

        public bool InsertPropertyDefinition(PropertyDefinitionTuple tuple, SqlConnection connection)
        {
            // ExecuteNonQuery reports rows affected, which is 1 on success. A duplicate id raises
            // a SqlException from the primary key instead of returning false.
            return CreateCommand(INSERT_COMMAND, tuple, connection).ExecuteNonQuery() > 0;
        }

        /// <summary>
        /// False when no row has the tuple's id; no row is created here.
        /// </summary>
        public bool UpdatePropertyDefinition(PropertyDefinitionTuple tuple, SqlConnection connection)
        {
            // Returns false without an error when no row has the id.
            return CreateCommand(UPDATE_COMMAND, tuple, connection).ExecuteNonQuery() > 0;
        }

        private List<PropertyDefinitionTuple> Select(DBColumnDescriptor[] where, SqlConnection connection)
        {
            var result = new List<PropertyDefinitionTuple>();
            // With a null filter no WHERE part is built and every row is read.
            SQLStatement sqlStatement = SQLStatement.CreateSelectStatement(PROPERTY_DEFINITION_TABLE_NAME, null,
                where == null ? null : SQLStatement.CreateWherePart(where), null);
            // The same descriptor array feeds the where part and BuildSelectCommand, keeping the
            // filter values consistent.
            var cmd = DataProvider.BuildSelectCommand(sqlStatement, where);
            // The caller's connection is attached here before the command runs.
            cmd.Connection = connection;
            // Disposing the reader closes it even if a row fails to map, so the connection can run
            // further commands.
            using (IDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(ReadTuple(reader));
                }
            }
            return result;
        }

        private static PropertyDefinitionTuple ReadTuple(IDataReader reader)
        {
            var tuple = new PropertyDefinitionTuple();
            // Matching by name makes column order irrelevant. Columns not listed are ignored, and
            // a missing one leaves the default: empty id, null name, 0, false.
            for (int index = 0; index < reader.FieldCount; index++)
            {
                string name = reader.GetName(index);
                // COLUMN_WIDTH, INDEX_COUNT and DATA_TYPE are read with GetInt32, matching the NOT
                // NULL int columns TableManipulator creates. DATA_TYPE stays a raw number, which
                // TableManipulator casts to PropertyTypes.
                if (PROPERTY_DEFINITION_ID_COLUMN_NAME == name)
                    tuple.PropertyDefinitionId = reader.GetGuid(index);
                else if (PROPERTY_DEFINITION_NAME_COLUMN_NAME == name)
                    tuple.PropertyDefinitionName = reader.IsDBNull(index) ? null : reader.GetString(index);
                else if (COLUMN_WIDTH_COLUMN_NAME == name)
                    tuple.ColumnWidth = reader.GetInt32(index);
                else if (INDEX_COUNT_COLUMN_NAME == name)
                    tuple.IndexCount = reader.GetInt32(index);
                else if (DATA_TYPE_COLUMN_NAME == name)
                    tuple.DataType = reader.GetInt32(index);
                else if (ISDELETED_COLUMN_NAME == name)
                    tuple.IsDeleted = reader.GetBoolean(index);
            }
            return tuple;
        }

        private static SqlCommand CreateCommand(string commandText, PropertyDefinitionTuple tuple, SqlConnection connection)
        {
            var command = new SqlCommand(commandText, connection);
            command.Parameters.Add(new SqlParameter("@" + PROPERTY_DEFINITION_ID_COLUMN_NAME, SqlDbType.UniqueIdentifier) { Value = tuple.PropertyDefinitionId });
            // A null name is sent as DBNull.Value, since a parameter with a null Value counts as
            // not supplied.
            command.Parameters.Add(new SqlParameter("@" + PROPERTY_DEFINITION_NAME_COLUMN_NAME, SqlDbType.NVarChar, PROPERTY_DEFINITION_NAME_COLUMN_WIDTH) { Value = (object)tuple.PropertyDefinitionName ?? DBNull.Value });
            // Width, index count and the raw PropertyTypes number all go as int, the type of their
            // columns.
            command.Parameters.Add(new SqlParameter("@" + COLUMN_WIDTH_COLUMN_NAME, SqlDbType.Int) { Value = tuple.ColumnWidth });
            command.Parameters.Add(new SqlParameter("@" + INDEX_COUNT_COLUMN_NAME, SqlDbType.Int) { Value = tuple.IndexCount });
            command.Parameters.Add(new SqlParameter("@" + DATA_TYPE_COLUMN_NAME, SqlDbType.Int) { Value = tuple.DataType });
            // IsDeleted is sent as a bit, so a deleted definition keeps its row and is still
            // returned by every read.
            command.Parameters.Add(new SqlParameter("@" + ISDELETED_COLUMN_NAME, SqlDbType.Bit) { Value = tuple.IsDeleted });
            return command;
        }
    }
}
