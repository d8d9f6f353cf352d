/*
 * Gathers the per-property outcomes of one content update with the content's ID, a deletion flag
 * and the source object. Only the results array and the ID are data members. Equality looks at the
 * property-result arrays alone, so ID, IsDeleted and OriginContent never affect it.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    [Serializable]
    [DataContract]
    public class UpdateContentResult : System.IEquatable<UpdateContentResult>
    {
        [DataMember]
        public UpdatePropertyResult[] UpdatePropertyResults { get; set; }
        [DataMember]
        public Guid ID { get; set; }
        /// <summary>
        /// Without DataMember, this property is left out when the type is serialized as a data
        /// contract.
        /// </summary>
        public bool IsDeleted { get; set; }
        public CYVIVEX.Content.IContentClass OriginContent { get; set; }

        public override bool Equals(object obj)
        {
            if(obj is UpdateContentResult)
                return Equals((UpdateContentResult)obj);

            return false;
        }

        public bool Equals(UpdateContentResult toCompare)
        {
            // Null never matches; otherwise CompareList on the two result arrays alone decides.
            if(toCompare!=null)
            { 
                if(!DataComparationUtil.CompareList<UpdatePropertyResult>(this.UpdatePropertyResults, toCompare.UpdatePropertyResults))
                    return false;
                else
                    return true;
            }
            else
            {
                return false;
            }
        }
    }
}
