/*
 * Holds one property change-log entry for IPropertyChangeLogItem: the object UID, property name,
 * index and version with a timestamp and session, one nullable field per value type, and the
 * optional validation time and login.
 */
using System;
using CYVIVEX.Kernel.ChangeLog;

namespace CYVIVEX.Data
{
    class ChangeLogItem : IPropertyChangeLogItem
    {
        public Guid UID { get; set; }
        public string PropertyName { get; set; }
        public int Index { get; set; }
        public int Version { get; set; }
        public DateTime Timestamp { get; set; }
        public Guid? UpdateSession { get; set; }
        public string ValueStr { get; set; }
        public string ValueXML { get; set; }
        public int? ValueInt { get; set; }
        public double? ValueDouble { get; set; }
        public long? ValueLong { get; set; }
        public Guid? ValueGuid { get; set; }
        public DateTime? ValueDateTime { get; set; }
        public bool? ValueBool { get; set; }
        public DateTime? ValidationTimeStamp { get; set; }
        public Guid? ValidationLogin { get; set; }
    }
}
