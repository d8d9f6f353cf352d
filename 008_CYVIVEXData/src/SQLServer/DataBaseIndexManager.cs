/*
 * Builds lists of DDL commands that create or drop primary keys and column indexes, without
 * executing them. Each create method first adds a drop command for the same generated index name,
 * then the create statement. The name always comes from CreateIndexName, which keeps drop and
 * create consistent. BuildIndexCommands walks a table's column descriptors and sends each primary
 * column to the right builder according to its IndexType.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace CYVIVEX.Data.SQLServer
{
    internal class DataBaseIndexManager : IDBIndexManager
    {
        /// <summary>
        /// Prefixes that CreateIndexName uses to tell primary-key names apart from ordinary index
        /// names.
        /// </summary>
        public static string PRIMARYKEY_PREFIX = "PK";
        public static string INDEX_PREFIX = "IDX";
        protected SqlDatabase DataBase
        {
            get;
            set;
        }

        public DataBaseIndexManager(SqlDatabase database)
        {
            DataBase = database;
        }

        /// <summary>
        /// Erzeugt einen Namen.
        /// </summary>
        protected virtual string CreateIndexName(string tablename, string columnName, bool primarykey)
        {
            // Names follow prefix_column_table; for example, table "Content", column "UID" and
            // primarykey true give "PK_UID_Content", while false gives "IDX_UID_Content".
            if (primarykey)
                return string.Format("{0}_{1}_{2}", PRIMARYKEY_PREFIX, columnName, tablename);
            else
                return string.Format("{0}_{1}_{2}", INDEX_PREFIX, columnName, tablename);
        }

        #region IDBIndexManager Members

        public virtual List<DbCommand> BuildCreatePrimaryKeyIndexCommand(string tableName, string columnName)
        {
            List<DbCommand> commands = new List<DbCommand>();
            //Vorher einen bestehenden löschen
            commands.AddRange(BuildDropPrimaryIndexCommand(tableName, columnName));
            // Uses the same generated name as the preceding drop, so the drop targets exactly the
            // key that this command recreates.
            SQLStatement statement = SQLStatement.CreateAlterTablePrimaryKeyStatement(tableName, new string[] { columnName }, CreateIndexName(tableName, columnName, true));
            DbCommand cmd = DataBase.GetSqlStringCommand(statement.ToString());
            if (cmd != null)
            {
                commands.Add(cmd);
            }
            return commands;
        }

        public virtual List<DbCommand> BuildCreateColumnIndexCommand(string tableName, string columnName, bool unique)
        {
            List<DbCommand> commands = new List<DbCommand>();
            //Vorher einen bestehenden löschen
            commands.AddRange(BuildDropColumnIndexCommand(tableName, columnName));
            // The unique flag is passed through; the index name has the IDX prefix, which matches
            // BuildDropColumnIndexCommand.
            SQLStatement statement = SQLStatement.CreateIndexStatement(tableName, new string[] { columnName }, CreateIndexName(tableName, columnName, false), false, unique);
            DbCommand cmd = DataBase.GetSqlStringCommand(statement.ToString());
            if (cmd != null)
            {
                commands.Add(cmd);
            }
            return commands;
        }

        /// <summary>
        /// Always returns at most one command; it is empty only when GetSqlStringCommand returns
        /// null.
        /// </summary>
        public virtual List<DbCommand> BuildDropPrimaryIndexCommand(string tableName, string columnName)
        {
            List<DbCommand> commands = new List<DbCommand>();
            string indexName = CreateIndexName(tableName, columnName, true);
            SQLStatement statement = SQLStatement.CreateDropIndexStatement(tableName, indexName);
            DbCommand cmd = DataBase.GetSqlStringCommand(statement.ToString());
            if (cmd != null)
            {
                commands.Add(cmd);
            }
            return commands;
        }

        /// <summary>
        /// Drops using the IDX-style name; an index created under any other name is not reached.
        /// </summary>
        public virtual List<DbCommand> BuildDropColumnIndexCommand(string tableName, string columnName)
        {
            List<DbCommand> commands = new List<DbCommand>();
            string indexName = CreateIndexName(tableName, columnName, false);
            SQLStatement statement = SQLStatement.CreateDropIndexStatement(tableName, indexName);
            DbCommand cmd = DataBase.GetSqlStringCommand(statement.ToString());
            if (cmd != null)
            {
                commands.Add(cmd);
            }
            return commands;
        }

        /// <summary>
        /// Not virtual, but it calls the virtual builders, so a subclass that overrides them
        /// changes what this method emits.
        /// </summary>
        public List<DbCommand> BuildIndexCommands(string tableName, IColumnDescriptor[] columnDescriptors)
        {
            List<DbCommand> result = new List<DbCommand>();
            // A null or empty table name, or a null descriptor array, yields an empty list.
            if (!String.IsNullOrEmpty(tableName) && columnDescriptors != null)
            {
                string tabname = tableName;
                // Square brackets are removed so they do not end up inside generated index names;
                // for example, "[Content]" becomes "Content", and the bare name is also passed to
                // the SQL builders.
                tabname = tabname.Replace("[", "").Replace("]", "");
                // OfType skips null elements and descriptors of other types.
                foreach (var coldesc in columnDescriptors.OfType<DBColumnDescriptor>())
                {
                    // Only columns marked IsPrimary get an index; an IndexType outside the three
                    // handled cases adds no command.
                    if (coldesc.IsPrimary)
                    {
                        switch (coldesc.IndexType)
                        {
                            case DBIndexType.primaryKey:
                                result.AddRange(BuildCreatePrimaryKeyIndexCommand(tabname, coldesc.ColumnName));
                                break;
                            case DBIndexType.uniqueValues:
                                result.AddRange(BuildCreateColumnIndexCommand(tabname, coldesc.ColumnName, true));
                                break;
                            case DBIndexType.notUniqueValues:
                                result.AddRange(BuildCreateColumnIndexCommand(tabname, coldesc.ColumnName, false));
                                break;
                        }
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
