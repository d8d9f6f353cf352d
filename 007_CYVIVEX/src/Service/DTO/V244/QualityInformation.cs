/*
 * Describes the quality of a read value: a code, a description, a read timestamp and an age.
 * Equality checks each of the four fields.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V244
{
    [DataContract]
    public class QualityInformation : IEquatable<QualityInformation>
    {
        [DataMember]
        public int? Quality { get; set; }

        [DataMember]
        public string QualityDescription { get; set; }

        [DataMember]
        public DateTime? ReadTimeStamp { get; set; }

        [DataMember]
        public int? Age { get; set; }

        public override bool Equals(object obj)
        {
            return obj is QualityInformation && Equals((QualityInformation)obj);
        }

        /// <summary>
        /// The fields are checked in order and the method stops at the first mismatch; a null
        /// matches only null. For example, Quality 1 on both sides with QualityDescription "Good"
        /// against null gives false at the second field. Strings are compared with ordinal string
        /// equality.
        /// </summary>
        public bool Equals(QualityInformation toCompare)
        {
            if (Quality != null)
            {
                if (!Quality.Equals(toCompare.Quality))
                    return false;
            }
            else if (toCompare.Quality != null) return false;

            if (QualityDescription != null)
            {
                if (!QualityDescription.Equals(toCompare.QualityDescription))
                    return false;
            }
            else if (toCompare.QualityDescription != null) return false;
            
            if (ReadTimeStamp != null)
            {
                if (!ReadTimeStamp.Equals(toCompare.ReadTimeStamp))
                    return false;
            }
            else if (toCompare.ReadTimeStamp != null) return false;

            if (Age != null)
            {
                if (!Age.Equals(toCompare.Age))
                    return false;
            }
            else if (toCompare.Age != null) return false;

            return true;
        }
    }
}
