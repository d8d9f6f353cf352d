/*
 * Reads and writes entity definition rows on a connection the caller supplies and keeps open.
 * Reads go through Select, which builds the statement with SQLStatement, lets the data provider
 * turn it and the filter descriptors into a command, and maps each row with ReadTuple. The
 * single-row and child lookups are filters passed to it. Inserts and updates share CreateCommand,
 * which binds the same four parameters to either command text. Each call runs its own command and
 * opens no transaction, so grouping calls is up to the caller.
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
    /// Data access object for the table UST_ENTITY_DEFINITION, which holds one row per entity
    /// definition (meta class) with its name, its inheritance parent and its deleted flag.
    /// </summary>
    public class EntityDefinitionDAO : IEntityDefinitionDAO
    {
        /// <summary>
        /// TableManipulator also uses these names to create the table, so changing one alters both
        /// the DDL and every statement below.
        /// </summary>
        public const string ENTITY_DEFINITION_TABLE_NAME = "UST_ENTITY_DEFINITION";
        public const string ENTITY_DEFINITION_ID_COLUMN_NAME = "ENTITY_DEFINITION_ID";
        public const string ENTITY_NAME_COLUMN_NAME = "ENTITY_NAME";
        public const string INHERITANCE_PARENT_ID_COLUMN_NAME = "INHERITANCE_PARENT_ID";
        public const string ISDELETED_COLUMN_NAME = "ISDELETED";
        /// <summary>
        /// Used for the nvarchar column in TableManipulator and as the size of the name parameter
        /// in CreateCommand. SqlClient cuts a longer string to this size when sending it.
        /// </summary>
        public const int ENTITY_NAME_COLUMN_WIDTH = 255;

        /// <summary>
        /// Each parameter is named @ plus its column name, which is the scheme CreateCommand binds
        /// to.
        /// </summary>
        private const string INSERT_COMMAND = "INSERT INTO " + ENTITY_DEFINITION_TABLE_NAME
            + " (" + ENTITY_DEFINITION_ID_COLUMN_NAME + ", " + ENTITY_NAME_COLUMN_NAME + ", "
            + INHERITANCE_PARENT_ID_COLUMN_NAME + ", " + ISDELETED_COLUMN_NAME
            + ") VALUES (@" + ENTITY_DEFINITION_ID_COLUMN_NAME + ", @" + ENTITY_NAME_COLUMN_NAME + ", @"
            + INHERITANCE_PARENT_ID_COLUMN_NAME + ", @" + ISDELETED_COLUMN_NAME + ")";
        /// <summary>
        /// Writes every column except the id, which only selects the row, so an id cannot be
        /// changed through this command.
        /// </summary>
        private const string UPDATE_COMMAND = "UPDATE " + ENTITY_DEFINITION_TABLE_NAME + " SET "
            + ENTITY_NAME_COLUMN_NAME + " = @" + ENTITY_NAME_COLUMN_NAME + ", "
            + INHERITANCE_PARENT_ID_COLUMN_NAME + " = @" + INHERITANCE_PARENT_ID_COLUMN_NAME + ", "
            + ISDELETED_COLUMN_NAME + " = @" + ISDELETED_COLUMN_NAME
            + " WHERE " + ENTITY_DEFINITION_ID_COLUMN_NAME + " = @" + ENTITY_DEFINITION_ID_COLUMN_NAME;

        public EntityDefinitionDAO(SQLDataProvider dataProvider)
        {
            // Nothing is created or checked here; every method expects an open connection on which
            // UST_ENTITY_DEFINITION exists.
            DataProvider = dataProvider;
        }

        private SQLDataProvider DataProvider { get; set; }

        /// <summary>
        /// Returns null when no row has the id; deleted definitions are returned too.
        /// </summary>
        public EntityDefinitionTuple GetEntityDefinition(Guid id, SqlConnection connection)
        {
            // Where TableManipulator created the table, the id is its primary key, so at most one
            // row comes back.
            var where = new[] { new DBColumnDescriptor(ENTITY_DEFINITION_ID_COLUMN_NAME, id, DbType.Guid) };
            List<EntityDefinitionTuple> tuples = Select(where, connection);
            return tuples.Count > 0 ? tuples[0] : null;
        }

        public bool InsertEntityDefinition(EntityDefinitionTuple tuple, SqlConnection connection)
        {
            // ExecuteNonQuery returns the number of rows affected, which is 1 for a stored row. An
            // id that already exists under that primary key raises a SqlException instead of
            // returning false.
            return CreateCommand(INSERT_COMMAND, tuple, connection).ExecuteNonQuery() > 0;
        }

        /// <summary>
        /// False when no row has the tuple's id; no row is created here.
        /// </summary>
        public bool UpdateEntityDefinition(EntityDefinitionTuple tuple, SqlConnection connection)
        {
            return CreateCommand(UPDATE_COMMAND, tuple, connection).ExecuteNonQuery() > 0;
        }

        /// <summary>
        /// The direct children of the given entity definition, deleted ones included.
        /// </summary>
        public List<EntityDefinitionTuple> GetEntityDefinitionsByInheritance(Guid parentId, SqlConnection connection)
        {
            // Matches only rows whose parent equals the id, so grandchildren need one more call
            // per child.
            var where = new[] { new DBColumnDescriptor(INHERITANCE_PARENT_ID_COLUMN_NAME, parentId, DbType.Guid) };
            return Select(where, connection);
        }

        /// <summary>
        /// Every row, deleted definitions included.
        /// </summary>
        public List<EntityDefinitionTuple> GetAllEntityDefinitions(SqlConnection connection)
        {
            // A null filter makes Select build the statement without a WHERE part.
            return Select(null, connection);
        }

        private List<EntityDefinitionTuple> Select(DBColumnDescriptor[] where, SqlConnection connection)
        {
            var result = new List<EntityDefinitionTuple>();
            // The where part and BuildSelectCommand receive the same descriptor array, so both use
            // one set of filter values.
            SQLStatement sqlStatement = SQLStatement.CreateSelectStatement(ENTITY_DEFINITION_TABLE_NAME, null,
                where == null ? null : SQLStatement.CreateWherePart(where), null);
            var cmd = DataProvider.BuildSelectCommand(sqlStatement, where);
            cmd.Connection = connection;
            // The using block closes the reader even when mapping a row throws, which leaves the
            // connection free for the next command.
            using (IDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(ReadTuple(reader));
                }
            }
            return result;
        }

        /// <summary>
        /// Columns are matched by name; a NULL parent means a root entity.
        /// </summary>
        private static EntityDefinitionTuple ReadTuple(IDataReader reader)
        {
            var tuple = new EntityDefinitionTuple();
            // Columns are found by name, so their order does not matter. Unknown columns are
            // skipped, and a missing one leaves the default: empty id, null name and parent,
            // false.
            for (int index = 0; index < reader.FieldCount; index++)
            {
                string name = reader.GetName(index);
                // ID and ISDELETED are read without a null check, in line with their NOT NULL
                // definitions in TableManipulator.
                if (ENTITY_DEFINITION_ID_COLUMN_NAME == name)
                    tuple.EntityDefinitionId = reader.GetGuid(index);
                else if (ENTITY_NAME_COLUMN_NAME == name)
                    tuple.EntityName = reader.IsDBNull(index) ? null : reader.GetString(index);
                else if (INHERITANCE_PARENT_ID_COLUMN_NAME == name)
                    tuple.InheritanceParentId = reader.IsDBNull(index) ? null : reader.GetGuid(index);
                else if (ISDELETED_COLUMN_NAME == name)
                    tuple.IsDeleted = reader.GetBoolean(index);
            }
            return tuple;
        }

        private static SqlCommand CreateCommand(string commandText, EntityDefinitionTuple tuple, SqlConnection connection)
        {
            var command = new SqlCommand(commandText, connection);
            command.Parameters.Add(new SqlParameter("@" + ENTITY_DEFINITION_ID_COLUMN_NAME, SqlDbType.UniqueIdentifier) { Value = tuple.EntityDefinitionId });
            // A null name or parent is sent as DBNull.Value, because a parameter whose Value is
            // null counts as not supplied.
            command.Parameters.Add(new SqlParameter("@" + ENTITY_NAME_COLUMN_NAME, SqlDbType.NVarChar, ENTITY_NAME_COLUMN_WIDTH) { Value = (object)tuple.EntityName ?? DBNull.Value });
            command.Parameters.Add(new SqlParameter("@" + INHERITANCE_PARENT_ID_COLUMN_NAME, SqlDbType.UniqueIdentifier) { Value = (object)tuple.InheritanceParentId ?? DBNull.Value });
            command.Parameters.Add(new SqlParameter("@" + ISDELETED_COLUMN_NAME, SqlDbType.Bit) { Value = tuple.IsDeleted });
            return command;
        }
    }
}
