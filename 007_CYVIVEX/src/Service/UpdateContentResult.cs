/*
 * Outcome of updating one content: an id and the results for each of its properties. Equality
 * compares only the results array through DataComparationUtil.CompareList, so two results with
 * different ID values can still be equal.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    [DataContract]
    public class UpdateContentResult : IEquatable<UpdateContentResult>
    {
        [DataMember]
        public UpdatePropertyResult[] UpdatePropertyResults { get; set; }
        [DataMember]
        public Guid ID { get; set; }
        public override bool Equals(object obj)
        {
            return obj is UpdateContentResult && Equals((UpdateContentResult)obj);
        }
        public bool Equals(UpdateContentResult toCompare)
        {
            if (toCompare != null)
            {
                if (!DataComparationUtil.CompareList(UpdatePropertyResults, toCompare.UpdatePropertyResults))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
