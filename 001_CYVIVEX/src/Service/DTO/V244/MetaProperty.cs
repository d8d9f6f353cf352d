/*
 * Extends the V213 meta property with a Guid array of classifications that takes part in
 * serialization, downgrade copying and equality. Downgrade lets the base copy its members first
 * and then copies the array only when the target is a V244 property. Equality checks the base
 * first, then compares the arrays through CompareList, treating two null arrays as equal.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V244
{
    [Serializable]
    [DataContract]
    public class MetaProperty : CYVIVEX.Service.DTO.V213.MetaProperty, IEquatable<MetaProperty>, CYVIVEX.Content.ACM.IACMMetaProperty_V244
    {
        public MetaProperty(ServiceVersions versionInfo)
            : base(versionInfo)
        { }

        public override void Downgrade(CYVIVEX.Service.MetaProperty targetMetaProp)
        {
            base.Downgrade(targetMetaProp);
            // Targets of an older type have no Classifications, so the value is dropped for them;
            // for a V244 target the array reference is shared, not cloned.
            if (targetMetaProp != null && targetMetaProp is CYVIVEX.Service.DTO.V244.MetaProperty)
            {
                ((CYVIVEX.Service.DTO.V244.MetaProperty)(object)targetMetaProp).Classifications = Classifications;
            }
        }

        [DataMember()]
        public Guid[] Classifications
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            // A plain V213 object is compared by the base rules only, so Classifications play no
            // part.
            if (obj is MetaProperty)
                return Equals((MetaProperty)obj);
            else if (obj is CYVIVEX.Service.DTO.V213.MetaProperty)
                return base.Equals((CYVIVEX.Service.DTO.V213.MetaProperty)obj);
            else
                return false;

        }

        public bool Equals(MetaProperty toCompare)
        {
            if (!base.Equals(toCompare))
                return false;
            else
            {
                if (Classifications != null)
                {
                    if (!CYVIVEX.Kernel.DataComparationUtil.CompareList<Guid>(Classifications, toCompare.Classifications))
                        return false;
                }
                else
                {
                    if (toCompare.Classifications != null)
                        return false;
                }

                return true;
            }
        }
    }
}
