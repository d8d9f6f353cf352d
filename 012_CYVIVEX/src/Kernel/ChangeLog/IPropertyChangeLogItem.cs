/*
 * Read-only record of one property change: property name and index, version, timestamp, optional
 * update session, the value through string, XML and nullable typed slots, and optional validation
 * details.
 */
using System;

namespace CYVIVEX.Kernel.ChangeLog
{
    public interface IPropertyChangeLogItem
    {
        Guid UID { get; }

        string PropertyName { get; }

        int Index { get; }

        int Version { get; }

        DateTime Timestamp { get; }

        Guid? UpdateSession { get; }

        string ValueStr { get; }

        string ValueXML { get; }

        int? ValueInt { get; }

        long? ValueLong { get; }

        double? ValueDouble { get; }

        Guid? ValueGuid { get; }

        DateTime? ValueDateTime { get; }

        bool? ValueBool { get; }

        DateTime? ValidationTimeStamp { get; }

        Guid? ValidationLogin { get; }
    }
}
