/*
 * Wraps the service meta definition for V240 without adding fields, so equality through either the
 * object overload or the typed one comes down to the base class comparison.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V240
{
    [Serializable]
    [DataContract]
    public class MetaDefinition : CYVIVEX.Service.MetaDefinition, IEquatable<MetaDefinition>
    {
        public MetaDefinition(ServiceVersions version)
            :base(version)
        {
        }

        public override bool Equals(object obj)
        {
            if (obj is MetaDefinition)
            {
                return Equals((MetaDefinition)obj);
            }
            else if (obj is CYVIVEX.Service.MetaDefinition)
            {
                return base.Equals(obj);
            }
            else
            {
                // Anything that is not a meta definition of either kind is unequal.
                return false;
            }
        }

        public bool Equals(MetaDefinition toCompare)
        {
            if(!base.Equals(toCompare))
            {
                return false;
            }
            return true;
        }
    }
}
