/*
 * Extends the service content with the time and user of a validation and compares instances by
 * value. The typed Equals first requires the base comparison to succeed, then requires both
 * nullable validation fields to match, with two missing values counting as equal.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Service;

namespace CYVIVEX.Service.DTO.V240
{
	/// <summary>
    /// content extended by validation information, serializable per default
	/// </summary>
    [Serializable]
    [DataContract]
    public partial class CyvivexContent : CYVIVEX.Service.CyvivexContent, IEquatable<CyvivexContent>
    {
        /// <summary>
        /// point in time of of the completed validation action
        /// </summary>
        [DataMember]
        public DateTime? ValidationTS { get; set; }

        /// <summary>
        /// user whom outs the source into validated stage
        /// </summary>
        [DataMember]
        public Guid? ValidationUser { get; set; }
        
        public override bool Equals(object obj)
        {
            // Tested before the base type because every instance of this class is also a base
            // instance; in the other order, V240 objects would skip the validation fields.
            if (obj is CyvivexContent)
            {
                return Equals((CyvivexContent)obj);
            }
            else if (obj is CYVIVEX.Service.CyvivexContent)
            {
                // A plain base instance is compared by the base class alone, so the validation
                // fields play no part.
                return base.Equals((CYVIVEX.Service.CyvivexContent)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(CyvivexContent toCompare)
        {
            if(!base.Equals(toCompare))
            {
                return false;
            }
            else
            {
                //ValidationTS
                if(this.ValidationTS.HasValue)
                {
                    if(!this.ValidationTS.Equals(toCompare.ValidationTS))
                        return false;
                }
                else
                {
                    // A value that is unset here but set on the other side, such as null against a
                    // timestamp, makes the two unequal.
                    if(toCompare.ValidationTS.HasValue)
                        return false;
                }
                
                //ValidationUser
                if(this.ValidationUser.HasValue)
                {
                    if(!this.ValidationUser.Equals(toCompare.ValidationUser))
                        return false;
                }
                else
                {
                    if(toCompare.ValidationUser.HasValue)
                        return false;
                }
                return true;
            }
        }

    }
}
