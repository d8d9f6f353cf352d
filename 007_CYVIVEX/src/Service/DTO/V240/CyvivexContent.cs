/*
 * Extends content with an optional validation timestamp and validation user, both of which are
 * part of equality.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V240
{
    [DataContract]
    public class CyvivexContent : Service.CyvivexContent, IEquatable<CyvivexContent>
    {
        [DataMember]
        public DateTime? ValidationTS { get; set; }

        [DataMember]
        public Guid? ValidationUser { get; set; }


        /// <summary>
        /// An exact V240 content uses the typed comparison. Other Service.CyvivexContent objects
        /// use the base comparison, and all other objects are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CyvivexContent)
                return Equals((CyvivexContent)obj);

            if (obj is Service.CyvivexContent)
                return base.Equals((Service.CyvivexContent)obj);

            return false;
        }


        public bool Equals(CyvivexContent toCompare)
        {
            if (!base.Equals(toCompare))
                return false;

            // Each nullable field matches only when both sides are null or both hold the same
            // value. For example, a timestamp against null gives false.
            if (ValidationTS != null)
            {
                if (!ValidationTS.Equals(toCompare.ValidationTS))
                    return false;
            }
            else if (toCompare.ValidationTS != null) return false;


            if (ValidationUser != null)
            {
                if (!ValidationUser.Equals(toCompare.ValidationUser))
                    return false;
            }
            else if (toCompare.ValidationUser != null) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
