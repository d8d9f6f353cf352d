using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
  /// <summary>
  /// Diese Klasse stellt Datenbankoperationen bereit, die sich auf die Verwaltung von Einträgen
  /// in der Tabelle UST_CHANGE_NOTIFICATION beziehen. Dabei wird der Data Access Object-Ansatz
  /// verwendet (vgl. http://msdn.microsoft.com/en-us/library/ms998283.aspx).
  /// </summary>
  public class ChangeNotificationDAO : IChangeNotificationDAO
  {
    /// <summary>Name der Tabelle, die ChangeNotification-Tupel aufnimmt</summary>
    public const string TABLE_NAME = "UST_CHANGE_NOTIFICATION";
    /// <summary>Spalten-Name zum Füllen der PropertyDefinition-Property Notification Nr</summary>
    public const string NOTIFICATION_NR_COLUMN_NAME = "NNR";
    /// <summary>Spalten-Name zum Füllen der PropertyDefinition-Property Id</summary>
    public const string ID_COLUMN_NAME = "ID";
    /// <summary>Spalten-Name zum Füllen der PropertyDefinition-Property META-Id</summary>
    public const string META_ID_COLUMN_NAME = "METAID";
    /// <summary>Spalten-Name zum Füllen der PropertyDefinition-Property Zeitstempel der Änderung</summary>
    public const string TS_COLUMN_NAME = "TS";
    /// <summary>Spalten-Name zum Füllen der PropertyDefinition-Property Session ID</summary>
    public const string SESSION_COLUMN_NAME = "SESSION";
    /// <summary>Breite von nvarchar-Spalten</summary>
    public const int STRING_COLUMN_WIDTH = 4000;
    /// <summary>
    /// Rows written by the caller's own session are filtered out, so a session never reacts to its
    /// own changes. Rows come back in ascending notification number, so callers can process them in
    /// the order they were written.
    /// </summary>
    private const string SELECT_SINCE_COMMAND = "SELECT * FROM " + TABLE_NAME
        + " WHERE " + SESSION_COLUMN_NAME + " <> @" + SESSION_COLUMN_NAME
        + " AND " + TS_COLUMN_NAME + " > @" + TS_COLUMN_NAME
        + " ORDER BY " + NOTIFICATION_NR_COLUMN_NAME + " ASC";
    /// <summary>
    /// Same filter as the timestamp query, but it pages by notification number. A caller can pass
    /// the largest number it has already seen and will get back only rows it has not yet read.
    /// </summary>
    private const string SELECT_NEWER_COMMAND = "SELECT * FROM " + TABLE_NAME
        + " WHERE " + SESSION_COLUMN_NAME + " <> @" + SESSION_COLUMN_NAME
        + " AND " + NOTIFICATION_NR_COLUMN_NAME + " > @" + NOTIFICATION_NR_COLUMN_NAME
        + " ORDER BY " + NOTIFICATION_NR_COLUMN_NAME + " ASC";
    /// <summary>Vorbereitung des SQL-Statements um Änderungen ohne eigene Session zu lesen</summary>
    private PreparedStatementAdapter _selectSincePreparation;
    /// <summary>Vorbereitung des SQL-Statements um Änderungen ohne eigene Session zu lesen</summary>
    private PreparedStatementAdapter _selectNewerPreparation;

    /// <summary>Einziger Konstruktor der Klasse</summary>
    /// <param name="dlmProvider">Referenz auf die jeweils zu verwendende DLM-Provider-Instanz</param>
    public ChangeNotificationDAO(DynamicLiveModeProvider dlmProvider)
    {
      // The provider is only stored here. Prepared statements are built lazily on first use, so
      // constructing this DAO does not touch the database.
      DLMProvider = dlmProvider;
    }
    /// <summary>Property zum Lesen der jeweils zu verwendenden DLM-Provider-Instanz</summary>
    protected DynamicLiveModeProvider DLMProvider { get; private set; }
    /// <summary>Property zum Lesen der im DLM zu verwendenden SQLDataProvider-Instanz</summary>
    protected SQLDataProvider SQLDataProvider { get { return DLMProvider.SQLDataProvider; } }

    /// <summary>
    /// Liest alle Änderungsbenachrichtigungen seit einem bestimmten Zeitpunkt, insbesondere auch aus
    /// anderen Anwendungsinstanzen, jedoch ausgenommen die für die eigene Session.
    /// </summary>
    /// <param name="connection">Connection für den zu verwendenden Datenbankkontext</param>
    /// <param name="mySession">die eigene Session-ID</param>
    /// <param name="lastRead">nur Änderungen nach diesem Zeitpunkt werden gelesen</param>
    public List<ChangeNotification> SelectSince(Guid mySession, DateTime lastRead, SqlConnection connection)
    {
      // The result is never null. If no other session has written a notification after lastRead,
      // the list is empty.
      List<ChangeNotification> changeNotifications = new List<ChangeNotification>();

      // The keys use Index -1 and the bare column name, matching the where-parameter details
      // registered with index -1 in GetSelectSincePreparation. The dictionary keys must line up
      // with those parameter names.
      Dictionary<PropertyAssignmentKey, object> columnValues = new Dictionary<PropertyAssignmentKey, object>();
      columnValues.Add(new PropertyAssignmentKey { Index = -1, PropertyName = SESSION_COLUMN_NAME }, mySession);
      columnValues.Add(new PropertyAssignmentKey { Index = -1, PropertyName = TS_COLUMN_NAME }, lastRead);
      // The comparison on TS is strict, so a notification stamped exactly at lastRead is not
      // returned again.
      using (IDataReader dataReader = GetSelectSincePreparation().ExecuteReader(columnValues, connection, true))
      {
        while (dataReader.Read())
        {
          ChangeNotification changeNotification = ReadTuple(dataReader);
          changeNotifications.Add(changeNotification);
        }
      }
      return changeNotifications;
    }
    /// <summary>Geeigneter Getter für SQL-Statement für Select auf UST_CHANGE_NOTIFICATION</summary>
    protected PreparedStatementAdapter GetSelectSincePreparation()
    {
      // The prepared statement is created once per DAO instance and reused afterwards. The null
      // check is not synchronized, so two threads calling concurrently could each build one.
      if (_selectSincePreparation == null)
      {
        string sqlStatement = SELECT_SINCE_COMMAND;
        // The order and types must match the @SESSION and @TS placeholders in
        // SELECT_SINCE_COMMAND: a Guid for the session and a DateTime for the timestamp.
        var sqlWhereParameters = new List<PropertyColumnDetails> {
          new PropertyColumnDetails (SESSION_COLUMN_NAME, PropertyTypes.Guid, 0, -1),
          new PropertyColumnDetails (TS_COLUMN_NAME, PropertyTypes.DateTime, 0, -1)
        };
        _selectSincePreparation = new PreparedStatementAdapter(DLMProvider, sqlStatement, null, false, false, false, sqlWhereParameters, true);
        _selectSincePreparation.Initialize();
      }
      return _selectSincePreparation;
    }
    /// <summary>
    /// Liest alle Änderungsbenachrichtigungen nach einer gewissen Nummer in aufsteigender Reihenfolge,
    /// insbesondere auch aus anderen Anwendungsinstanzen, jedoch ausgenommen die für die eigene Session.
    /// </summary>
    /// <param name="mySession">die eigene Session-ID</param>
    /// <param name="connection">Connection für den zu verwendenden Datenbankkontext</param>
    /// <param name="lastReadNNR">nur Benachrichtigungen mit größerer Nr. werden gelesen</param>
    public List<ChangeNotification> SelectNewer(Guid mySession, long lastReadNNR, SqlConnection connection)
    {
      List<ChangeNotification> changeNotifications = new List<ChangeNotification>();

      // NNR is passed as a long, matching the Integer64 parameter declared in
      // GetSelectNewerPreparation.
      Dictionary<PropertyAssignmentKey, object> columnValues = new Dictionary<PropertyAssignmentKey, object>();
      columnValues.Add(new PropertyAssignmentKey { Index = -1, PropertyName = SESSION_COLUMN_NAME }, mySession);
      columnValues.Add(new PropertyAssignmentKey { Index = -1, PropertyName = NOTIFICATION_NR_COLUMN_NAME }, lastReadNNR);
      // Unlike SelectSince, this passes false as the last argument of ExecuteReader. The two
      // queries are executed with different settings on that flag.
      using (IDataReader dataReader = GetSelectNewerPreparation().ExecuteReader(columnValues, connection, false))
      {
        while (dataReader.Read())
        {
          ChangeNotification changeNotification = ReadTuple(dataReader);
          changeNotifications.Add(changeNotification);
        }
      }
      return changeNotifications;
    }
    /// <summary>Geeigneter Getter für SQL-Statement für Select auf UST_CHANGE_NOTIFICATION</summary>
    protected PreparedStatementAdapter GetSelectNewerPreparation()
    {
      // The statement is built once per instance and cached, the same way as the select-since
      // preparation.
      if (_selectNewerPreparation == null)
      {
        string sqlStatement = SELECT_NEWER_COMMAND;
        // The Integer64 type here must stay in step with the long NNR value and with the column
        // read through GetInt64 in ReadTuple.
        var sqlWhereParameters = new List<PropertyColumnDetails> {
          new PropertyColumnDetails (SESSION_COLUMN_NAME, PropertyTypes.Guid, 0, -1),
          new PropertyColumnDetails (NOTIFICATION_NR_COLUMN_NAME, PropertyTypes.Integer64, 0, -1)
        };
        _selectNewerPreparation = new PreparedStatementAdapter(DLMProvider, sqlStatement, null, false, false, false, sqlWhereParameters, true);
        _selectNewerPreparation.Initialize();
      }
      return _selectNewerPreparation;
    }
    /// <summary>Bezogen auf den aktuellen Datensatz eines DataReaders wird ein ChangeNotification-Tupel erstellt.</summary>
    private ChangeNotification ReadTuple(IDataReader dataReader)
    {
      var changeNotification = new ChangeNotification();
      // Columns are matched by name because the query uses SELECT *, so column order in the table
      // does not matter. Any extra columns are ignored.
      for (int index = 0; index < dataReader.FieldCount; index++)
      {
        // A NULL column is skipped, and the matching property keeps its default value, such as
        // Guid.Empty or DateTime.MinValue.
        if (!dataReader.IsDBNull(index))
        {
          string columnName = dataReader.GetName(index);
          switch (columnName)
          {
            case ID_COLUMN_NAME:
              changeNotification.ID = dataReader.GetGuid(index);
              break;
            case META_ID_COLUMN_NAME:
              changeNotification.META_ID = dataReader.GetGuid(index);
              break;
            case TS_COLUMN_NAME:
              changeNotification.TS = dataReader.GetDateTime(index);
              break;
            case SESSION_COLUMN_NAME:
              changeNotification.Session = dataReader.GetGuid(index);
              break;
            case NOTIFICATION_NR_COLUMN_NAME:
              changeNotification.NNR = dataReader.GetInt64(index);
              break;
          }
        }
      }
      return changeNotification;
    }
  }
}
