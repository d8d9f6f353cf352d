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
        [DataMember]
        public MetaDefinition[] MetaDefinitions { get; set; }

        [DataMember]
        public SelectiveList[] SelectiveLists { get; set; }
    }
}
