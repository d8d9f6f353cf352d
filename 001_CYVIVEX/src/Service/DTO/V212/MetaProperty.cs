/*
 * Adds a value validity border to the service meta property. Init first runs the base
 * initialization and then builds the border from the property's validation object. Downgrade
 * passes the border on to targets of this type. Equality extends the base comparison with the
 * border.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V212
{
    [DataContract]
    public class MetaProperty : CYVIVEX.Service.MetaProperty, IEquatable<CYVIVEX.Service.DTO.V212.MetaProperty>
    {
        public MetaProperty( ServiceVersions versionInfo ) : base( versionInfo )
        { }

        public override void Downgrade( CYVIVEX.Service.MetaProperty targetMetaProp )
        {
            base.Downgrade( targetMetaProp );
            // The type test also accepts derived versions, so a V213 target receives the border as
            // well.
            if ( targetMetaProp is MetaProperty ) { ( ( MetaProperty )targetMetaProp ).ValueValidityBorder = this.ValueValidityBorder; }
        }

        public override void Init(IMetaProperty mProp, IMetaClass mClass)
        {
            base.Init(mProp, mClass);
            // Runs after base.Init so that the base initialization is complete before the border
            // is built.
            this.InitializeValidityBorder(mProp, mClass);
        }

        #region IACMMetaProperty

        [DataMember]
        public ValueValidityBorder ValueValidityBorder { get; set; }

        protected virtual void InitializeValidityBorder(IMetaProperty mProp, IMetaClass mClass)
        {
            IContentClass valueValidationPropObj = null; 
            // System meta properties get their validation object from the pool for the given
            // class; all other properties supply it directly.
            if (mProp is ISystemMetaProperty) { valueValidationPropObj = ((ISystemMetaProperty)mProp).PoolPropertyValueValidationObject(mClass); }
            else { valueValidationPropObj = mProp.PropertyValueValidationObject; }

            // Without a validation object, or with one that does not implement
            // IPropertyValueValidation, the border keeps its previous value (null on a new
            // instance).
            if (valueValidationPropObj != null && valueValidationPropObj is IPropertyValueValidation)
            {
                this.ValueValidityBorder = CYVIVEXContentSerializer.CreateValidityBorder(mProp.PropertyType, (IPropertyValueValidation)valueValidationPropObj);
            }
        }

        #endregion

        public override bool Equals(object obj)
        {
            // A V212 (or derived) instance gets the full comparison including the border. Any
            // other service MetaProperty is compared only by the base rules, so the border is
            // ignored.
            if ( obj is CYVIVEX.Service.DTO.V212.MetaProperty ) { return Equals( ( CYVIVEX.Service.DTO.V212.MetaProperty )obj ); }
            else if ( obj is CYVIVEX.Service.MetaProperty ) { return base.Equals( obj ); }
            else return false;
        }

        public bool Equals(CYVIVEX.Service.DTO.V212.MetaProperty toCompare)
        {
            if (!base.Equals(toCompare))
            {
                return false;
            }
            else
            {
                // Two missing borders count as equal; a missing border against a present one does
                // not.
                if (this.ValueValidityBorder == null)
                {
                    if (toCompare.ValueValidityBorder != null)
                    {
                        return false;
                    }
                }
                else
                {
                    if (!this.ValueValidityBorder.Equals(toCompare.ValueValidityBorder))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

    }
}
