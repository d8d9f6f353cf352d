/*
 * Identifies a live value by three Guids; equality compares all three when both sides are
 * LiveValueKey, and the hash is their sum so equal keys hash alike.
 */
using System;
using CYVIVEX.Library.LiveValues;

namespace CYVIVEX.Library.Classes
{
    public class LiveValueKey : ILiveValueKey, IEquatable<ILiveValueKey>, IEquatable<LiveValueKey>
    {
        public Guid ContentID { get; set; }
        public Guid MetaPropertyID { get; set; }
        public Guid MetaDefinitionID { get; set; }

        public override int GetHashCode()
        {
            return ContentID.GetHashCode() + MetaPropertyID.GetHashCode() + MetaDefinitionID.GetHashCode();
        }

        public override bool Equals(object other)
        {
            // Objects that are not ILiveValueKey, including null, are unequal; the rest go through
            // the interface overload.
            return (other != null && other is ILiveValueKey && Equals(other as ILiveValueKey));
        }

        public bool Equals(LiveValueKey other)
        {
            if (other != null)
            {
                // Two keys count as equal when each of their IDs matches the same field.
                return ContentID == other.ContentID && MetaPropertyID == other.MetaPropertyID && MetaDefinitionID == other.MetaDefinitionID;
            }
            else
                return false;
        }

        public bool Equals(ILiveValueKey other)
        {
            if (other != null)
            {
                LiveValueKey key = other as LiveValueKey;
                if (key != null)
                    return Equals(key);
                // Another ILiveValueKey implementation counts as equal when its hash code matches
                // this one's.
                return GetHashCode().Equals(other.GetHashCode());
            }
            else
                return false;
        }

        /// <summary>
        /// The explicit interface form forwards to the public overload, so both paths give the same
        /// answer.
        /// </summary>
        bool IEquatable<ILiveValueKey>.Equals(ILiveValueKey other)
        {
            return this.Equals(other);
        }
    }
}
