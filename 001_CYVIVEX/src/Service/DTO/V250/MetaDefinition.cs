/*
 * Extends the V240 meta definition with an Int32 DeleteInfo that is serialized, copied on
 * downgrade and included in equality. Downgrade copies DeleteInfo only when the target is a V250
 * definition, after the base has copied its own members.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [Serializable]
    [DataContract]
    public class MetaDefinition : CYVIVEX.Service.DTO.V240.MetaDefinition, IEquatable<MetaDefinition>
    {
        public MetaDefinition(ServiceVersions version)
            : base(version)
        { }

        public override void Downgrade(CYVIVEX.Service.MetaDefinition targetMetaDef)
        {
            base.Downgrade(targetMetaDef);
            if (targetMetaDef is CYVIVEX.Service.DTO.V250.MetaDefinition)
            {
                ((CYVIVEX.Service.DTO.V250.MetaDefinition)(object)targetMetaDef).DeleteInfo = DeleteInfo;
            }
        }

        [DataMember()]
        public Int32 DeleteInfo
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            // Objects that are not V250 definitions fall back to the base comparison, so
            // DeleteInfo is ignored against a plain V240 object.
            if (obj is MetaDefinition)
                return Equals((MetaDefinition)obj);
            else
                return base.Equals(obj);

        }

        public bool Equals(MetaDefinition toCompare)
        {
            if (!base.Equals(toCompare))
                return false;
            else if (DeleteInfo != toCompare.DeleteInfo)
                return false;
            else
                return true;
        }

    }
}
