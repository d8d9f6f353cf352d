/*
 * Carries a nullable quality value, its description, a read time and an age, all serialized as
 * data members. Age is stored as the internal AgeState enum; the public Int32? Age property
 * converts to and from it, so only numbers defined in AgeState survive a round trip. Equality
 * checks the four members in order and returns false at the first mismatch, treating two nulls as
 * equal and null against a value as unequal.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V244
{
    [DataContract]
    public class QualityInformation : IEquatable<QualityInformation>
    {
        [DataMember()]
        public Int32? Quality
        {
            get;
            set;
        }
        [DataMember()]
        public string QualityDescription
        {
            get;
            set;
        }

        [DataMember()]
        public DateTime? ReadTimeStamp
        {
            get;
            set;
        }

        [DataMember()]
        public Int32? Age
        {
            get
            {
                // Undefined is reported as null, so Age reads null both after a null was set and
                // after a number with no AgeState member was set.
                if (this.AgeState != DTO.V244.AgeState.Undefined)
                    return (Int32)this.AgeState;
                else
                    return null;
            }
            set
            {
                // Enum.IsDefined rejects numbers that no AgeState member has; such a number, like
                // a null, stores Undefined, and reading Age back then gives null.
                if (value.HasValue && Enum.IsDefined(typeof(AgeState), value.Value))
                {
                    this.AgeState = (AgeState)value.Value;
                }
                else
                {
                    this.AgeState = CYVIVEX.Service.DTO.V244.AgeState.Undefined;
                }
            }
        }

        /// <summary>
        /// Not a data member, so its value is serialized only through the Age property.
        /// </summary>
        internal AgeState AgeState
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            if (obj is QualityInformation)
                return Equals((QualityInformation)obj);
            else
                return false;
        }

        public bool Equals(QualityInformation toCompare)
        {
            if (Quality.HasValue)
            {
                if (!toCompare.Quality.HasValue || !Quality.Value.Equals(toCompare.Quality.Value))
                {
                    return false;
                }
            }
            else
            {
                if (toCompare.Quality.HasValue)
                {
                    return false;
                }
            }
            if (QualityDescription != null)
            {
                if (!QualityDescription.Equals(toCompare.QualityDescription))
                {
                    return false;
                }
            }
            else
            {
                if (toCompare.QualityDescription != null)
                {
                    return false;
                }
            }
            if (ReadTimeStamp.HasValue)
            {
                if (!toCompare.ReadTimeStamp.HasValue || !ReadTimeStamp.Value.Equals(toCompare.ReadTimeStamp.Value))
                {
                    return false;
                }
            }
            else
            {
                if (toCompare.ReadTimeStamp.HasValue)
                {
                    return false;
                }
            }
            // Age is compared through its getter, so two instances that were given different
            // undefined numbers both read null and count as equal here.
            if (Age.HasValue)
            {
                if (!toCompare.Age.HasValue || !Age.Value.Equals(toCompare.Age.Value))
                {
                    return false;
                }
            }
            else
            {
                if (toCompare.Age.HasValue)
                {
                    return false;
                }
            }
            return true;
        }

    }
}
