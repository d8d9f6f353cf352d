/*
 * A meta definition that adds no fields; its equality defers entirely to the base definition.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V240
{
    [DataContract]
    public class MetaDefinition : Service.MetaDefinition, IEquatable<MetaDefinition>
    {
        /// <summary>
        /// The version argument goes unchanged to the base constructor.
        /// </summary>
        public MetaDefinition(ServiceVersions version) : base(version)
        {
        }

        public override bool Equals(object obj)
        {
            if (obj is MetaDefinition)
            {
                return Equals((MetaDefinition)obj);
            }

            return (obj is Service.MetaDefinition && base.Equals(obj));
        }

        public bool Equals(MetaDefinition toCompare)
        {
            if (!base.Equals(toCompare))
                return false;
            
            return true;
        }
    }
}
