/*
 * Builds SQL Server statement text as trees of statement parts, where the text comes from each
 * part's ToString. Static factories on the abstract base first assemble fragments: where
 * conditions, SET assignments, select lists and ORDER BY lists. Statement builders such as select,
 * update, insert and delete then combine those fragments with keyword operators and constants.
 * Drop and add-column commands wrap their action in an IF EXISTS or IF NOT EXISTS check against
 * SQL Server catalog views, so running them twice is harmless. Column types for CREATE TABLE come
 * from a DbType-to-SQL-Server type mapping.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Data.DynamicLiveMode;

namespace CYVIVEX.Data.SQLServer
{
	// base for all SQLStatement part classes
	internal abstract class SQLStatement
	{
		#region Creational methods
		/// <summary>
		/// Joins the non-null descriptors into one logical grouping and puts a default SQLOperator
		/// between neighbours. For example, [a, null, b] yields a, operator, b. A null or empty
		/// array yields an empty grouping.
		/// </summary>
		public static SQLGrouping CreateWherePart(params DBColumnDescriptor[] columns)
		{
			SQLGrouping where = new SQLLogicalGrouping();

			if (columns != null && columns.Length > 0)
			{
				// The first column is added without a separator, so the loop can prefix each later
				// one with an operator.
				if (columns[0] != null)
				{
					where.AddItem(new SQLStruct(columns[0]));
				}

				for (int i = 1; i < columns.Length; i++)
				{
					if (columns[i] != null)
					{
						// Checking Items.Length keeps a leading operator out when columns[0] was
						// null. For example, [null, b] yields just b.
						if (where.Items.Length > 0) // all who where not added are not valid (invalid types etc.)
							where.AddItem(new SQLOperator());
						where.AddItem(new SQLStruct(columns[i]));
					}
				}
			}

			return where;
		}

		/// <summary>
		/// Appends extra parts after the column conditions, using the same separator rule. If no
		/// column was valid, the first extra part gets no leading operator.
		/// </summary>
		public static SQLGrouping CreateWherePart(DBColumnDescriptor[] columns, params SQLStatement[] additionalParts)
		{
			var where = SQLStatement.CreateWherePart(columns);

			if (additionalParts != null && additionalParts.Length > 0)
			{
				for (int i = 0; i < additionalParts.Length; i++)
				{
					if (additionalParts[i] != null)
					{
						if (where.Items.Length > 0) // all who where not added are not valid (invalid types etc.)
							where.AddItem(new SQLOperator());
						where.AddItem(additionalParts[i]);
					}
				}
			}

			return where;
		}

		/// <summary>
		/// Emits assignments separated by ",". Unlike CreateWherePart, neither the array nor its
		/// entries are checked for null, so the caller must supply them.
		/// </summary>
		public static SQLGrouping CreateSetPart(DBColumnDescriptor[] columns)
		{
			SQLGrouping set = new SQLGrouping();
			if (columns.Length > 0)
			{
				set.AddItem(new SQLSetValueStruct(columns[0]));
				for (int i = 1; i < columns.Length; i++)
				{
					set.AddItem(new SQLOperator(","));
					set.AddItem(new SQLSetValueStruct(columns[i]));
				}
			}
			return set;
		}

		/// <summary>
		/// Builds a comma-separated select list. For example, two descriptors become struct, ",",
		/// struct.
		/// </summary>
		public static SQLGrouping CreateSelectPart(DBColumnDescriptor[] columns)
		{
			SQLGrouping select = new SQLGrouping();
			if (columns.Length > 0)
			{
				select.AddItem(new SQLSelectStruct(columns[0]));
				for (int i = 1; i < columns.Length; i++)
				{
					select.AddItem(new SQLOperator(","));
					select.AddItem(new SQLSelectStruct(columns[i]));
				}
			}
			return select;
		}

		public static SQLGrouping CreateSelectPart(params String[] columns)
		{
			SQLGrouping select = new SQLGrouping();
			if (columns.Length > 0)
			{
				select.AddItem(new SQLSelectStruct(columns[0]));
				for (int i = 1; i < columns.Length; i++)
				{
					select.AddItem(new SQLOperator(","));
					select.AddItem(new SQLSelectStruct(columns[i]));
				}
			}
			return select;
		}


		/// <summary>
		/// The same ascending flag applies to every column; mixed directions are not possible here.
		/// </summary>
		public static SQLGrouping CreateOrderByPart(DBColumnDescriptor[] columns, bool ascending)
		{
			SQLGrouping orderBy = new SQLGrouping();
			if (columns.Length > 0)
			{
				orderBy.AddItem(new SQOrderByStruct(columns[0], ascending));
				for (int i = 1; i < columns.Length; i++)
				{
					orderBy.AddItem(new SQLOperator(","));
					orderBy.AddItem(new SQOrderByStruct(columns[i], ascending));
				}
			}
			return orderBy;
		}

		public static SQLGrouping CreateOrderByPart(String[] columns, bool ascending)
		{
			SQLGrouping orderBy = new SQLGrouping();
			if (columns.Length > 0)
			{
				orderBy.AddItem(new SQOrderByStruct(columns[0], ascending));
				for (int i = 1; i < columns.Length; i++)
				{
					orderBy.AddItem(new SQLOperator(","));
					orderBy.AddItem(new SQOrderByStruct(columns[i], ascending));
				}
			}
			return orderBy;
		}

		/// <summary>
		/// Renders SELECT, then the select part or *, then FROM and the table. WHERE and ORDER BY
		/// are added only when their part renders non-empty text, so an empty grouping from
		/// CreateWherePart leaves no dangling keyword.
		/// </summary>
		public static SQLStatement CreateSelectStatement(string tableName, SQLStatement select = null, SQLStatement wherePart = null, SQLStatement orderBy = null)
		{
			SQLGrouping selectStatement = new SQLGrouping();
			selectStatement.AddItem(new SQLOperator("SELECT"));
			if (select != null)
			{
				selectStatement.AddItem(select);
			}
			else
			{
				selectStatement.AddItem(new SQLConstant("*"));
			}
			selectStatement.AddItem(new SQLOperator("FROM"));
			selectStatement.AddItem(new SQLConstant(tableName));
			if (wherePart != null && wherePart.ToString().Length > 0)
			{
				selectStatement.AddItem(new SQLOperator("WHERE"));
				selectStatement.AddItem(wherePart);
			}
			if (orderBy != null && orderBy.ToString().Length > 0)
			{
				selectStatement.AddItem(new SQLOperator("ORDER BY"));
				selectStatement.AddItem(orderBy);
			}
			return selectStatement;
		}
		#endregion
		/// <summary>
		/// Returns null when any argument is null or empty, and callers must handle that. Otherwise
		/// it yields IF EXISTS (SELECT * FROM &lt;catalog view&gt; WHERE object_id =
		/// OBJECT_ID(N'name')) followed by DROP &lt;element&gt; name. For example,
		/// CreateDropTableCommand("T1") checks sys.tables and then drops TABLE T1.
		/// </summary>
		private static SQLStatement CreateDropStatement(string schemaElement, string schemaElementViewName, string name)
		{
			if (string.IsNullOrEmpty(schemaElement) || string.IsNullOrEmpty(schemaElementViewName) || string.IsNullOrEmpty(name))
			{
				return null;
			}
			
			// The name goes into the catalog lookup as raw text in a constant, not as a parameter.
			var ifClause = CreateSelectStatement(schemaElementViewName, null, new SQLConstant(string.Format("object_id = OBJECT_ID(N'{0}')", name)), null);
			var execClause = new SQLGrouping();
			execClause.AddItem(new SQLOperator(string.Format("DROP {0}", schemaElement)));
			execClause.AddItem(new SQLConstant(name));

			return SQLStatement.CreateIfExists(ifClause, execClause);
		}

		public static SQLStatement CreateDropViewCommand(string viewName)
		{
			return CreateDropStatement("VIEW", "sys.views", viewName);
		}

		public static SQLStatement CreateDropTableCommand(string tableName)
		{
			return CreateDropStatement("TABLE", "sys.tables", tableName);
		}

		/// <summary>
		/// Renders CREATE VIEW name, optionally WITH SCHEMABINDING, then AS. The given select is
		/// wrapped in a logical grouping after AS.
		/// </summary>
		internal static SQLStatement CreateViewStatement(string viewName, SQLStatement select, bool withShemaBinding)
		{
			SQLGrouping createView = new SQLGrouping();
			createView.AddItem(new SQLOperator("CREATE VIEW"));
			createView.AddItem(new SQLConstant(viewName));
			if (withShemaBinding)
			{
				createView.AddItem(new SQLOperator("WITH SCHEMABINDING"));
			}
			createView.AddItem(new SQLOperator("AS"));
			SQLLogicalGrouping selectGrouping = new SQLLogicalGrouping();
			selectGrouping.AddItem(select);
			createView.AddItem(selectGrouping);
			return createView;
		}

		/// <summary>
		/// Builds each column definition through CreateTableColumnsStatement and skips null
		/// results. The comma is inserted only once a column is already present, so skipped columns
		/// leave no stray separators.
		/// </summary>
		internal static SQLStatement CreateTableStatement(string tableName, DBColumnDescriptor[] columns, string[] idColumnNames)
		{
			SQLGrouping createTable = new SQLGrouping();
			createTable.AddItem(new SQLOperator("CREATE TABLE"));
			createTable.AddItem(new SQLConstant(tableName));
			SQLLogicalGrouping tableColumns = new SQLLogicalGrouping();
			foreach (DBColumnDescriptor column in columns)
			{
				SQLStatement tableColumn = CreateTableColumnsStatement(column, idColumnNames);
				if (tableColumn != null)
				{
					if (tableColumns.Items.Count() > 0)
					{
						tableColumns.AddItem(new SQLOperator(","));
					}
					tableColumns.AddItem(tableColumn);
				}
			}
			createTable.AddItem(tableColumns);
			return createTable;
		}

		/// <summary>
		/// Maps only the listed DbTypes to SQL Server type names; Object becomes geography. Any
		/// other DbType returns null.
		/// </summary>
		public static string ConvertToColumnTypeString(DbType dbType)
		{
			string columnType = null;

			switch (dbType)
			{
				case System.Data.DbType.Boolean:
					columnType = "bit";
					break;
				case System.Data.DbType.Int32:
					columnType = "int";
					break;
				case System.Data.DbType.Int64:
					columnType = "bigint";
					break;
				case System.Data.DbType.Double:
					columnType = "float";
					break;
				case System.Data.DbType.Guid:
					columnType = "uniqueidentifier";
					break;
				case System.Data.DbType.String:
					columnType = "nvarchar";
					break;
				case System.Data.DbType.DateTime:
					columnType = "datetime";
					break;
				case System.Data.DbType.Xml:
					columnType = "xml";
					break;
				case System.Data.DbType.Object:
					columnType = "geography";
					break;
				
			}

			return columnType;
		}

		/// <summary>
		/// Renders [name] [type], then (length) for string columns, then NULL or NOT NULL. For
		/// example, a String column NAME with MaxStringLength 100 that is not an ID column gives
		/// [NAME] [nvarchar] (100) NULL. If the type maps to null, only [name] is emitted. A null
		/// descriptor returns null.
		/// </summary>
		internal static SQLStatement CreateTableColumnsStatement(DBColumnDescriptor column, string[] idColumnNames)
		{
			if (column != null)
			{
				string columnType = null;
				var tableColumn = new SQLGrouping();
				tableColumn.AddItem(new SQLConstant(string.Format("[{0}]", column.ColumnName))); // die Spaltenbezeichnung

				// A GeographyColumnDescriptor always gets the Geography type, whatever its
				// DataBaseType.
				if (column is GeographyColumnDescriptor)
				{
					columnType = "Geography";
				}
				else { 
					columnType = ConvertToColumnTypeString(column.DataBaseType);
				}
				
				if (columnType != null)
				{
					tableColumn.AddItem(new SQLConstant(string.Format("[{0}]", columnType))); // die Spaltentype

					if (column.DataBaseType == System.Data.DbType.String)
					{
						tableColumn.AddItem(new SQLConstant(string.Format("({0})", ConvertToValidnVarCharLen(column.MaxStringLength)))); // die Stringlänge 
					}

					bool isIdColumn = false;
					// With no ID list, every column is nullable. Contains uses ordinal,
					// case-sensitive string comparison, so ID names must match the column names
					// exactly.
					if (idColumnNames != null)
					{
						isIdColumn = idColumnNames.Contains(column.ColumnName);
					}

					if (isIdColumn)
					{
						tableColumn.AddItem(new SQLConstant("NOT NULL")); // die ID ist PI
					}
					else
					{
						tableColumn.AddItem(new SQLConstant("NULL")); // die Attribute können NULL sein
					}

				}
				return tableColumn;
			}

			return null;
		}

		/// <summary>
		/// Lengths from 1 to 4000 are used as given, since 4000 is the largest explicit nvarchar
		/// length. Zero, negative values and anything above 4000 become MAX. For example, 4001
		/// gives MAX and 250 gives 250.
		/// </summary>
		private static string ConvertToValidnVarCharLen(int configuredLength)
		{
			if (configuredLength > 0 && configuredLength <= 4000)
			{
				return configuredLength.ToString();
			}

			return "MAX";

		}
		
		/// <summary>
		/// Collects column names and parameter names in the same loop, so the i-th value parameter
		/// always lines up with the i-th column. Each list is wrapped in its own logical grouping
		/// around VALUES.
		/// </summary>
		public static SQLStatement CreateInsertIntoStatement(string tableName, DBColumnDescriptor[] columns)
		{
			var cols = new List<object>();
			var parms = new List<object>();
			foreach (DBColumnDescriptor column in columns)
			{
				cols.Add(column.ColumnName);
				parms.Add(column.ParameterName);
			}

			SqlSet columnSet = new SqlSet();
			SqlSet parameterSet = new SqlSet();
			columnSet.InitWithArray(cols.ToArray());
			parameterSet.InitWithArray(parms.ToArray());

			SQLLogicalGrouping columnGrouping = new SQLLogicalGrouping();
			columnGrouping.AddItem(columnSet);

			SQLLogicalGrouping valuesGrouping = new SQLLogicalGrouping();
			valuesGrouping.AddItem(parameterSet);

			var result = new SQLGrouping();
			result.AddItem(new SQLOperator("INSERT INTO"));
			result.AddItem(new SQLConstant(tableName));
			result.AddItem(columnGrouping);
			result.AddItem(new SQLOperator("VALUES"));
			result.AddItem(valuesGrouping);

			return result;
		}

		/// <summary>
		/// The select is appended directly after the column list, with no VALUES keyword, giving
		/// INSERT INTO table (columns) SELECT.
		/// </summary>
		public static SQLStatement CreateInsertIntoStatement(string tableName, String[] columns, SQLStatement select)
		{
			SQLGrouping intoStatement = new SQLGrouping();
			intoStatement.AddItem(new SQLOperator("INSERT INTO"));
			intoStatement.AddItem(new SQLConstant(tableName));
			SQLLogicalGrouping grouping = new SQLLogicalGrouping();
			SqlSet columnSet = new SqlSet();
			columnSet.InitWithArray(columns);
			grouping.AddItem(columnSet);
			intoStatement.AddItem(grouping);
			intoStatement.AddItem(select);
			return intoStatement;
		}

		/// <summary>
		/// Unlike CreateSelectStatement, WHERE is added unconditionally. The where descriptors may
		/// be null, because CreateWherePart accepts that, but the set descriptors must not be.
		/// </summary>
		public static SQLStatement CreateUpdateStatement(string tableName, DBColumnDescriptor[] columnDescriptors, DBColumnDescriptor[] whereColumnDescriptors)
		{
			SQLGrouping updateStatement = new SQLGrouping();
			updateStatement.AddItem(new SQLOperator("UPDATE"));
			updateStatement.AddItem(new SQLConstant(tableName));
			updateStatement.AddItem(new SQLOperator("SET"));
			updateStatement.AddItem(SQLStatement.CreateSetPart(columnDescriptors));
			updateStatement.AddItem(new SQLOperator("WHERE"));
			updateStatement.AddItem(SQLStatement.CreateWherePart(whereColumnDescriptors));
			return updateStatement;
		}

		/// <summary>
		/// Each key column is followed by ASC, with commas only between columns, and fixed index
		/// options are appended.
		/// </summary>
		public static SQLStatement CreateAlterTablePrimaryKeyStatement(string tableName, string[] columnNames, string constraintName)
		{
			SQLGrouping alterTable = new SQLGrouping();
			alterTable.AddItem(new SQLOperator("ALTER TABLE"));
			alterTable.AddItem(new SQLConstant(tableName));
			alterTable.AddItem(new SQLOperator("ADD  CONSTRAINT"));
			alterTable.AddItem(new SQLConstant(constraintName));
			alterTable.AddItem(new SQLOperator("PRIMARY KEY CLUSTERED"));
			SQLGrouping columns = new SQLLogicalGrouping();
			foreach (string s in columnNames)
			{
				if (columns.Items.Length > 0)
				{
					columns.AddItem(new SQLOperator(","));
				}
				columns.AddItem(new SQLConstant(s));
				columns.AddItem(new SQLOperator("ASC"));
			}
			alterTable.AddItem(columns);
			alterTable.AddItem(new SQLOperator("WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)"));
			return alterTable;
		}

		/// <summary>
		/// Puts IF EXISTS, or IF NOT EXISTS when inverted, before the check query. The check is
		/// wrapped in a logical grouping, and the action follows it.
		/// </summary>
		public static SQLStatement CreateIfExists(SQLStatement ifClause, SQLStatement execClaus, bool invertIfClause = false)
		{
			SQLGrouping ifExists = new SQLGrouping();

			if (invertIfClause)
			{
				ifExists.AddItem(new SQLOperator("IF NOT EXISTS"));
			}
			else
			{
				ifExists.AddItem(new SQLOperator("IF EXISTS"));
			}
			

			ifExists.AddItem(new SQLLogicalGrouping(new SQLStatement[] { ifClause }));
			ifExists.AddItem(execClaus);

			return ifExists;
		}

		/// <summary>
		/// Produces one guarded statement per column. Each adds the column, always as NULL, only if
		/// INFORMATION_SCHEMA.COLUMNS has no row with that TABLE_NAME and COLUMN_NAME, so repeated
		/// runs add only the missing columns.
		/// </summary>
		public static SQLStatement[] CreateAlterTableAdd(string tableName, DBColumnDescriptor[] columnDescriptors)
		{
			List<SQLStatement> result = new List<SQLStatement>();
			foreach (DBColumnDescriptor columnDescriptor in columnDescriptors)
			{
				// These descriptors only carry name and value pairs for the formatted conditions
				// below, where each value is wrapped in single quotes.
				DBColumnDescriptor tableDescriptor = new DBColumnDescriptor("TABLE_NAME", tableName, PropertyTypes.String, null);
				DBColumnDescriptor columnNamedesc = new DBColumnDescriptor("COLUMN_NAME", columnDescriptor.ColumnName, PropertyTypes.String, null);

				SQLLogicalGrouping whereClause = new SQLLogicalGrouping();
				whereClause.AddItem(new SQLConstant(string.Format("{0} = '{1}'", tableDescriptor.ColumnName, tableDescriptor.ColumnValue)));
				// AND is a plain constant here because the two conditions are built as text rather
				// than through CreateWherePart.
				whereClause.AddItem(new SQLConstant(string.Format("AND")));
				whereClause.AddItem(new SQLConstant(string.Format("{0} = '{1}'", columnNamedesc.ColumnName, columnNamedesc.ColumnValue)));

				SQLStatement ifClause = SQLStatement.CreateSelectStatement("INFORMATION_SCHEMA.COLUMNS", null, whereClause, null);
				SQLGrouping execClaus = new SQLGrouping();
				execClaus.AddItem(new SQLOperator("ALTER TABLE"));
				execClaus.AddItem(new SQLConstant(tableName));
				execClaus.AddItem(new SQLOperator("ADD"));
				execClaus.AddItem(new SQLConstant(columnDescriptor.ColumnName));
				execClaus.AddItem(new SQLConstant(columnDescriptor.ColumnTypeText()));
				execClaus.AddItem(new SQLOperator("NULL"));

				result.Add(SQLStatement.CreateIfExists(ifClause, execClaus, true));
			}

			return result.ToArray();
		}

		/// <summary>
		/// Renders CREATE, optional UNIQUE, CLUSTERED or NONCLUSTERED INDEX name ON table, then the
		/// column list with ASC on each column and fixed index options.
		/// </summary>
		public static SQLStatement CreateIndexStatement(string tableName, String[] columnNames, string indexName, bool clustered, bool unique)
		{
			SQLGrouping createIndex = new SQLGrouping();
			createIndex.AddItem(new SQLOperator("CREATE"));

			if (unique)
			{
				createIndex.AddItem(new SQLOperator("UNIQUE"));
			}

			if (clustered)
			{
				createIndex.AddItem(new SQLOperator("CLUSTERED INDEX"));
			}
			else
			{
				createIndex.AddItem(new SQLOperator("NONCLUSTERED INDEX"));
			}
			createIndex.AddItem(new SQLConstant(indexName));
			createIndex.AddItem(new SQLOperator("ON"));
			createIndex.AddItem(new SQLConstant(tableName));
			SQLGrouping indexedColumns = new SQLLogicalGrouping();
			foreach (string s in columnNames)
			{
				if (indexedColumns.Items.Length > 0)
				{
					indexedColumns.AddItem(new SQLOperator(","));
				}
				indexedColumns.AddItem(new SQLConstant(s));
				indexedColumns.AddItem(new SQLOperator("ASC"));
			}
			createIndex.AddItem(indexedColumns);
			createIndex.AddItem(new SQLOperator("WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)"));
			return createIndex;
		}

		/// <summary>
		/// The existence check and the drop are two preformatted strings rather than a
		/// CreateIfExists call. The swapped placeholders produce DROP INDEX index ON table.
		/// </summary>
		public static SQLStatement CreateDropIndexStatement(string tableName, string indexName)
		{
			SQLGrouping dropIndex = new SQLGrouping();
			dropIndex.AddItem(new SQLOperator(string.Format("IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'{0}') AND name = N'{1}')", tableName, indexName)));
			dropIndex.AddItem(new SQLOperator(string.Format("DROP INDEX {1} ON {0}", tableName, indexName)));
			return dropIndex;
		}

		/// <summary>
		/// Renders SELECT, the select part or *, INTO target, FROM source. WHERE is added whenever
		/// wherePart is non-null, without the empty-text check that CreateSelectStatement makes.
		/// </summary>
		public static SQLStatement CreateSelectIntoStatement(SQLStatement select, string sourceTableName, string targetTableName, SQLStatement wherePart)
		{
			SQLGrouping selectStatement = new SQLGrouping();
			selectStatement.AddItem(new SQLOperator("SELECT"));
			if (select != null)
			{
				selectStatement.AddItem(select);
			}
			else
			{
				selectStatement.AddItem(new SQLConstant("*"));
			}
			selectStatement.AddItem(new SQLOperator("INTO"));
			selectStatement.AddItem(new SQLConstant(targetTableName));
			selectStatement.AddItem(new SQLOperator("FROM"));
			selectStatement.AddItem(new SQLConstant(sourceTableName));
			if (wherePart != null)
			{
				selectStatement.AddItem(new SQLOperator("WHERE"));
				selectStatement.AddItem(wherePart);
			}
			return selectStatement;
		}

		/// <summary>
		/// Without a where part, no WHERE is emitted, so the DELETE covers every row of the table.
		/// </summary>
		public static SQLStatement CreateDeleteStatement(string tableName, SQLStatement wherepart)
		{
			SQLGrouping deleteStatement = new SQLGrouping();
			deleteStatement.AddItem(new SQLOperator("DELETE"));
			deleteStatement.AddItem(new SQLConstant(tableName));
			if (wherepart != null)
			{
				deleteStatement.AddItem(new SQLOperator("WHERE"));
				deleteStatement.AddItem(wherepart);
			}
			return deleteStatement;
		}

		/// <summary>
		/// Instances come only from subclasses; the factories are all static.
		/// </summary>
		protected SQLStatement()
		{
		}
	}

	/// <summary>
	/// Wraps a single column descriptor; CreateWherePart uses one for each condition.
	/// </summary>
	internal class SQLStruct : SQLStatement
	{
		public DBColumnDescriptor Column { get; set; }

		public SQLStruct()
		{
		}

		public SQLStruct(DBColumnDescriptor column)
		{
			Column = column;
		}

		public override string ToString()
		{
			// A missing column renders as empty text, so it adds nothing to a grouping's output.
			return this.Column == null ? "" : this.Column.ToString();
		}
	}
}
