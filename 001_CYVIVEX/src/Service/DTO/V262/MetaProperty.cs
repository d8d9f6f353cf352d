/*
 * Adds a nullable lock status to the meta property. Downgrade copies the status to targets of this
 * type. For older target types it turns the status into their boolean Locked flag.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V262
{
    [DataContract]
    [Serializable]
    public class MetaProperty : CYVIVEX.Service.DTO.V244.MetaProperty, Content.ACM.IACMMetaProperty_V262
    {
        public MetaProperty( ServiceVersions versionInfo ) : base( versionInfo ) { }

        public override void Downgrade( CYVIVEX.Service.MetaProperty targetMetaProp )
        {
            base.Downgrade( targetMetaProp );
            // A null target gets only the base downgrade.
            if ( targetMetaProp != null )
            {
                if ( targetMetaProp is MetaProperty )
                {
                    ( ( MetaProperty ) targetMetaProp ).LockStatus = this.LockStatus;
                }
                else if ( ( LockStatus == 0 || LockStatus == 20 ) )
                {
                    targetMetaProp.Locked = true;
                }
                else
                {
                    targetMetaProp.Locked = false;
                }
            }
        }

        #region IACMMetaProperty

        [DataMember]
        public int? LockStatus { get; set; }

        #endregion
    }
}
