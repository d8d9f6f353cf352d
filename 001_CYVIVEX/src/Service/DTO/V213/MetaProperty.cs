/*
 * Adds a visibility value and an order-id update to the V212 meta property. Downgrade copies
 * Visibility to V213 targets after the base steps have copied the border. Equality requires the
 * V212 equality plus equal Visibility.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V213
{
    [DataContract]
    public class MetaProperty : CYVIVEX.Service.DTO.V212.MetaProperty, IEquatable<CYVIVEX.Service.DTO.V213.MetaProperty>, CYVIVEX.Content.ACM.IACMMetaProperty_V213
    {
        public MetaProperty( ServiceVersions versionInfo ) : base( versionInfo )
        { }

        public override void Downgrade( CYVIVEX.Service.MetaProperty targetMetaProp )
        {
            base.Downgrade( targetMetaProp );
            // The as-cast cannot yield null here because the type test just before it succeeded.
            if ( targetMetaProp is MetaProperty ) { (targetMetaProp as MetaProperty).Visibility = this.Visibility; }
        }

        public override void Init( Kernel.IMetaProperty mProp, Kernel.IMetaClass mClass )
        {
            base.Init( mProp, mClass );
            // base.Init already calls the virtual InitializeValidityBorder, so this call builds
            // the border once more from the same arguments.
            this.InitializeValidityBorder( mProp, mClass );
        }

        #region IACMMetaProperty

        [DataMember]
        public int Visibility { get; set; }

        public virtual void UpdateOrderId( int orderID )
        {
            // Zero or negative ids are ignored and the current OrderID is kept.
            if (orderID > 0) { this.OrderID = orderID; }
        }
        #endregion

        public override bool Equals(object obj)
        {
            // Other service meta property types are compared by the base rules only, so Visibility
            // plays no part for them.
            if ( obj is CYVIVEX.Service.DTO.V213.MetaProperty ) { return this.Equals( (CYVIVEX.Service.DTO.V213.MetaProperty) obj ); }
            else if ( obj is CYVIVEX.Service.MetaProperty ) { return base.Equals( obj ); }
            else return false;
        }

        public bool Equals(CYVIVEX.Service.DTO.V213.MetaProperty toCompare)
        {
            if (!base.Equals(toCompare))
            {
                return false;
            }
            else if (!this.Visibility.Equals(toCompare.Visibility))
            {
                return false;
            }

            return true;
        }

    }
}
