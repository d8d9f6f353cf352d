/*
 * Reads and writes rows of the module version table, each pairing a module id with a version
 * string that is parsed into System.Version. Reads build SELECT commands through SQLStatement and
 * SQLDataProvider and map columns by name, so column order does not matter and other columns are
 * ignored. Writes use fixed INSERT and UPDATE texts whose parameter names come from the column
 * constants and are filled by one shared helper. A stored empty string stands for a null version,
 * and the helper writes a null version as an empty string, so the two sides round-trip.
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
	///   Data access object for class ModuleVersionTuple
	/// </summary>
	public class ModuleVersionDAO : IModuleVersionDAO
	{
		public const string MODULE_VERSION_TABLE_NAME = "UST_MODULE_VERSION";
		public const string MODULE_ID_COLUMN_NAME = "MODULE_ID";
		public const string MODULE_VERSION_COLUMN_NAME = "MODULE_VERSION";
		/// <summary>
		/// Used as the NVarChar size of the version parameter in AddModuleVersionParameters.
		/// </summary>
		public const int MODULE_VERSION_COLUMN_WIDTH = 255;

		private const string INSERT_COMMAND = "INSERT INTO " + MODULE_VERSION_TABLE_NAME +
											  " (" +
											  MODULE_ID_COLUMN_NAME +
											  ", " +
											  MODULE_VERSION_COLUMN_NAME +
											  ") " +
											  "VALUES (@" + MODULE_ID_COLUMN_NAME + ", @" + MODULE_VERSION_COLUMN_NAME + ")";
		/// <summary>
		/// Only the version column changes; the module id serves as the key in the WHERE clause.
		/// </summary>
		private const string UPDATE_COMMAND = "UPDATE " + MODULE_VERSION_TABLE_NAME
											  + " SET "
											  + MODULE_VERSION_COLUMN_NAME + " = @" + MODULE_VERSION_COLUMN_NAME + " "
											  + "WHERE "
											  + MODULE_ID_COLUMN_NAME + " = @" + MODULE_ID_COLUMN_NAME;

		public ModuleVersionDAO(SQLDataProvider dataProvider)
		{
			DataProvider = dataProvider;
		}

		private SQLDataProvider DataProvider { get; set; }

		public List<ModuleVersionTuple> GetAllVersions(SqlConnection connection)
		{
			var tuples = new List<ModuleVersionTuple>();
			// Selects every row with no filter, and the command runs on the caller's connection,
			// which must already be open.
			var sqlStatement = SQLStatement.CreateSelectStatement(MODULE_VERSION_TABLE_NAME);
			var cmd = DataProvider.BuildSelectCommand(sqlStatement);
			cmd.Connection = connection;
			using (var reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					var tuple = new ModuleVersionTuple();
					for (var i = 0; i < reader.FieldCount; i++)
					{
						var name = reader.GetName(i);
						if (MODULE_ID_COLUMN_NAME == name)
							tuple.ModuleID = reader.GetGuid(i);
						else if (MODULE_VERSION_COLUMN_NAME == name)
						{
							Version version;
							var text = reader.GetString(i);
							if (text.Length == 0)
								tuple.Version = null;
							else if (Version.TryParse(text, out version))
								tuple.Version = version;
							else
							{
								throw new Exception("Module version couldn't be parsed.");
							}
						}
					}
					tuples.Add(tuple);
				}
			}
			return tuples;
		}

		/// <summary>
		///   Loads the Tuple identified by the given primary key
		/// </summary>
		public ModuleVersionTuple GetModuleVersion(Guid key, SqlConnection connection)
		{
			ModuleVersionTuple tuple = null;
			var wherePredicate = new List<DBColumnDescriptor>();
			wherePredicate.Add(new DBColumnDescriptor(MODULE_ID_COLUMN_NAME, key, DbType.Guid));
			var sqlStatement = SQLStatement.CreateSelectStatement(MODULE_VERSION_TABLE_NAME, wherePart: SQLStatement.CreateWherePart(wherePredicate.ToArray()));
			var cmd = DataProvider.BuildSelectCommand(sqlStatement, wherePredicate.ToArray());
			cmd.Connection = connection;
			using (var reader = cmd.ExecuteReader())
			{
				// Only the first row is read; when no row matches the key, null is returned.
				if (reader.Read())
				{
					tuple = new ModuleVersionTuple();
					for (var i = 0; i < reader.FieldCount; i++)
					{
						var name = reader.GetName(i);
						if (MODULE_ID_COLUMN_NAME == name)
							tuple.ModuleID = reader.GetGuid(i);
						else if (MODULE_VERSION_COLUMN_NAME == name)
						{
							Version version;
							var text = reader.GetString(i);
							if (text.Length == 0)
								tuple.Version = null;
							else if (Version.TryParse(text, out version))
								tuple.Version = version;
							else
							{
								throw new Exception("Module version couldn't be parsed.");
							}
						}
					}
				}
			}
			return tuple;
		}

		/// <summary>
		/// Insert the module version
		/// </summary>
		public bool InsertModuleVersion(ModuleVersionTuple  tuple, SqlConnection connection)
		{
			var cmd = new SqlCommand(INSERT_COMMAND, connection);
			AddModuleVersionParameters(cmd, tuple);
			// True when at least one row was affected.
			return cmd.ExecuteNonQuery() > 0;
		}

		/// <summary>
		/// Updates the module version
		/// </summary>
		public bool UpdateModuleVersion(ModuleVersionTuple tuple, SqlConnection connection)
		{
			var cmd = new SqlCommand(UPDATE_COMMAND, connection);
			AddModuleVersionParameters(cmd, tuple);
			// False means no row matched the module id, and nothing is inserted in that case.
			return cmd.ExecuteNonQuery() > 0;
		}

		private static void AddModuleVersionParameters(SqlCommand cmd, ModuleVersionTuple tuple)
		{
			cmd.Parameters.Add(new SqlParameter("@" + MODULE_ID_COLUMN_NAME, SqlDbType.UniqueIdentifier) { Value = tuple.ModuleID });
			cmd.Parameters.Add(new SqlParameter("@" + MODULE_VERSION_COLUMN_NAME, SqlDbType.NVarChar, MODULE_VERSION_COLUMN_WIDTH)
			{
				Value = tuple.Version != null ? tuple.Version.ToString() : string.Empty
			});
		}
	}
}
