/*
 * Variant of the index manager for sandbox tables that replaces only primary-key creation. Instead
 * of an ALTER TABLE primary key, it creates a unique index under the PK-prefixed name. The
 * inherited BuildIndexCommands and drop methods call the virtual builders, so primaryKey columns
 * handled through this class get the index form.
 */
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CYVIVEX.Data.SQLServer
{
    internal class SandboxIndexManager : DataBaseIndexManager
    {
        public SandboxIndexManager(SqlDatabase database)
            : base(database)
        {
        }

        #region IDBIndexManager Members

        public override List<DbCommand> BuildCreatePrimaryKeyIndexCommand(string tableName, string columnName)
        {
            List<DbCommand> commands = new List<DbCommand>();
            //Vorher einen bestehenden löschen
            commands.AddRange(BuildDropPrimaryIndexCommand(tableName, columnName));
            // The name keeps the PK prefix, so the inherited BuildDropPrimaryIndexCommand still
            // matches it. The last argument, which the base class uses as the unique flag, is
            // true.
            SQLStatement statement = SQLStatement.CreateIndexStatement(tableName, new string[] { columnName }, CreateIndexName(tableName, columnName, true), true, true);
            DbCommand cmd = DataBase.GetSqlStringCommand(statement.ToString());
            if (cmd != null)
            {
                commands.Add(cmd);
            }
            return commands;
        }

        #endregion
    }
}
