using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
  /// <summary>
  /// Diese Klasse stellt Datenbankoperationen bereit, die sich auf die Verwaltung von Einträgen
  /// in der Tabelle UST_ENTITY_2_PROPERTY_ASSIGNMENT beziehen. Dabei wird der Data Access Object-Ansatz
  /// verwendet (vgl. http://msdn.microsoft.com/en-us/library/ms998283.aspx).
  /// </summary>
  public class Entity2PropertyAssignmentDAO : IEntity2PropertyAssignmentDAO
  {
    #region Konstanten
    /// <summary> Name der Tabelle in der DB, die die Entity-Property-Zuordnungen speichert. </summary>
    /// <value> Der Wert ist E2P_ASSIGNMENT_TABLE_NAME </value>
    public const string E2P_ASSIGNMENT_TABLE_NAME = "UST_ENTITY_2_PROPERTY_ASSIGNMENT";
    /// <summary> Spaltenname der Spalte in der DB, die die EntityDefinitionId speichern wird. </summary>
    /// <value> Der Wert ist ENTITY_DEFINITION_ID_COLUMN_NAME </value>
    public const string E2P_ENTITY_DEFINITION_ID_COLUMN_NAME = "ENTITY_DEFINITION_ID";
    /// <summary> Spaltenname der Spalte in der DB, die die PropertyDefinitionId speichern wird. </summary>
    /// <value> Der Wert ist E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME </value>
    public const string E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME = "PROPERTY_DEFINITION_ID";
    /// <summary> Spaltenname der Spalte in der DB, die die ColumnId speichern wird. </summary>
    /// <value> Der Wert ist E2P_COLUMN_ID_COLUMN_NAME </value>
    public const string E2P_COLUMN_ID_COLUMN_NAME = "COLUMN_ID";
    /// <summary> Spaltenname der Spalte in der DB, die die Property-ValueIndex speichern wird. </summary>
    /// <value> Der Wert ist E2P_INDEX_COLUMN_NAME </value>
    public const string E2P_INDEX_COLUMN_NAME = "VALUE_INDEX";
    /// <summary> Spaltenname der Spalte in der DB, die die Property-DBIndexType speichern wird. </summary>
    /// <value> Der Wert ist E2P_INDEX_TYPE_COLUMN_NAME </value>
    public const string E2P_INDEX_TYPE_COLUMN_NAME = "DB_INDEX_TYPE";
    /// <summary> Spaltenname der Spalte in der DB, die das Flag "IsDeleted" speichern wird. </summary>
    /// <value> Der Wert ist E2P_ISDELETED_COLUMN_NAME </value>
    public const string E2P_ISDELETED_COLUMN_NAME = "ISDELETED";
    #endregion Konstanten
    #region SQL-Befehle

    /// <summary> SQL-Insert-Statement </summary>
    private const string INSERT_COMMAND = "INSERT INTO " + E2P_ASSIGNMENT_TABLE_NAME
        + " (" + E2P_COLUMN_ID_COLUMN_NAME + ", " + E2P_ENTITY_DEFINITION_ID_COLUMN_NAME + ", "
        + E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME + ", " + E2P_INDEX_COLUMN_NAME + ", "
        + E2P_INDEX_TYPE_COLUMN_NAME + ", " + E2P_ISDELETED_COLUMN_NAME
        + ") VALUES (@" + E2P_COLUMN_ID_COLUMN_NAME + ", @" + E2P_ENTITY_DEFINITION_ID_COLUMN_NAME + ", @"
        + E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME + ", @" + E2P_INDEX_COLUMN_NAME + ", @"
        + E2P_INDEX_TYPE_COLUMN_NAME + ", @" + E2P_ISDELETED_COLUMN_NAME + ")";
    /// <summary> SQL-Update-Statement </summary>
    private const string UPDATE_COMMAND = "UPDATE " + E2P_ASSIGNMENT_TABLE_NAME + " SET "
        + E2P_ENTITY_DEFINITION_ID_COLUMN_NAME + " = @" + E2P_ENTITY_DEFINITION_ID_COLUMN_NAME + ", "
        + E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME + " = @" + E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME + ", "
        + E2P_INDEX_COLUMN_NAME + " = @" + E2P_INDEX_COLUMN_NAME + ", "
        + E2P_INDEX_TYPE_COLUMN_NAME + " = @" + E2P_INDEX_TYPE_COLUMN_NAME + ", "
        + E2P_ISDELETED_COLUMN_NAME + " = @" + E2P_ISDELETED_COLUMN_NAME
        + " WHERE " + E2P_COLUMN_ID_COLUMN_NAME + " = @" + E2P_COLUMN_ID_COLUMN_NAME;
    #endregion
    #region ctor
    /// <summary>
    /// Einfacher Konstruktor ohne sofortiges Anlegen bzw. Überprüfen von
    /// Tabellen zur Datenspeicherung
    /// </summary>
    public Entity2PropertyAssignmentDAO(SQLDataProvider dataProvider)
    {
      // Tables are neither created nor checked here. Every method expects the caller to pass an
      // open connection on which UST_ENTITY_2_PROPERTY_ASSIGNMENT exists.
      DataProvider = dataProvider;
    }
    #endregion ctor
    #region Getter und Setter
    /// <summary>Getter für den bzw. Setter des DataProviders</summary>
    private SQLDataProvider DataProvider { get; set; }
    #endregion
    #region Öffentliche Methoden


    /// <summary>
    /// Liefert eine Liste aller EntityDefinitionId-PropertyDefinitionId-Wertepaare,
    /// die in der Datenbank hinterlegt sind.
    /// </summary>
    /// <param name="connection">Verbindung zur Datenbank</param>
    /// <returns>Eine Liste aller in der Datenbank gespeicherten Wertepaare</returns>
    public List<Entity2PropertyAssignmentTuple> GetAllEntity2PropertyAssignments(SqlConnection connection)
    {
      List<Entity2PropertyAssignmentTuple> ret = new List<Entity2PropertyAssignmentTuple>();
      var wherePartsParameter = new List<DBColumnDescriptor>();
      // Only rows whose ISDELETED flag is false are returned, so soft-deleted assignments never
      // show up in this list.
      wherePartsParameter.Add(new DBColumnDescriptor(E2P_ISDELETED_COLUMN_NAME, false, DbType.Boolean));
      SQLStatement sqlStatement = SQLStatement.CreateSelectStatement(E2P_ASSIGNMENT_TABLE_NAME, null,
          SQLStatement.CreateWherePart(wherePartsParameter.ToArray<DBColumnDescriptor>(), null), null);
      var cmd = DataProvider.BuildSelectCommand(sqlStatement, wherePartsParameter.ToArray<DBColumnDescriptor>());
      cmd.Connection = connection;
      using (IDataReader reader = cmd.ExecuteReader())
      {
        while (reader.Read())
        {
          Entity2PropertyAssignmentTuple tuple = new Entity2PropertyAssignmentTuple();
          // Columns are mapped by name and extra columns are ignored. There is no IsDBNull check
          // here, so a NULL in any mapped column makes the typed getter throw.
          for (int index = 0; index < reader.FieldCount; index++)
          {
            string name = reader.GetName(index);
            if (E2P_ENTITY_DEFINITION_ID_COLUMN_NAME == name)
              tuple.EntityDefinitionId = reader.GetGuid(index);
            else if (E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME == name)
              tuple.PropertyDefinitionId = reader.GetGuid(index);
            else if (E2P_COLUMN_ID_COLUMN_NAME == name)
              tuple.ColumnId = reader.GetGuid(index);
            else if (E2P_INDEX_COLUMN_NAME == name)
              tuple.Index = reader.GetInt32(index);
            else if (E2P_INDEX_TYPE_COLUMN_NAME == name)
              tuple.DBIndexType = reader.GetInt32(index);
            else if (E2P_ISDELETED_COLUMN_NAME == name)
              tuple.IsDeleted = reader.GetBoolean(index);
          }
          ret.Add(tuple);
        }
      }
      return ret;
    }
    /// <summary>
    /// Liefert die Zuordnung anhand einer EntityDefinitionId, einer PropertyDefinitionId, einer Spalte zu einer Property
    /// </summary>
    /// <param name="entityDefinitionId">EntityDefinitionId</param>
    /// <param name="propertyDefinitionId">PropertyDefinitionId</param>
    /// <param name="index">ValueIndex</param>
    /// <param name="connection">Verbindung zur Datenbank</param>
    /// <returns>Entity-Property-Zuordnung das eingetragene Spalte, wenn Zuordnung noch nicht vorhanden -> null</returns>
    public Entity2PropertyAssignmentTuple GetEntity2PropertyAssignment(System.Guid entityDefinitionId,
      System.Guid propertyDefinitionId, int index, SqlConnection connection)
    {
      Entity2PropertyAssignmentTuple ret = null;
      var wherePartsParameter = new List<DBColumnDescriptor>();
      // All four conditions together identify one assignment: entity, property, value index, and
      // not deleted. A property with several values has one row per index.
      wherePartsParameter.Add(new DBColumnDescriptor(E2P_ENTITY_DEFINITION_ID_COLUMN_NAME, entityDefinitionId, DbType.Guid));
      wherePartsParameter.Add(new DBColumnDescriptor(E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME, propertyDefinitionId, DbType.Guid));
      wherePartsParameter.Add(new DBColumnDescriptor(E2P_INDEX_COLUMN_NAME, index, DbType.Int32));
      wherePartsParameter.Add(new DBColumnDescriptor(E2P_ISDELETED_COLUMN_NAME, false, DbType.Boolean));
      SQLStatement sqlStatement = SQLStatement.CreateSelectStatement(E2P_ASSIGNMENT_TABLE_NAME, null,
          SQLStatement.CreateWherePart(wherePartsParameter.ToArray<DBColumnDescriptor>(), null), null);
      var cmd = DataProvider.BuildSelectCommand(sqlStatement, wherePartsParameter.ToArray<DBColumnDescriptor>());
      cmd.Connection = connection;
      using (IDataReader reader = cmd.ExecuteReader())
      {
        // Only the first matching row is read. If duplicates exist, the rest are ignored, and
        // which row comes first depends on the server because the query has no ORDER BY.
        if (reader.Read())
        {
          ret = new Entity2PropertyAssignmentTuple();
          for (int i = 0; i < reader.FieldCount; i++)
          {
            string name = reader.GetName(i);
            if (E2P_ENTITY_DEFINITION_ID_COLUMN_NAME == name)
              ret.EntityDefinitionId = reader.GetGuid(i);
            else if (E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME == name)
              ret.PropertyDefinitionId = reader.GetGuid(i);
            else if (E2P_COLUMN_ID_COLUMN_NAME == name)
              ret.ColumnId = reader.GetGuid(i);
            else if (E2P_INDEX_COLUMN_NAME == name)
              ret.Index = reader.GetInt32(i);
            else if (E2P_INDEX_TYPE_COLUMN_NAME == name)
              ret.DBIndexType = reader.GetInt32(i);
            else if (E2P_ISDELETED_COLUMN_NAME == name)
              ret.IsDeleted = reader.GetBoolean(i);
          }
        }
      }

      // This returns null when no undeleted assignment exists for the given entity, property and
      // index. Callers must check for null before using the result.
      return ret;
    }



    /// <summary>
    /// Liefert eine Liste mit den Tupeln zu allen Entity-Property-Zuordnung einer Entity Definition.
    /// </summary>
    /// <param name="entityDefinitionId">Entity Definition Id</param>
    /// <param name="connection">Verbindung zur Datenbank</param>
    /// <param name="includingDeleted">true - liefert auch gelöschte Property-Assignments</param>
    /// <returns>
    /// Liste mit den Entity-Property-Zuordnungen einer Entity Definition.
    /// Ergebnisliste ist die leere Liste, falls keine Zuordnungen.
    /// </returns>
    public List<Entity2PropertyAssignmentTuple> GetEntity2PropertyAssignmentsByEntity(System.Guid entityDefinitionId,
      SqlConnection connection, bool includingDeleted = false)
    {
      List<Entity2PropertyAssignmentTuple> ret = new List<Entity2PropertyAssignmentTuple>();
      var wherePartsParameter = new List<DBColumnDescriptor>();
      wherePartsParameter.Add(new DBColumnDescriptor(E2P_ENTITY_DEFINITION_ID_COLUMN_NAME, entityDefinitionId, DbType.Guid));
      // By default, soft-deleted assignments are left out. Passing includingDeleted = true drops
      // the ISDELETED condition, so the result then mixes live and deleted rows, and callers must
      // check IsDeleted themselves.
      if (includingDeleted == false)
        wherePartsParameter.Add(new DBColumnDescriptor(E2P_ISDELETED_COLUMN_NAME, false, DbType.Boolean));

      SQLStatement sqlStatement = SQLStatement.CreateSelectStatement(E2P_ASSIGNMENT_TABLE_NAME, null,
          SQLStatement.CreateWherePart(wherePartsParameter.ToArray<DBColumnDescriptor>(), null), null);
      var cmd = DataProvider.BuildSelectCommand(sqlStatement, wherePartsParameter.ToArray());
      cmd.Connection = connection;
      using (IDataReader reader = cmd.ExecuteReader())
      {
        while (reader.Read())
        {
          Entity2PropertyAssignmentTuple tuple = new Entity2PropertyAssignmentTuple();
          for (int index = 0; index < reader.FieldCount; index++)
          {
            string name = reader.GetName(index);
            if (E2P_ENTITY_DEFINITION_ID_COLUMN_NAME == name)
              tuple.EntityDefinitionId = reader.GetGuid(index);
            else if (E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME == name)
              tuple.PropertyDefinitionId = reader.GetGuid(index);
            else if (E2P_COLUMN_ID_COLUMN_NAME == name)
              tuple.ColumnId = reader.GetGuid(index);
            else if (E2P_INDEX_COLUMN_NAME == name)
              tuple.Index = reader.GetInt32(index);
            else if (E2P_INDEX_TYPE_COLUMN_NAME == name)
              tuple.DBIndexType = reader.GetInt32(index);
            else if (E2P_ISDELETED_COLUMN_NAME == name)
              tuple.IsDeleted = reader.GetBoolean(index);
          }
          ret.Add(tuple);
        }
      }

      return ret;
    }


    /// <summary>
    /// Liefert eine Liste mit den Tupeln zu allen Entity-Property-Zuordnung einer Property Definition.
    /// </summary>
    /// <param name="propertyDefinitionId">EntityDefinitionId</param>
    /// <param name="connection">Verbindung zur Datenbank</param>
    /// <param name="includingDeleted">true - liefert auch gelöschte Property-Assignments</param>
    /// <returns>
    /// Liste mit den Entity-Property-Zuordnungen einer Property Definition.
    /// Ergebnisliste ist die leere Liste, falls keine Zuordnungen.
    /// </returns>
    public List<Entity2PropertyAssignmentTuple> GetEntity2PropertyAssignmentsByProperty(System.Guid propertyDefinitionId,
      SqlConnection connection, bool includingDeleted = false)
    {
      List<Entity2PropertyAssignmentTuple> ret = new List<Entity2PropertyAssignmentTuple>();
      var wherePartsParameter = new List<DBColumnDescriptor>();
      wherePartsParameter.Add(new DBColumnDescriptor(E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME, propertyDefinitionId, DbType.Guid));
      // The optional deleted filter behaves the same way as in
      // GetEntity2PropertyAssignmentsByEntity, but here the query is keyed by the property
      // definition.
      if (includingDeleted == false)
        wherePartsParameter.Add(new DBColumnDescriptor(E2P_ISDELETED_COLUMN_NAME, false, DbType.Boolean));

      SQLStatement sqlStatement = SQLStatement.CreateSelectStatement(E2P_ASSIGNMENT_TABLE_NAME, null,
          SQLStatement.CreateWherePart(wherePartsParameter.ToArray<DBColumnDescriptor>(), null), null);
      var cmd = DataProvider.BuildSelectCommand(sqlStatement, wherePartsParameter.ToArray());
      cmd.Connection = connection;
      using (IDataReader reader = cmd.ExecuteReader())
      {
        while (reader.Read())
        {
          Entity2PropertyAssignmentTuple tuple = new Entity2PropertyAssignmentTuple();
          for (int index = 0; index < reader.FieldCount; index++)
          {
            string name = reader.GetName(index);
            if (E2P_ENTITY_DEFINITION_ID_COLUMN_NAME == name)
              tuple.EntityDefinitionId = reader.GetGuid(index);
            else if (E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME == name)
              tuple.PropertyDefinitionId = reader.GetGuid(index);
            else if (E2P_COLUMN_ID_COLUMN_NAME == name)
              tuple.ColumnId = reader.GetGuid(index);
            else if (E2P_INDEX_COLUMN_NAME == name)
              tuple.Index = reader.GetInt32(index);
            else if (E2P_INDEX_TYPE_COLUMN_NAME == name)
              tuple.DBIndexType = reader.GetInt32(index);
            else if (E2P_ISDELETED_COLUMN_NAME == name)
              tuple.IsDeleted = reader.GetBoolean(index);
          }
          ret.Add(tuple);
        }
      }

      return ret;
    }

    /// <summary>
    /// Erstellt eine Zuordnung in der Datenbank zwischen einer EntityDefinitionId und einer PropertyDefinitionId
    /// </summary>
    /// <param name="tuple">Entity-2-Property-Assignment-Tupel</param>
    /// <param name="connection">Verbindung zur Datenbank</param>
    /// <returns>true / false</returns>
    public bool InsertEntity2PropertyAssignment(Entity2PropertyAssignmentTuple tuple, SqlConnection connection)
    {
      // Inserting an existing COLUMN_ID is reported as an exception from the database rather than
      // as false. A result of true means at least one row was written.
      return CreateCommand(INSERT_COMMAND, tuple, connection).ExecuteNonQuery() > 0;
    }

    /// <summary>
    /// Editiert die Tabelle Entity-2-Property-Assignment.
    /// </summary>
    /// <param name="tuple">Entity-Property-Tupel</param>
    /// <param name="connection">Verbindung zur Datenbank</param>
    /// <returns>true/ false</returns>
    public bool UpdateEntity2PropertyAssignment(Entity2PropertyAssignmentTuple tuple, SqlConnection connection)
    {
      // COLUMN_ID is the only key of the update, and every other column is overwritten from the
      // tuple. The method returns false when no row has that COLUMN_ID, so no row is ever created
      // here.
      return CreateCommand(UPDATE_COMMAND, tuple, connection).ExecuteNonQuery() > 0;
    }
    #endregion Öffentliche Methoden

    /// <summary>Erstellt ein SQL-Kommando mit den Werten des Tupels als Parameter.</summary>
    private static SqlCommand CreateCommand(string commandText, Entity2PropertyAssignmentTuple tuple, SqlConnection connection)
    {
      // The same parameter set serves both INSERT and UPDATE. Each statement must reference
      // exactly these six names, and both the ADO.NET parameter types and the column types are
      // inferred from the tuple values by AddWithValue.
      SqlCommand command = new SqlCommand(commandText, connection);
      command.Parameters.AddWithValue("@" + E2P_COLUMN_ID_COLUMN_NAME, tuple.ColumnId);
      command.Parameters.AddWithValue("@" + E2P_ENTITY_DEFINITION_ID_COLUMN_NAME, tuple.EntityDefinitionId);
      command.Parameters.AddWithValue("@" + E2P_PROPERTY_DEFINITION_ID_COLUMN_NAME, tuple.PropertyDefinitionId);
      command.Parameters.AddWithValue("@" + E2P_INDEX_COLUMN_NAME, tuple.Index);
      command.Parameters.AddWithValue("@" + E2P_INDEX_TYPE_COLUMN_NAME, tuple.DBIndexType);
      // Writing IsDeleted = true is how an assignment is soft-deleted. The readers above then hide
      // that row unless includingDeleted is set.
      command.Parameters.AddWithValue("@" + E2P_ISDELETED_COLUMN_NAME, tuple.IsDeleted);
      return command;
    }
  }
}
