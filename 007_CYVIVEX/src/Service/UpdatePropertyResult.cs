/*
 * Records whether one meta property changed during an update and any error message for it.
 * Equality compares MetaPropertyID, ErrorMessage and Changed.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service
{
    [DataContract]
    public class UpdatePropertyResult : IEquatable<UpdatePropertyResult>
    {
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public UpdatePropertyResult() { }
        /// <summary>
        /// Fills all three members at once; the parameterless constructor leaves the id empty,
        /// Changed false and the message null.
        /// </summary>
        public UpdatePropertyResult(Guid metaPropertyID, bool changed, string errorMessage)
        {
            MetaPropertyID = metaPropertyID;
            Changed = changed;
            ErrorMessage = errorMessage;
        }
        [DataMember]
        public Guid MetaPropertyID { get; set; }
        [DataMember]
        public bool Changed { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        public override bool Equals(object obj)
        {
            return obj is UpdatePropertyResult && Equals((UpdatePropertyResult)obj);
        }
        public bool Equals(UpdatePropertyResult toCompare)
        {
            if (toCompare != null)
            {
                if (!MetaPropertyID.Equals(toCompare.MetaPropertyID))
                {
                    return false;
                }
                // Messages compare ordinally, and null matches only null, so a result with message
                // "x" differs from one without a message even when the id and Changed agree.
                if (ErrorMessage != null)
                {
                    if (!ErrorMessage.Equals(toCompare.ErrorMessage))
                    {
                        return false;
                    }
                }
                else if (toCompare.ErrorMessage != null)
                {
                    return false;
                }
                if (Changed != toCompare.Changed)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
