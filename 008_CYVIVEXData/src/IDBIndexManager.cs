/*
 * Declares one operation that turns a table name and column descriptors into index commands.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Data.Common;

#endregion

namespace CYVIVEX.Data
{
    public interface IDBIndexManager
    {
        List<DbCommand> BuildIndexCommands(String tableName, IColumnDescriptor[] columnDescriptors);
    }
}
