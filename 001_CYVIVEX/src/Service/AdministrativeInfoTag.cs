using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Administrative information released with a set of meta definitions: which meta definition
    /// serves which scope, and the per-definition items the serializer needs.
    /// </summary>
    [DataContract]
    public class AdministrativeInfoTag
    {
        /// <summary>
        /// Scope UID to the ID of the meta definition released for it
        /// </summary>
        [DataMember]
        public Dictionary<Guid, Guid> ScopeTag { get; set; }

        [DataMember]
        public MetaDefsValidityBorderItem[] ValidityBorderItems { get; set; }

        [DataMember]
        public MetaDefsMultiStrings[] HashIncludedPropertyNames { get; set; }

        [DataMember]
        public MetaDefsMultiLangText[] MultiLanguageItems { get; set; }
    }
}
