/*
 * Records, for one meta property, whether an update changed it and any error message. It
 * serializes as a data contract and compares by value. Equality checks the property ID, then the
 * message, then the changed flag, and fails at the first difference.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service
{
    [Serializable]
    [DataContract]
    public class UpdatePropertyResult : IEquatable<UpdatePropertyResult>       
    {
        /// <summary>
        /// Leaves the ID as Guid.Empty, Changed false and the message null.
        /// </summary>
        public UpdatePropertyResult() : base() { }
        public UpdatePropertyResult(Guid metaPropertyID, 
                                    bool changed, 
                                    string errorMessage)
        {
            this.MetaPropertyID = metaPropertyID;
            this.Changed        = changed;
            this.ErrorMessage   = errorMessage;
        }

        [DataMember]
        public Guid MetaPropertyID { get; set; }
        [DataMember]
        public bool Changed { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Null or any other type is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is UpdatePropertyResult)
                return Equals((UpdatePropertyResult)obj);

            return false;
        }

        /// <summary>
        /// Message comparison is the string's own Equals, which is ordinal and case-sensitive. Two
        /// null messages match, but null and "" do not: a result with "" and one with null for the
        /// same ID and flag are unequal.
        /// </summary>
        public bool Equals(UpdatePropertyResult toCompare)
        {
            if (toCompare != null)
            {
                if (!this.MetaPropertyID.Equals(toCompare.MetaPropertyID))
                    return false;

                if (this.ErrorMessage != null)
                {
                    if (!this.ErrorMessage.Equals(toCompare.ErrorMessage))
                        return false;
                }
                else
                {
                    if (toCompare.ErrorMessage != null)
                        return false;
                }

                if (this.Changed != toCompare.Changed)
                    return false;

                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
