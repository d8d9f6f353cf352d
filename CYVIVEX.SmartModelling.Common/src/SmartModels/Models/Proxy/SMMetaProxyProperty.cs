using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;

namespace CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy
{
    /// <summary>
    /// Smart model of a proxy property: maps one value of the outside record to the meta property
    /// of the target class named CYVIVEXPropertyName, with whether it is imported, exported and
    /// part of the outside system's primary key. A reference value points at another proxy
    /// (ReferenceTargetMetaProxy).
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMMetaProxyProperty : SMMetaProperty
    {
        [DataMember]
        public SMMetaProxy MetaProxy { get; set; }

        [DataMember]
        public string CYVIVEXPropertyName { get; set; }

        [DataMember]
        public bool IsExternalPrimaryKey { get; set; }

        [DataMember]
        public bool Import { get; set; }

        [DataMember]
        public bool Export { get; set; }

        [DataMember]
        public SMMetaProxy ReferenceTargetMetaProxy { get; set; }
    }
}
