/*
 * Broadcast message that carries changed content and changed hierarchy relations. Assigning either
 * array re-checks whether both are now present and, once they are, calls the inherited StopTimer.
 * It does not matter which array is set first. Records is always derived from the two array
 * lengths. Equality compares both arrays as unordered multisets and ignores any envelope members.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V211
{
    [DataContract]
    public class BCHierarchyDeltaShipments : BroadcastEnvelope, IEquatable<CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments>
    {
        private CyvivexContent[] m_changedContent             = null;
        private TreeItemRelationBase[] m_changedRelations  = null;

        public BCHierarchyDeltaShipments() : base() { }

        [DataMember]
        public CyvivexContent[] ChangedContent 
        { 
            get { return this.m_changedContent; } 
            set 
            { 
                this.m_changedContent = value;
                // The timer stops on whichever of the two setters runs second, so a deserializer
                // can fill the members in any order.
                this.CheckForStopTimer();
            } 
        }

        [DataMember]
        public TreeItemRelationBase[] ChangedRelations 
        { 
            get { return this.m_changedRelations; } 
            set 
            {
                this.m_changedRelations = value;
                this.CheckForStopTimer();
            } 
        }

        private void CheckForStopTimer()
        {
            // An empty array counts as present here, so two empty arrays also stop the timer.
            if (this.m_changedContent != null && this.m_changedRelations != null)
            {
                this.StopTimer();
            }
        }

        [DataMember]
        public override int Records 
        { 
            get
            {
                // Example: 3 changed contents and 2 changed relations give 5; a missing array
                // counts as 0.
                return (ChangedContent != null ? ChangedContent.Length : 0) +
                       (ChangedRelations != null ? ChangedRelations.Length : 0);
            } 
            // The setter discards incoming values, so a deserialized Records always equals the sum
            // of the current array lengths.
            set { }
        }

        #region equal members

        public override bool Equals(object obj)
        {
            if (obj is CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments) return this.Equals((CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments)obj);
            else return false;
        }

        public bool Equals(CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments other)
        {
            if (other != null)
            {
                // Element order is irrelevant, and two null arrays pass this check.
                if (!DataComparationUtil.CompareList(this.ChangedContent, other.ChangedContent))
                {
                    return false;
                }
                if (!DataComparationUtil.CompareList(this.ChangedRelations, other.ChangedRelations))
                {
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Uses only the lengths, so instances that are equal (same multisets, hence same
            // lengths) get the same hash. Example: 2 contents and 1 relation give 7*2 + 31*1 = 45.
            return 7 * (this.ChangedContent != null ? this.ChangedContent.Length : 0) + 
                  31 * (this.ChangedRelations != null ? this.ChangedRelations.Length : 0);
        }

        #endregion
    }
}
