using System.Runtime.Serialization;

namespace CYVIVEX.Service
{
    /// <summary>
    /// A released set of meta definitions with their selective lists, as written to and read from
    /// XML by CYVIVEXSerializer.
    /// </summary>
    [DataContract]
    public class MetaDefinitionSerializedItem
    {
        public MetaDefinitionSerializedItem()
        {
        }

        public MetaDefinitionSerializedItem(MetaDefinition[] metaDefinitions, SelectiveList[] selectiveLists)
        {
            MetaDefinitions = metaDefinitions;
            SelectiveLists = selectiveLists;
        }

        /// <summary>
        /// Administrative information of the released set (scope assignment, validity borders, hash relevant names)
        /// </summary>
        [DataMember]
        public AdministrativeInfoTag AdminInfoTag { get; set; }

        [DataMember]
        public MetaDefinition[] MetaDefinitions { get; set; }

        [DataMember]
        public SelectiveList[] SelectiveLists { get; set; }
    }
}
