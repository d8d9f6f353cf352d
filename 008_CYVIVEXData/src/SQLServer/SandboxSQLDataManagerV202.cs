/*
 * Specializes the sandbox manager for a layout whose rows store each value in a column chosen by
 * its data type, in the property table UST_SANDBOXPROPERTIES. The overridden name members and
 * BuildValueColumnName feed the inherited insert, update, view and clear builders, so those
 * commands pick up these names. The derivates function name and each property function name get
 * VERSION_MARKER appended. Transfer builds one INSERT ... SELECT per primary property column, from
 * a live table into the property table. The two select builders read DateTime and Guid values back
 * for objects whose delete-info value in a view is 0.
 */
using System;
using System.Data;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace CYVIVEX.Data.SQLServer
{
    internal class SandboxSQLDataManagerV202 : SandboxSQLDatabaseManager
    {
        const int VALIDATION_INDEX = 100;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataBase">DB object provided by the EL-DataAccess application block</param>
        /// <param name="idColumnName">The name of the ID column</param>
        /// <param name="metaIDColumnName">The name of the MetadataID column</param>
        /// <param name="factory">The parent factory for the database manager</param>
        public SandboxSQLDataManagerV202(SqlDatabase dataBase, string idColumnName, string metaIDColumnName, SQLDataFactory factory) :
            base(dataBase, idColumnName, metaIDColumnName, factory)
        {
        }

        /// <summary>
        /// This suffix is appended to the derivates function name and to each property function
        /// name. For example, with the base name AllDerivates the function called becomes
        /// AllDerivates_21.
        /// </summary>
        protected static string VERSION_MARKER = "_21";

        public static string TABLE_NAME_V21 = "UST_SANDBOXPROPERTIES";

        #region Ovverriden members concering the Sand-Box

        protected override string SandboxPropertyTableName
        {
            get
            {
                return TABLE_NAME_V21;
            }
        }

        protected override string SandboxContentIDColumnName
        {
            get
            {
                // The content-ID column uses the same name as the live tables' ID column, so the
                // property table and the view subselects share one ID name.
                return IDColumnName;
            }
        }

        protected override string SandboxPropertyNameColumnName
        {
			get
			{
				// The base names NAME and IDX go through ColumnNameManager.CreateName, the same
				// treatment the typed value column names get.
				return DataFactory.ColumnNameManager.CreateName(base.SandboxPropertyNameColumnName);
            }
        }

        protected override string SandboxIndexColumnName
        {
			get
			{
				return DataFactory.ColumnNameManager.CreateName(base.SandboxIndexColumnName);
            }
        }

        protected override string SandboxDerivatesFunctionName
        {
            get
            {
                return base.SandboxDerivatesFunctionName + VERSION_MARKER;
            }
        }

        protected override string BuildColumnFunctionName(DBColumnDescriptor descriptor)
        {
            return descriptor.SandBoxPropertyFunctionName() + VERSION_MARKER;
        }

        /// <summary>
        /// The method is public and static, so a value column name can be computed from a factory
        /// without a manager instance.
        /// </summary>
        public static string BuildSandboxValueColumnName(SQLDataFactory factory, DbType dbType)
        {
            // The name is VALUE_ plus a type tag, put through CreateName. DateTime and Date share
            // VALUE_DATETIME, Int16, Int32 and Int64 share VALUE_INT, and String gives VALUE_STR.
            // Decimal, Currency, Object, SByte, Single and any unlisted type add no tag and stay
            // VALUE_ with the trailing underscore.
            String suffix = VALUE_COLUMN + "_"; 
            
            switch (dbType)
            {
                case DbType.DateTime:
                case DbType.Date:
                    suffix += "DATETIME"; break;
                case DbType.String:
                    suffix += "STR"; break;
                case DbType.Boolean:
                    suffix += "BOOL"; break;
                case DbType.Decimal:
                    break;
                case DbType.Int16:
                case DbType.Int32:
                case DbType.Int64:
                    suffix += "INT"; break;
                case DbType.Guid:
                    suffix += "GUID"; break;
                case DbType.Double:
                    suffix += "DOUBLE"; break;
                case DbType.Xml:
                    suffix += "XML"; break;
                case DbType.Currency:
                    break;
                case DbType.Object:
                    break;
                case DbType.SByte:
                    break;
                case DbType.Single:
                    break;
                default:
                    break;
            }

            return factory.ColumnNameManager.CreateName(suffix);
        }

        protected override string BuildValueColumnName(DbType dbType)
        {
            return BuildSandboxValueColumnName(DataFactory, dbType);
        }

        /// <summary>
        /// Unlike the base version, the value keeps its own DbType and is not converted to a
        /// string. Insert and update produce the same descriptor, so a null value is written as
        /// null in both cases.
        /// </summary>
        protected override DBColumnDescriptor BuildUpdateColumnDescriptor(DBColumnDescriptor column, bool insert)
        {
            return new DBColumnDescriptor(BuildValueColumnName(
                    column.DataBaseType), 
                    column.ColumnValue, column.DataBaseType);
        }

        #endregion

        #region Sand-Box dependent member implementations

        /// <summary>
        /// Builds INSERT INTO the property table (content ID, name, index, typed value column)
        /// SELECT ID, the quoted property name, the index and the column FROM the source table. One
        /// statement copies one property of every source row. For example, a column split into
        /// TITLE and index 2 selects ID, 'TITLE', 2 and that column.
        /// </summary>
        protected virtual DbCommand BuildTransferColumndataToSandbox(String sourceTableName, DBColumnDescriptor column)
        {
            string columnName = BuildValueColumnName(column.DataBaseType);
            string propName;
            int propIndex;

            // A column name that the name manager rejects as a property column gives null, which
            // BuildTransferDataCommands skips.
            if (DataFactory.ColumnNameManager.IsValidPropertyColumnName(column.ColumnName, out propName, out propIndex))
            {
                string[] subCols = new string[] { IDColumnName, string.Format("'{0}'", propName), propIndex.ToString(), column.ColumnName };
                SQLStatement selectStat = SQLStatement.CreateSelectPart(subCols);

                SQLStatement selectSt = SQLStatement.CreateSelectStatement(sourceTableName, selectStat, null);

                string[] targetCols = new string[] { SandboxContentIDColumnName, SandboxPropertyNameColumnName, SandboxIndexColumnName, columnName };

                SQLStatement intoStat = SQLStatement.CreateInsertIntoStatement(SandboxPropertyTableName, targetCols, selectSt);

                return DataBase.GetSqlStringCommand(intoStat.ToString());
            }

            return null;
        }
        
        /// <summary>
        /// Only primary DBColumnDescriptor columns are transferred, each with its own statement.
        /// The rows go to the sandbox property table named by SandboxPropertyTableName, not to
        /// targetTableName.
        /// </summary>
        public override List<DbCommand> BuildTransferDataCommands(string sourceTableName, string targetTableName, IColumnDescriptor[] columns)
        {
            List<DbCommand> resultCommands = new List<DbCommand>();
            foreach (DBColumnDescriptor column in columns.OfType<DBColumnDescriptor>())
            {
                if (column.IsPrimary)
                {
                    DbCommand command = BuildTransferColumndataToSandbox(sourceTableName, column);
                    if (command != null)
                    {
                        resultCommands.Add(command);
                    }
                }
            }

            return resultCommands;
        }
        #endregion

        /// <summary>
        /// This function creates all select instances for the issue
        /// checkout status
        /// </summary>
        public override List<DbCommand> BuildSelectValidationInstances(string tableName, string viewName, string propertyName)
        {
            List<DbCommand> resultCommands = new List<DbCommand>();
            SQLStatement st = SQLStatement.CreateSelectPart(new string[] { IDColumnName });
            // Delete info is compared with 0 as an Int32, so the subselect keeps only the IDs the
            // view lists with that value.
            DBColumnDescriptor delColumn = new DBColumnDescriptor(this.DataFactory.ColumnNameManager.DeleteInfoName, 0, DbType.Int32);
            SQLStatement select = SQLStatement.CreateSelectStatement(viewName, st, SQLStatement.CreateWherePart(new DBColumnDescriptor[] { delColumn }));
            SQLInStruct inStruct = new SQLInStruct(IDColumnName, select);

			// Matching rows must belong to the given property and have an index other than -1.
			DBColumnDescriptor colName = new DBColumnDescriptor(SandboxPropertyNameColumnName, propertyName, DbType.String);
			DBColumnDescriptor colIndex =  new DBColumnDescriptor(SandboxIndexColumnName, -1, DbType.Int32);
			colIndex.Operator = "!=";
            List<DBColumnDescriptor> columns = new List<DBColumnDescriptor>();
            columns.Add(colName);
            columns.Add(colIndex);	

            // The WHERE grouping holds only the name condition, the index condition and the IN
            // clause. delColumn is added to the list afterwards, so it reaches CreateSelectCommand
            // as the subselect's parameter without becoming an outer condition.
            SQLGrouping grp = SQLStatement.CreateWherePart(columns.ToArray(), new SQLStatement[] { inStruct });
            columns.Add(delColumn);

            // Each matching row returns its content ID together with its DateTime and Guid value
            // columns.
            SQLStatement sandSt = SQLStatement.CreateSelectPart(new string[] {
                SandboxContentIDColumnName, BuildValueColumnName(DbType.DateTime), BuildValueColumnName(DbType.Guid) });

            DbCommand command = CreateSelectCommand(SQLStatement.CreateSelectStatement(
                SandboxPropertyTableName, sandSt, grp), columns.ToArray()
                );

            if (command != null)
            {
                resultCommands.Add(command);
            }

            return resultCommands;
        }

        /// <summary>
        /// The sandbox form of the proxy selection: the rows of the given properties (content ID,
        /// property name, time stamp and reference value) of the objects the view lists as not
        /// deleted, like BuildSelectValidationInstances for several properties at once. Without
        /// property names there is nothing to select.
        /// </summary>
        public override List<DbCommand> BuildSelecProxyInstances(string tableName, string viewName, string[] propertyNames)
        {
            List<DbCommand> resultCommands = new List<DbCommand>();
            if (propertyNames.Length == 0)
            {
                return resultCommands;
            }

            DBColumnDescriptor delColumn = new DBColumnDescriptor(this.DataFactory.ColumnNameManager.DeleteInfoName, 0, DbType.Int32);
            SQLStatement select = SQLStatement.CreateSelectStatement(viewName, SQLStatement.CreateSelectPart(IDColumnName), SQLStatement.CreateWherePart(delColumn));
            SQLInStruct inStruct = new SQLInStruct(IDColumnName, select);

            // One condition per property name, joined with OR, each name a parameter.
            List<DBColumnDescriptor> columns = new List<DBColumnDescriptor>();
            SQLLogicalGrouping names = new SQLLogicalGrouping();
            foreach (string propertyName in propertyNames)
            {
                DBColumnDescriptor colName = new DBColumnDescriptor(SandboxPropertyNameColumnName, propertyName, DbType.String);
                // An OR goes before every condition except the first. For example, names A, B and
                // C yield: condition, OR, condition, OR, condition.
                if (names.Items.Length > 0)
                {
                    names.AddItem(new SQLOperator("OR"));
                }
                names.AddItem(new SQLStruct(colName));
                columns.Add(colName);
            }
            // delColumn is added after all the name descriptors, as the parameter of the
            // delete-info subselect.
            columns.Add(delColumn);

            SQLStatement sandSt = SQLStatement.CreateSelectPart(
                SandboxContentIDColumnName, SandboxPropertyNameColumnName, BuildValueColumnName(DbType.DateTime), BuildValueColumnName(DbType.Guid));

            // The WHERE part joins the OR grouping of names with the IN clause on the ID column.
            DbCommand command = CreateSelectCommand(SQLStatement.CreateSelectStatement(
                SandboxPropertyTableName, sandSt, SQLStatement.CreateWherePart(null, names, inStruct)), columns.ToArray());

            if (command != null)
            {
                resultCommands.Add(command);
            }

            return resultCommands;
        }

    }
}
