/*
 * Stores CMObject property values as rows of a shared sandbox property table, one row per object,
 * property name and index, instead of one column per property. Each builder maps a property column
 * to such a row through ColumnNameManager.IsValidPropertyColumnName, which splits a column name
 * into property name and index, and skips columns it rejects. Update building first queries the
 * database for an existing row and then emits an update or an insert. Views turn the rows back
 * into columns through per-property SQL functions, and clearing deletes the rows of a class's
 * objects. Subclasses can change the table, column and function names through the virtual name
 * members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SQLServer
{
    internal abstract class SandboxSQLDatabaseManager : SQLDatabaseManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataBase">DB object provided by the EL-DataAccess application block</param>
        /// <param name="idColumnName">The name of the ID column</param>
        /// <param name="metaIDColumnName">The name of the meta ID column</param>
        /// <param name="factory">The factory of the database mangager</param>
        public SandboxSQLDatabaseManager(SqlDatabase dataBase, string idColumnName, string metaIDColumnName, SQLDataFactory factory)
        {
            DataBase = dataBase;
            DataFactory = factory;
            IDColumnName = idColumnName;
            MetaIDColumnName = metaIDColumnName;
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

            // Each DBColumnDescriptor yields at most one command. Other descriptor types, and
            // columns whose names are not property columns, add nothing, and metaClassID is not
            // written.
            foreach (IColumnDescriptor col in columns)
            {
                if (col is DBColumnDescriptor)
                {
                    DbCommand cmd = CreateSandBoxCommandForProperty(true, uid, (DBColumnDescriptor)col);
                    if (cmd != null)
                        resultCommands.Add(cmd);
                }
            }
            return resultCommands;
        }

        /// <summary>
        /// These are the default names of the property table and its columns; the virtual members
        /// below return them unless a subclass overrides them.
        /// </summary>
        protected static string TABLE_NAME = "SANDBOX_PROPERTIES";

        protected static string CONTENTID_COLUMN = "CONTENTID";

        protected static string NAME_COLUMN = "NAME";

        protected static string INDEX_COLUMN = "IDX";

        protected static string VALUE_COLUMN = "VALUE";

        #region Ovverriden members concering the Sand-Box

        protected virtual string SandboxPropertyTableName
        {
            get
            {
                return TABLE_NAME;
            }
        }

        protected virtual string SandboxContentIDColumnName
        {
            get
            {
                return CONTENTID_COLUMN;
            }
        }

        protected virtual string SandboxPropertyNameColumnName
        {
            get
            {
                return NAME_COLUMN;
            }
        }

        protected virtual string SandboxIndexColumnName
        {
            get
            {
                return INDEX_COLUMN;
            }
        }

        protected static string DERIVATES_FUNCTION_NAME = "AllDerivates";

        protected virtual string SandboxDerivatesFunctionName
        {
            get
            {
                return DERIVATES_FUNCTION_NAME;
            }
        }

        protected virtual string BuildColumnFunctionName(DBColumnDescriptor descriptor)
        {
            return descriptor.SandBoxPropertyFunctionName();
        }

        /// <summary>
        /// The base layout has a single value column for every type, which is why
        /// BuildUpdateColumnDescriptor converts values to strings.
        /// </summary>
        protected virtual string BuildValueColumnName(DbType dbType)
        {
            return VALUE_COLUMN;
        }

        protected virtual DBColumnDescriptor BuildUpdateColumnDescriptor(DBColumnDescriptor column, bool insert)
        {
            // On insert, or when a value is present, the value goes through
            // ConvertToDataBaseFormat and is stored as a string. An update with a null value
            // writes null, clearing the stored value.
            if (insert || column.ColumnValue != null)
            {
                return new DBColumnDescriptor(BuildValueColumnName(column.DataBaseType), 
                    ConvertToDataBaseFormat(column.ColumnValue, column.DataBaseType), 
                    DbType.String);
            }
            return new DBColumnDescriptor(BuildValueColumnName(column.DataBaseType), null, DbType.String);
        }

        #endregion

        #region Sand-Box dependent member implementations

        /// <summary>
        /// With insert set, returns an INSERT of content ID, name, index and, when present, the
        /// value. Otherwise returns an UPDATE of the value keyed by content ID, name and index. A
        /// column name that is not a property column gives null.
        /// </summary>
        DbCommand CreateSandBoxCommandForProperty(
            bool insert, Guid uid, DBColumnDescriptor propDescriptor)
        {
            List<DBColumnDescriptor> list = new List<DBColumnDescriptor>();			
			string propName;
			int propIndex;
			
			if (DataFactory.ColumnNameManager.IsValidPropertyColumnName(propDescriptor.ColumnName, out propName, out propIndex))
			{
				if (insert)
				{
					list.Add(new DBColumnDescriptor(SandboxContentIDColumnName, uid, DbType.Guid));
					list.Add(new DBColumnDescriptor(SandboxPropertyNameColumnName, propName, DbType.String));
					list.Add(new DBColumnDescriptor(SandboxIndexColumnName, propIndex, DbType.Int32));
					// A null value leaves the value column out of the insert entirely.
					if (propDescriptor.ColumnValue != null)
					{
						list.Add(BuildUpdateColumnDescriptor(propDescriptor, true));
					}		

					return BuildInsertCommand(SandboxPropertyTableName, list.ToArray());
				}
				else
				{
					list.Add(BuildUpdateColumnDescriptor(propDescriptor, false));
					DBColumnDescriptor[] propWhere = new DBColumnDescriptor[] {
						new DBColumnDescriptor(SandboxContentIDColumnName, uid, DbType.Guid),
						new DBColumnDescriptor(SandboxPropertyNameColumnName, propName, DbType.String), 
						new DBColumnDescriptor(SandboxIndexColumnName, propIndex, DbType.Int32) 
					};

					return BuildUpdateCommand(SandboxPropertyTableName, list.ToArray(), propWhere);
				}
            }
            return null;
        }

        /// <summary>
        /// Runs a COUNT(*) query on the property table for the content ID, name and index while
        /// commands are being built, and returns true when the count is above zero.
        /// </summary>
        protected virtual bool SandBoxPropertyRecordExists(Guid uid, DBColumnDescriptor propDescriptor)
        {
            bool res = false;

            try
            {
                string propName;
                int propIndex;

                if (DataFactory.ColumnNameManager.IsValidPropertyColumnName(propDescriptor.ColumnName, out propName, out propIndex))
                {
                    DBColumnDescriptor descCount = new DBColumnDescriptor("COUNT(*)", null, DbType.String);
                    descCount.Alias = "CNT";

                    DBColumnDescriptor[] propWhere = new DBColumnDescriptor[] {
                        new DBColumnDescriptor(SandboxContentIDColumnName, uid, DbType.Guid),
                        new DBColumnDescriptor(SandboxPropertyNameColumnName, propName, DbType.String), 
						new DBColumnDescriptor(SandboxIndexColumnName, propIndex, DbType.Int32)
					};

                    SQLStatement statement = SQLStatement.CreateSelectStatement(
                        SandboxPropertyTableName,
                        SQLStatement.CreateSelectPart(new DBColumnDescriptor[] { descCount }),
                        SQLStatement.CreateWherePart(propWhere), 
						null);

					DbCommand command = CreateSelectCommand(statement, propWhere);

                    // The query runs only when the factory's provider is a SQLDataProvider.
                    // Otherwise, or when the name is not a property column, the result stays
                    // false.
                    if (DataFactory.DataProvider != null && DataFactory.DataProvider is SQLDataProvider)
                    {
						SQLDataProvider provider = (SQLDataProvider)DataFactory.DataProvider;

                        using (System.Data.IDataReader reader = provider.ExecuteReader(command))
                        {
                            if (reader.Read())
                                res = reader.GetInt32(0) > 0;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged through CYVIVEXKernel and the method returns false,
                // which makes BuildUpdateCommands emit an insert for that column.
                CYVIVEXKernel.LogException(1109, this, e);
            }

            return res;
        }	

		/// <summary>
		/// Each DBColumnDescriptor costs one existence query while building. An existing row gets
		/// an update and a missing one gets an insert, so the same call handles first writes and
		/// later changes.
		/// </summary>
		public override List<DbCommand> BuildUpdateCommands(string tablename, Guid uid, IColumnDescriptor[] columns)
		{
			List<DbCommand> resultCommands = new List<DbCommand>();

			foreach (IColumnDescriptor col in columns)
			{
				if (col is DBColumnDescriptor)
				{
					DbCommand descriptor = null;
					DBColumnDescriptor dbcol = (DBColumnDescriptor)col;

					if (SandBoxPropertyRecordExists(uid, dbcol))
					{
						descriptor = CreateSandBoxCommandForProperty(false, uid, dbcol);
					}
					else
					{
						descriptor = CreateSandBoxCommandForProperty(true, uid, dbcol);
					}

					//update only properties
					if (descriptor != null)
					{
						resultCommands.Add(descriptor);
					}
				}
			}

			return resultCommands;
		}
        #endregion

        #region VIEW Handling

        /// <summary>
        /// Builds a view whose columns are the ID, the meta ID unless inheritOwnerUID has a value,
        /// and one function call per property column. Rows are limited to meta IDs that the
        /// derivates function returns for metaClassUID. If anything throws, the method returns
        /// false and leaves command null.
        /// </summary>
        protected virtual bool CreateSandboxViewCommand(
            string viewName, string parentViewName, Guid metaClassUID, Guid? inheritOwnerUID,
            IColumnDescriptor[] propColumns, out DbCommand command)
        {
            command = null;

            try
            {
                List<DBColumnDescriptor> columns = new List<DBColumnDescriptor>();

                columns.Add(new DBColumnDescriptor(IDColumnName, null, DbType.Guid));
                if (!inheritOwnerUID.HasValue)
                {
                    columns.Add(new DBColumnDescriptor(MetaIDColumnName, null, DbType.Guid));
                }

                // Columns that are not property columns, or whose SandBoxPropertyFunctionName is
                // empty, get no view column.
                foreach (DBColumnDescriptor propColumn in propColumns.OfType<DBColumnDescriptor>())
                {
					string propName = "";
					int propIndex = NO_INDEX_IDENTIFIER;

					if (DataFactory.ColumnNameManager.IsValidPropertyColumnName(propColumn.ColumnName, out propName, out propIndex))
					{
						if (propColumn.SandBoxPropertyFunctionName().Length > 0)
						{
							// The placeholders are filled out of order, so the ID column comes
							// first in the call. With ID column ID, property TITLE and index 0,
							// the call's arguments are (ID, 'TITLE', 0), and the result is aliased
							// back to the original column name.
							string funktionName = string.Format("{0}({3}, '{1}', {2})", 
								BuildColumnFunctionName(propColumn), 
								propName, propIndex, IDColumnName);

							DBColumnDescriptor propertyDescriptor = new DBColumnDescriptor(funktionName, null, propColumn.DataBaseType);
							propertyDescriptor.Alias = propColumn.ColumnName;							
							columns.Add(propertyDescriptor);
						}
					}
                }

                // The FROM part calls the derivates function with the meta class UID as a quoted
                // string. Its ID column feeds the IN condition on the meta ID.
                SQLStatement selectSt = SQLStatement.CreateSelectStatement(
                    string.Format("{0}('{1}')", BuildTableName(SandboxDerivatesFunctionName), metaClassUID),
                    SQLStatement.CreateSelectPart(new string[] { IDColumnName }),
                    null);

                SQLStatement inSt = new SQLInStruct(MetaIDColumnName, selectSt);

                command = CreateViewCommand(
                    BuildTableName(viewName), BuildTableName(parentViewName), 
                    inSt, columns.ToArray());

                return true;
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(1151, null, e);
            }
            return false;
        }
        #endregion            

        #region ISQLDatabaseManager Members
        /// <summary>
        /// In sandbox mode, the name passed as tablename is itself a view created by
        /// BuildViewCommands, so both it and viewName are dropped as views.
        /// </summary>
        public override List<DbCommand> BuildDropViewCommands(string viewName, string tablename)
        {
            List<DbCommand> resultCommands = new List<DbCommand>();
            DbCommand command = null;

            if (CreateDropViewCommand(viewName, out command))
            {
                resultCommands.Add(command);
            }

            if (CreateDropViewCommand(tablename, out command))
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

            List<IColumnDescriptor> primary = new List<IColumnDescriptor>();

            // Only primary columns go into the sandbox view named tablename; the data view
            // receives the full column set.
            foreach (DBColumnDescriptor column in propColumns.OfType<DBColumnDescriptor>())
            {
                if (column.IsPrimary)
                {
                    primary.Add(column);
                }
            }

            //Create the sandbox table view
            if (CreateSandboxViewCommand(tablename, parentViewName, metaClassUID, inheritOwnerUID, primary.ToArray(), out command))
            {
                resultCommands.Add(command);
            }

			// The data view over the parent view and the sandbox view is built only when a parent
			// exists. Without a parent, only the sandbox view is created.
			if (!string.IsNullOrEmpty(parentViewName))
			{
				if (CreateDataViewCommand(viewName, parentViewName, tablename, propColumns, out command))
				{
					resultCommands.Add(command);
				}
			}

            return resultCommands;
        }
        #endregion

        #region QueryWriter implementation

        /// <summary>
        /// A new SandboxIndexManager over DataBase is created on each call.
        /// </summary>
        public override IDBIndexManager DataBaseIndexManager()
        {
            return new SandboxIndexManager(DataBase);
        }

        #endregion

        #region Clear data commands

        public override List<DbCommand> BuildClearDataCommands(string tableName, IColumnDescriptor[] columns)
        {
            List<DbCommand> resultCommands = new List<DbCommand>();

            // The DELETE targets rows whose content ID is among the IDs in tableName and whose
            // property name is among the primary columns' names.
            SQLStatement subSt = SQLStatement.CreateSelectStatement(tableName, SQLStatement.CreateSelectPart(new string[] {IDColumnName}), null);
            SQLStatement[] inSts = new SQLStatement[2];                
            
            inSts[0] = new SQLInStruct(SandboxContentIDColumnName, subSt);

            SqlSet set = new SqlSet();
            List<string> columnNames = new List<string>();

            foreach(DBColumnDescriptor column in columns.OfType<DBColumnDescriptor>())
            {
				if (column.IsPrimary)
				{
					string propName;
					int propIndex;

					if (DataFactory.ColumnNameManager.IsValidPropertyColumnName(column.ColumnName, out propName, out propIndex))
                    {
						// Each name is kept once: two columns that split into TITLE with indexes 0
						// and 1 add TITLE a single time. Because the index is not in the
						// condition, rows of every index for that name are deleted.
						if (!columnNames.Contains(propName))
						{
							columnNames.Add(propName);
						}
                    }
				}
            }

            // With no property names, no command is built, so the statement is only created when
            // both IN conditions are filled.
            if (columnNames.Count > 0)
            {
                set.InitWithStringArray(columnNames.ToArray());
                inSts[1] = new SQLInStruct(SandboxPropertyNameColumnName, set);

                SQLStatement statement = SQLStatement.CreateDeleteStatement(SandboxPropertyTableName,
                    SQLStatement.CreateWherePart(null, inSts));

                DbCommand command = DataBase.GetSqlStringCommand(statement.ToString());

                if (command != null)
                {
                    resultCommands.Add(command);
                }              
            }          

            return resultCommands;
        }
        #endregion
    }
}
