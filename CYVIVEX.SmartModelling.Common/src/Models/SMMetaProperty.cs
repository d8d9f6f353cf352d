using System;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models.Enum;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a kernel meta property: its data type and the list, unit or class its values
    /// come from. A reference property names its target class by UID and name only
    /// (ReferenceUID/ReferenceName), so the target need not be loaded.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMMetaProperty : SMObject, IScopable
    {
        [DataMember]
        public SMPropertyTypes DataType { get; set; }

        [DataMember]
        public int OrderID { get; set; }

        [DataMember]
        public bool ReadOnly { get; set; }

        [DataMember]
        public bool MultiLanguage { get; set; }

        /// <summary>
        /// Maximum length of a string value (0: the kernel's default).
        /// </summary>
        [DataMember]
        public int StringLen { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string FormatString { get; set; }

        [DataMember]
        public SMSelectiveList SelectiveList { get; set; }

        [DataMember]
        public SMUnitItem UnitItem { get; set; }

        [DataMember]
        public Guid? ReferenceUID { get; set; }

        [DataMember]
        public string ReferenceName { get; set; }
    }
}
