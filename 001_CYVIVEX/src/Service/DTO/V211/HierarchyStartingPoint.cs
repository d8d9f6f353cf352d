/*
 * Identifies where a hierarchy starts by an optional UID. Equality, hash and text form all depend
 * only on that UID, and derived types can still set it through the protected setter.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
    [DataContract]
    public class HierarchyStartingPoint : HierarchyStartingPointBase
    {
        public HierarchyStartingPoint(Guid? uid)
        {
            this.UID = uid;
        }

        [DataMember]
        public virtual Guid? UID { get; protected set; }

        public override int GetHashCode()
        {
            // A missing UID hashes to 13 * 1 = 13; otherwise the UID's hash is multiplied by 13.
            return 13 * (!this.UID.HasValue ? 1 : this.UID.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            HierarchyStartingPoint toCompare = obj as HierarchyStartingPoint;
            if (toCompare != null)
            {
                // Nullable comparison treats two missing UIDs as equal, and a missing UID as
                // unequal to any set one.
                if (this.UID == toCompare.UID)
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            return "UID: " + UID;
        }
    }
}
