/*
 * Meta property for Guid-valued properties that adds an optional filter query id. Downgrade passes
 * the filter query on only to targets of this type; other targets get the base downgrade alone.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V262
{
    [DataContract]
    [Serializable]
    public class GuidMetaProperty : MetaProperty, Content.ACM.IACMGuidMetaProperty_V262
    {
        public GuidMetaProperty( ServiceVersions versionInfo ) : base( versionInfo ) { }

        public override void Downgrade( CYVIVEX.Service.MetaProperty targetMetaProp )
        {
            base.Downgrade( targetMetaProp );
            // The base downgrade runs first, so the filter query is set on a target that already
            // holds the inherited values.
            if (targetMetaProp != null && targetMetaProp is GuidMetaProperty)
            {
                ( ( GuidMetaProperty )targetMetaProp ).FilterQuery = this.FilterQuery;
            }
        }

        #region IACMGuidMetaProperty

        [DataMember]
        public Guid? FilterQuery { get; set; }

        #endregion
    }
}
