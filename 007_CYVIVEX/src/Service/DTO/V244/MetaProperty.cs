/*
 * Adds classification GUIDs to the V213 meta property, and equality checks them after the V213
 * fields.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V244
{
    [DataContract]
    public class MetaProperty : V213.MetaProperty, IEquatable<MetaProperty>
    {
        [DataMember]
        public Guid[] Classifications { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is MetaProperty)
            {
                return Equals((MetaProperty)obj);
            }

            // A V244 MetaProperty has already returned above, so every other object, including a
            // plain V213 MetaProperty, is unequal here.
            return (obj is MetaProperty && base.Equals((MetaProperty)obj));
        }

        public bool Equals(MetaProperty toCompare)
        {
            if (!base.Equals(toCompare))
                return false;

            // Two null arrays match and a null on one side only does not. Two non-null arrays are
            // judged by DataComparationUtil.CompareList.
            if (Classifications != null)
            {
                if (!DataComparationUtil.CompareList(Classifications, toCompare.Classifications)) return false;
            }
            else if (toCompare.Classifications != null) return false;

            return true;
        }
    }
}
