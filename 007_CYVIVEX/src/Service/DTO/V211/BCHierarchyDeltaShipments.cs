/*
 * Broadcast carrying changed contents and changed relations, with Records reporting their combined
 * count. Equality and hashing look only at these two arrays, which are compared without regard to
 * order through DataComparationUtil.CompareList.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V211
{
    /// <summary>
    /// Delta Shipments Broadcast using the bidirectional hierarchy.
    /// </summary>
    [DataContract]
    public class BCHierarchyDeltaShipments : BroadcastEnvelope, IEquatable<BCHierarchyDeltaShipments>
    {
        [DataMember]
        public CyvivexContent[] ChangedContent { get; set; }
        [DataMember]
        public TreeItemRelationBase[] ChangedRelations { get; set; }

        [DataMember]
        public override int Records
        {
            // Null arrays count as 0; for example, 3 contents and no relations give 3.
            get
            {
                int toReturn = 0;
                toReturn += ChangedContent != null ? ChangedContent.Length : 0;
                toReturn += ChangedRelations != null ? ChangedRelations.Length : 0;
                return toReturn;
            }
            // Assigned values are discarded, so after deserialization Records is still derived
            // from the arrays.
            set
            {
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is BCHierarchyDeltaShipments)
                return Equals((BCHierarchyDeltaShipments)obj);
            else
                return false;
        }

        public bool Equals(BCHierarchyDeltaShipments other)
        {
            if (other != null)
            {
                // Two null arrays count as equal and one null as different. Otherwise each element
                // must be matched and removed once, so the arrays also need equal lengths.
                if (!DataComparationUtil.CompareList(ChangedContent, other.ChangedContent)) return false;
                if (!DataComparationUtil.CompareList(ChangedRelations, other.ChangedRelations)) return false;
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes only the array lengths, which equal objects share; for example, 2 contents
            // and 1 relation give 7*2+31 = 45.
            int hash = 7 * (ChangedContent != null ? ChangedContent.Length : 0);
            hash = hash + 31 * (ChangedRelations != null ? ChangedRelations.Length : 0);

            return hash;
        }
    }
}
