using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;

namespace CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy
{
    /// <summary>
    /// Smart model of a meta proxy: the meta class (TargetMetaClass) whose objects it maps to
    /// records of an outside system, keyed by ExternalKey, and its proxy properties (one per mapped
    /// value). Like the kernel's meta proxy it is a meta class itself, so it inherits from a parent
    /// proxy.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMMetaProxy : SMMetaClass
    {
        [DataMember]
        private SMCollection<SMMetaProxyProperty> _metaProxyProperties = new SMCollection<SMMetaProxyProperty>();

        [DataMember]
        public SMMetaClass TargetMetaClass { get; set; }

        [DataMember]
        public string ExternalKey { get; set; }

        public SMCollection<SMMetaProxyProperty> MetaProxyProperties
        {
            get { return _metaProxyProperties ?? (_metaProxyProperties = new SMCollection<SMMetaProxyProperty>()); }
        }

        /// <summary>
        /// Adds a copy of the proxy property (same UBIKID) at the given position (-1 or beyond the
        /// end: last); refused (false) when the proxy has it already.
        /// </summary>
        public bool AddCopyOfMetaProxyProperty(SMMetaProxyProperty property, int index = -1)
        {
            if (property == null || MetaProxyProperties.Any(mp => mp.SoftEquals(property)))
                return false;

            var copy = (SMMetaProxyProperty)property.Clone();
            copy.MetaProxy = this;
            if (index < 0 || index > MetaProxyProperties.Count)
                MetaProxyProperties.Add(copy);
            else
                MetaProxyProperties.Insert(index, copy);
            return true;
        }

        protected override void CopyLists()
        {
            base.CopyLists();
            _metaProxyProperties = new SMCollection<SMMetaProxyProperty>(MetaProxyProperties);
        }
    }
}
