using System;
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

        /// <summary>
        /// The service version the set was written for: the newest contract version among its definitions and their
        /// meta properties (a contract's version is that of its DTO namespace, e.g. DTO.V250; the base contracts are V210).
        /// </summary>
        public int GetServiceVersion()
        {
            int result = 0;
            if (MetaDefinitions != null)
            {
                foreach (MetaDefinition definition in MetaDefinitions)
                {
                    if (definition != null)
                    {
                        result = Math.Max(result, ContractVersion(definition.GetType()));
                        foreach (MetaProperty property in definition.MetaProperties)
                        {
                            result = Math.Max(result, ContractVersion(property.GetType()));
                        }
                    }
                }
            }
            return result;
        }

        private static int ContractVersion(Type contract)
        {
            const string prefix = "CYVIVEX.Service.DTO.V";
            int version;
            if (contract.Namespace != null && contract.Namespace.StartsWith(prefix) && int.TryParse(contract.Namespace.Substring(prefix.Length), out version))
            {
                return version;
            }
            return (int)ServiceVersions.V210;
        }
    }
}
