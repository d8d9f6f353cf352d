/*
 * Extends V240 content with an array of polymorphic additional information, and includes that
 * array in equality.
 */
using System;
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V250
{
    [DataContract]
    public class CyvivexContent : V240.CyvivexContent, IEquatable<CyvivexContent>
    {
        [DataMember]
        public virtual BaseAdditionalInformation[] AdditionalInformation { get; set; }

        /// <summary>
        /// This property has no DataMember, so it is not serialized and is not part of equality.
        /// </summary>
        public virtual TypePropertyValue<int?> DocCountProperty { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is CyvivexContent)
                return Equals((CyvivexContent)obj);

            if (obj is Service.CyvivexContent)
                return this.Equals((Service.CyvivexContent)obj);

            // Objects that are not content are unequal.
            return false;
        }


        public bool Equals(CyvivexContent toCompare)
        {
            if (!base.Equals(toCompare))
                return false;


            // Two null arrays match and a null on one side only does not. Two non-null arrays are
            // judged by DataComparationUtil.CompareList.
            if (AdditionalInformation != null)
            {
                if (!DataComparationUtil.CompareList(AdditionalInformation, toCompare.AdditionalInformation)) return false;
            }
            else if (toCompare.AdditionalInformation != null) return false;

            return true;
        }
    }
}
