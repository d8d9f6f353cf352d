/*
 * Adds DeleteInfo to the V240 meta definition. It carries that value through Downgrade and
 * includes it in equality.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [DataContract]
    public class MetaDefinition : V240.MetaDefinition, IEquatable<MetaDefinition>
    {
        public MetaDefinition(ServiceVersions version) : base (version)
        {
        }

        /// <summary>
        /// The base downgrade runs first. DeleteInfo is then copied only when the target is a V250
        /// MetaDefinition or a subclass of it; other targets receive only what the base copies.
        /// </summary>
        public override void Downgrade(Service.MetaDefinition targetMetaDef)
        {
            base.Downgrade(targetMetaDef);

            var dto = targetMetaDef as MetaDefinition;
            if (dto != null)
            {
                dto.DeleteInfo = DeleteInfo;
            }
        }


        [DataMember]
        public int DeleteInfo { get; set; }


        public override bool Equals(object obj)
        {
            if (obj is MetaDefinition)
            {
                return Equals((MetaDefinition)obj);
            }

            // Objects other than a V250 definition fall back to the V240 equality, so DeleteInfo
            // is not checked for them.
            return base.Equals(obj);
        }

        public bool Equals(MetaDefinition toCompare)
        {
            if (!base.Equals(toCompare))
                return false;

            // The integer must match exactly once the base fields are equal.
            if (DeleteInfo != toCompare.DeleteInfo) return false;
            return true;
        }
    }
}
