/*
 * A meta property that re-declares Visibility as a data member of this contract, while equality
 * still defers to the V213 comparison.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V240
{
    [DataContract]
    public class MetaProperty : V213.MetaProperty, IEquatable<MetaProperty>
    {
        [DataMember]
        public override int Visibility { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is MetaProperty)
            {
                return Equals((MetaProperty)obj);
            }

            // A V213 MetaProperty that is not of this type is compared through the V213 equality.
            // Any other object is unequal.
            return (obj is V213.MetaProperty && base.Equals((V213.MetaProperty)obj));
        }

        public bool Equals(MetaProperty toCompare)
        {
            if (!base.Equals(toCompare))
                return false;

            return true;
        }
    
    }
}
