/*
 * Adds an optional GroupRight to the V240 content and folds it into equality only when both sides
 * are V260 instances.
 */
using System;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Kernel;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V260
{
    [DataContract]
    public partial class CyvivexContent : V240.CyvivexContent, IEquatable<V260.CyvivexContent>, IRightsRestrictable
    {
       [DataMember]
	   public int? GroupRight { get; set;}

        #region IEquatable methods

        public override bool Equals(object obj)
        {
            // Instances of an older CyvivexContent type are compared by the base equality only, so
            // GroupRight is ignored for them.
            if (obj is V260.CyvivexContent)
                return this.Equals((V260.CyvivexContent)obj);
            else
                return obj is Service.CyvivexContent && base.Equals((Service.CyvivexContent)obj);
        }

        public bool Equals(V260.CyvivexContent toCompare)
        {
            // Base equality must hold first. Then GroupRight must match: two nulls are equal, a
            // null and a value are unequal (for example, 3 and null differ), and two values
            // compare directly.
            if (!base.Equals(toCompare)) return false;

            if (GroupRight.HasValue)
            {
                if (!GroupRight.Equals(toCompare.GroupRight))
                    return false;
            }
            else if(toCompare.GroupRight.HasValue)
                return false;

            return true;
        }

        #endregion
    }
}
