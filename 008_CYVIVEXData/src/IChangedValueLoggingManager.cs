/*
 * Contract for building the database commands that log changed values of one object version. It
 * takes the object's Guid, version, session, timestamp and column descriptors, and it also names
 * the table and columns those commands use.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace CYVIVEX.Data
{
    public interface IChangedValueLoggingManager
    {
        List<DbCommand> BuildLogValueChangeCommands(Guid uid, int version, Guid sessionUID, DateTime timeStamp, IColumnDescriptor[] propColumns);

        string LogChangeTableName { get; }
        string ContentIDColumnName { get; }
        string TSColumnName { get; }
        string ValidationTSColumnName { get; }
        string ValidationLoginColumnName { get; }
        string VersionColumnName { get; }
        string UpdateSessionColumnName { get; }
        string PropertyNameColumnName { get; }
        string PropertyIndexColumnName { get; }
    }
}
