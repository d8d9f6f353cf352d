using System;
using System.Runtime.Serialization;
using CYVIVEX.Service;

namespace CYVIVEX.Service.DTO.V240
{
    /// <summary>
    /// this dms class reflects user groups
    /// </summary>
    [Serializable]
    [DataContract]
    public class GroupRight : IEquatable<GroupRight>
    {
        /// <summary>
        /// provides the desired user gropu identifier
        /// </summary>
        [DataMember]
        public virtual Guid GroupID { get; set; }

        /// <summary>
        /// user group right
        /// </summary>
        [DataMember]
        public virtual int Right { get; set; }

        /// <summary>
        /// compares two instances of this type by value
        /// </summary>
        /// <param name="toCompare">a instance to compare</param>
        /// <returns>true if "this" equals "toCompare" by value</returns>
        public bool Equals(GroupRight toCompare)
        {
            // A null argument never compares equal.
            if (toCompare != null)
            {
                // Both the group identifier and the right must match; for example, the same
                // GroupID with Right 1 versus Right 2 compares unequal.
                if (!this.GroupID.Equals(toCompare.GroupID))
                {
                    return false;
                }
                else
                {
                    if (!this.Right.Equals(toCompare.Right))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
