/*
 * Builds the SQL Server commands for the live layout, where each CMObject is one table row with
 * one column per property and its ID and meta ID stored beside them. Each Build method returns a
 * list of DbCommand objects without running them. The list is empty when a helper yields no
 * command. Inserts and updates are single-row statements keyed by the ID column, and views are
 * defined over the table or over a parent view. The select builders keep only rows whose ID a view
 * returns under the factory's delete-info condition. Every builder reads the DataBase,
 * DataFactory, ID and meta ID members that the constructor sets.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SQLServer
{
	internal class LiveModeSQLDatabaseManager : SQLDatabaseManager
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataBase">DB object provided by the EL-DataAccess application block</param>
		/// <param name="idColumnName">The name of the ID column</param>
		/// <param name="metaIDColumnName">The name of the meta ID column</param>
		/// <param name="factory">The factory of the database mangager</param>
		public LiveModeSQLDatabaseManager(SqlDatabase dataBase, string idColumnName, string metaIDColumnName, SQLDataFactory factory)
		{
			// The constructor only assigns these base-class members, and every builder below reads
			// them.
			DataBase = dataBase;
			IDColumnName = idColumnName;
			MetaIDColumnName = metaIDColumnName;
			DataFactory = factory;
		}

		/// <summary>
		/// Build the insert commands for a CMObject
		/// In this case, all CMObject attributes are written into a single table. 
		/// </summary>
		/// <param name="tablename">The name of the table to write to (not needed in base version)</param>
		/// <param name="uid">The UID of the CM Object</param>
		/// <param name="metaClassID">The MetaClassdID of the CM Object</param>		
		/// <param name="columns">An array of property column descriptors</param>
		public override List<DbCommand> BuildInsertCommands(string tablename, Guid uid, Guid? metaClassID, IColumnDescriptor[] columns)
		{
			List<DbCommand> resultCommands = new List<DbCommand>();
			// The caller's columns are copied into a new list, so the ID and meta ID descriptors
			// can be appended without changing the array passed in.
			List<IColumnDescriptor> propList = new List<IColumnDescriptor>();

			propList.AddRange(columns);

			DbCommand command;

			// The ID column follows the property columns, and a null metaClassID leaves the meta
			// ID out of the insert. For example, two property columns plus a meta class ID give
			// one insert with four columns.
			propList.Add(new DBColumnDescriptor(IDColumnName, uid, DbType.Guid));
			if (metaClassID.HasValue)
			{
				propList.Add(new DBColumnDescriptor(MetaIDColumnName, metaClassID, DbType.Guid));
			}

			command = BuildInsertCommand(tablename, propList.ToArray());


			// A null from BuildInsertCommand leaves the list empty rather than holding a null
			// entry.
			if (command != null)
			{
				resultCommands.Add(command);
			}
			return resultCommands;
		}

		/// <summary>
		/// All given columns go into one UPDATE, and its WHERE clause matches only the ID column
		/// against uid; the ID and meta ID are not added to the SET part.
		/// </summary>
		public override List<DbCommand> BuildUpdateCommands(string tablename, Guid uid, IColumnDescriptor[] columns)
		{
			List<DbCommand> resultCommands = new List<DbCommand>();

			DBColumnDescriptor[] columnsWhere = new DBColumnDescriptor[] { 
				new DBColumnDescriptor(IDColumnName, uid, DbType.Guid) 
			};

			resultCommands.Add(BuildUpdateCommand(
				tablename, columns, columnsWhere));

			return resultCommands;
		}

        #region ISQLDatabaseManager Members
        /// <summary>
        /// Only the view named viewName is dropped and the live table stays in place. A false
        /// return from CreateDropViewCommand gives an empty list.
        /// </summary>
        public override List<DbCommand> BuildDropViewCommands(string viewName, string tablename)
        {
            List<DbCommand> resultCommands = new List<DbCommand>();
            DbCommand command = null;

            if (CreateDropViewCommand(viewName, out command))
            {
                resultCommands.Add(command);
            }
            return resultCommands;
        }

		public override List<DbCommand> BuildViewCommands(
			string viewName, string tablename, string parentViewName, Guid metaClassUID,
			Guid? inheritOwnerUID, IColumnDescriptor[] propColumns)
		{
			List<DbCommand> resultCommands = new List<DbCommand>();
			DbCommand command = null;

			// Without a parent view, the data view is defined over the table alone; with one, the
			// overload that also takes the parent view name is used.
			if (string.IsNullOrEmpty(parentViewName))
			{
				if (CreateDataViewCommand(viewName, tablename, propColumns, out command))
				{
					resultCommands.Add(command);
				}
			}
			else
			{
				if (CreateDataViewCommand(viewName, parentViewName, tablename, propColumns, out command))
				{
					resultCommands.Add(command);
				}
			}

			return resultCommands;
		}
        #endregion

        /// <summary>
        /// A string column with a maximum length from 1 to 2000 is wrapped in a conversion and
        /// aliased back to its own name. For example, column NAME with length 50 gives
        /// CONVERT(NVARCHAR(50), NAME) AS NAME. A length of 0 or 4000, or any other type, returns
        /// the bare name.
        /// </summary>
        private string BuildSelectAndConvertColumn(DBColumnDescriptor columnDescriptor)
        {
            if (columnDescriptor.DataBaseType == DbType.String)
            {
                if (columnDescriptor.MaxStringLength > 0 && columnDescriptor.MaxStringLength <= 2000)
                {
                    return string.Format("CONVERT(NVARCHAR({0}), {1}) AS {1}", columnDescriptor.MaxStringLength, columnDescriptor.ColumnName);
                }

            }
            return columnDescriptor.ColumnName;
        }
        #region Transfer Data from one table to another - Used for Live <-> Sandobx switching

        public override List<DbCommand> BuildCreateTableCommands(string sourceTableName, string targetTableName, IColumnDescriptor[] columns)
        {
            List<DbCommand> resultCommands = new List<DbCommand>();            
            List<DBColumnDescriptor> newTableColumnList = new List<DBColumnDescriptor>();
            
            // Only primary DBColumnDescriptor entries become columns of the new table; other
            // descriptor types and non-primary columns are left out.
            foreach(IColumnDescriptor column in columns)
            {
                if (column is DBColumnDescriptor && ((DBColumnDescriptor)column).IsPrimary)
                {
                    newTableColumnList.Add((DBColumnDescriptor)column);
                }
            }
            
            // The ID and meta ID column names are handed to CreateTableStatement separately from
            // the property columns.
            string[] fkColumns = new string[] { IDColumnName, MetaIDColumnName };

            SQLStatement st = SQLStatement.CreateTableStatement(targetTableName, newTableColumnList.ToArray(), fkColumns);

            if (st != null)
            {
                // A null statement yields no command, and the list then stays empty.
                DbCommand createTableCommand = DataBase.GetSqlStringCommand(st.ToString());
                resultCommands.Add(createTableCommand);
            }

            return resultCommands;
        }


        public override List<DbCommand> BuildTransferDataCommands(string sourceTableName, string targetTableName, IColumnDescriptor[] columns)
        {
            List<DbCommand> resultCommands = new List<DbCommand>();
            DbCommand resultCommand = null;

            // A single INSERT INTO ... SELECT copies the rows of the whole source table into the
            // target, passing an empty target-column array. Both table names go through
            // BuildTableName.
            SQLStatement subSt = SQLStatement.CreateSelectStatement(BuildTableName(sourceTableName), null, null);
            resultCommand = DataBase.GetSqlStringCommand(
                    SQLStatement.CreateInsertIntoStatement(BuildTableName(targetTableName), new string[0], subSt).ToString()
                );

            if (resultCommand != null)
            {
                resultCommands.Add(resultCommand);
            }
            return resultCommands;
        }
        #endregion

        #region QueryWriter
        /// <summary>
        /// A new DataBaseIndexManager over the same DataBase is created on each call.
        /// </summary>
        public override IDBIndexManager DataBaseIndexManager()
        {
            return new DataBaseIndexManager(DataBase);
        }

        #endregion

        #region Clear data commands

        public override List<DbCommand> BuildClearDataCommands(string tableName, IColumnDescriptor[] columns)
        {
            List<DbCommand> resultCommands = new List<DbCommand>();

            // Clearing live data drops the whole table named by tableName, not just its rows.
            DbCommand dropTableCommand = DataBase.GetSqlStringCommand(SQLStatement.CreateDropTableCommand(tableName).ToString());

            if (dropTableCommand != null)
            {
                resultCommands.Add(dropTableCommand);
            }

            return resultCommands;
        }
        #endregion

        #region Select validation commands

        /// <summary>
        /// A validation column name is the property name plus a suffix, passed through
        /// ColumnNameManager.CreateName. For property STATE, the time-stamp column comes from
        /// CreateName("STATE_V") and the login column from CreateName("STATE_U").
        /// </summary>
        private string CreateValidationTSColumnName(string columnName)
        {
            return DataFactory.ColumnNameManager.CreateName(columnName + "_V");
        }

        private string CreateValidationLoginColumnName(string columnName)
        {
            return DataFactory.ColumnNameManager.CreateName(columnName + "_U");
        }

        /// <summary>
        /// This function creates all select instances for the issue
        /// checkout status.
        /// </summary>
        public override List<DbCommand> BuildSelectValidationInstances(string tableName, string viewName, String propertyName)
        {
            // delColumn is the factory's delete-info condition. tsColumn has no value and uses the
            // != operator, so the outer WHERE tests the property's time-stamp column against null
            // with that operator.
            DBColumnDescriptor delColumn = DataFactory.GetDeleteInfoColumnDescriptor();
            DBColumnDescriptor tsColumn = new DBColumnDescriptor(
                CreateValidationTSColumnName(propertyName), null, DbType.DateTime);

            tsColumn.Operator = "!=";

            DBColumnDescriptor[] delColumns = new DBColumnDescriptor[] { delColumn, tsColumn };

            // The inner select lists the IDs the view returns under the delete-info condition, and
            // the IN clause limits the table's rows to those IDs.
            SQLStatement delStatement = SQLStatement.CreateSelectStatement(
                viewName, SQLStatement.CreateSelectPart(new string[] { IDColumnName }), 
                SQLStatement.CreateWherePart(new DBColumnDescriptor[] { delColumn }));

            SQLInStruct inSt = new SQLInStruct(IDColumnName, delStatement);

            // The outer WHERE combines the time-stamp condition with the IN clause. The select
            // returns the ID, time-stamp and login columns of each matching row.
            SQLGrouping grpSt = SQLStatement.CreateWherePart(
                new DBColumnDescriptor[] { tsColumn }, new SQLStatement[] { inSt } );

            SQLStatement selStatement = SQLStatement.CreateSelectPart(
                new string[] { IDColumnName, CreateValidationTSColumnName(propertyName), CreateValidationLoginColumnName(propertyName) } );

            // Both descriptors go to CreateSelectCommand with the statement: the delete-info one
            // for the inner select and the time-stamp one for the outer condition.
            DbCommand command = CreateSelectCommand(SQLStatement.CreateSelectStatement(
                tableName, selStatement, grpSt), delColumns.ToArray());

            if (command != null)
                return new List<DbCommand>() { command };

            return new List<DbCommand>();
        }


        /// <summary>
        /// This function creates all select instances for the issue
        /// checkout status
        /// </summary>
        public override List<DbCommand> BuildSelecProxyInstances(string tableName, string viewName, String[] propertyNames)
        {
            // The proxy selection reuses the delete-info subselect of the validation selection but
            // adds no column condition, so the IN clause alone forms the WHERE part.
            DBColumnDescriptor delColumn = DataFactory.GetDeleteInfoColumnDescriptor();
            DBColumnDescriptor[] delColumns = new DBColumnDescriptor[] { delColumn };

            SQLStatement delStatement = SQLStatement.CreateSelectStatement(
                viewName, SQLStatement.CreateSelectPart(new string[] { IDColumnName }), 
                SQLStatement.CreateWherePart(new DBColumnDescriptor[] { delColumn }));

            SQLInStruct inSt = new SQLInStruct(IDColumnName, delStatement);

            List<string> lstColumnNames = new List<string>();

            // The ID column comes first, followed by one created column name per property. An
            // empty propertyNames array selects only IDs.
            lstColumnNames.Add(IDColumnName);

			foreach (String proxyName in propertyNames)
            {
                lstColumnNames.Add(DataFactory.ColumnNameManager.CreateName(proxyName));    
            }

            SQLStatement selStatement = SQLStatement.CreateSelectPart(lstColumnNames.ToArray());

            DbCommand command = CreateSelectCommand(SQLStatement.CreateSelectStatement(
                tableName, selStatement, inSt), delColumns.ToArray());

            if (command != null)
                return new List<DbCommand>() { command };

            return new List<DbCommand>();
        }

        #endregion
    }
}
