using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CYVIVEX.Kernel;
using CYVIVEX.Data.SQLServer;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
  /// <summary>
  /// Diese Klasse stellt Datenbankoperationen bereit, die sich auf die Datenbanken des SQL-Servers beziehen.
  /// Dabei wird der Data Access Object-Ansatz verwendet (vgl. http://msdn.microsoft.com/en-us/library/ms998283.aspx).
  /// </summary>
  public class DatabaseSchemaDAO : IDatabaseSchemaDAO
  {
    /// <summary>Name des Systems Views, welches die Datenbanken enthält.</summary>
    public const string SYS_DATABASE_VIEW = "sys.databases";
    /// <summary>Name der Spalte, welche den Namen der Datenbank enthält.</summary>
    public const string NAME_COLUMN = "name";
    /// <summary>
    /// Einfacher Konstruktor ohne sofortiges Anlegen bzw. Überprüfen von
    /// Tabellen zur Datenspeicherung
    /// </summary>
    /// <param name="dataProvider">das zu nutzende SQLDataProvider-Objekt</param>
    public DatabaseSchemaDAO(SQLDataProvider dataProvider)
    {
      // No connection is opened here. Each call uses the connection the caller supplies, which
      // must already be open.
      DataProvider = dataProvider;
    }
    /// <summary>Getter für den bzw. Setter des DataProviders</summary>
    private SQLDataProvider DataProvider { get; set; }

    /// <summary>
    /// Liefert ein Array der Namen aller in der Datenbank vorhandenen Datenbanken.
    /// </summary>
    /// <param name="connection">Verbindung zur Datenbank</param>
    /// <returns>Ein Array der Namen aller in der Datenbank vorhandenen Datenbanken</returns>
    public string[] GetDatabaseNames(SqlConnection connection)
    {
      List<string> ret = new List<string>();
      // The select has no where clause, so every row of sys.databases is read, including the
      // system databases. Only the name column is collected.
      SQLStatement sqlStatement = SQLStatement.CreateSelectStatement(SYS_DATABASE_VIEW, null, null, null);
      var cmd = DataProvider.BuildSelectCommand(sqlStatement, null);
      cmd.Connection = connection;
      using (IDataReader reader = cmd.ExecuteReader())
      {
        while (reader.Read())
        {
          for (int index = 0; index < reader.FieldCount; index++)
          {
            // The comparison is ordinal and case-sensitive, so it relies on the view reporting the
            // column exactly as "name".
            if (reader.GetName(index).Equals(NAME_COLUMN))
            {
              ret.Add(reader.GetString(index));
            }
          }
        }
      }
      return ret.ToArray();
    }
  }
}
