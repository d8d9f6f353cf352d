/*
 * Base value of a property that is exchanged over the service and can carry a content ID,
 * validation stamp, user rights, value-range data and audit records. Typed subclasses override
 * GetValue and SetValue to hold the actual value. The base returns null from both getters.
 * InitWithMetaProperty and SetValidationInformation fill the shared fields from a meta property
 * and a stored property. Equality covers only a fixed subset of fields plus GetValue(). GroupRight
 * reads and writes the same storage as UserRights.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V211;
using CYVIVEX.Content.ACM;
using System.Xml.Serialization;
using CYVIVEX.Content;

namespace CYVIVEX.Service
{
    /// <summary>
    /// A subclass must be in both the KnownType and the XmlInclude lists so that data contract and
    /// XML serialization can round-trip it through a PropertyValue reference.
    /// </summary>
    [Serializable]
    [DataContract()]
    [KnownType(typeof(GeoPropertyValue))]
    [KnownType(typeof(GeographyPropertyValue))]
    [KnownType(typeof(FileReferencePropertyValue))]
    [KnownType(typeof(TypePropertyValue<CYVIVEX.Service.DTO.V262.ChartData>))]
    [KnownType(typeof(TypePropertyValue<int?>))]
    [KnownType(typeof(TypePropertyValue<string>))]
    [KnownType(typeof(TypePropertyValue<bool?>))]
    [KnownType(typeof(TypePropertyValue<DateTime?>))]
    [KnownType(typeof(TypePropertyValue<double?>))] 
    [KnownType(typeof(GuidPropertyValue))] 
	[KnownType(typeof(PngIconPropertyValue))]
    [XmlInclude(typeof(TypePropertyValue<CYVIVEX.Service.DTO.V262.ChartData>))]
    [XmlInclude(typeof(GeoPropertyValue))]
    [XmlInclude(typeof(GeographyPropertyValue))]
    [XmlInclude(typeof(FileReferencePropertyValue))]
    [XmlInclude(typeof(TypePropertyValue<int?>))]
    [XmlInclude(typeof(TypePropertyValue<string>))]
    [XmlInclude(typeof(TypePropertyValue<bool?>))]
    [XmlInclude(typeof(TypePropertyValue<DateTime?>))]
    [XmlInclude(typeof(TypePropertyValue<double?>))]
    [XmlInclude(typeof(GuidPropertyValue))]
	[XmlInclude(typeof(PngIconPropertyValue))]
    public class PropertyValue : IEquatable<PropertyValue>, IACMPropertyValue, DTO.V240.IRightsRestrictable
    {
        public PropertyValue()
        {

        }

		// copy metaProp items
		protected virtual void InitWithMetaProperty (IMetaProperty metaProp)
		{
			// DisplayValue is always cleared, but MetaPropertyID keeps its previous value when
			// metaProp is null.
			DisplayValue = null;
			if (metaProp != null) {
				MetaPropertyID = metaProp.UID;
			}

		}

        protected virtual void SetValidationInformation(IBaseProperty property, IMetaProperty metaProp)
        {
			  // Both stamps are copied only when a property exists and its meta property needs
			  // validation. In every other case only ValidationTS is cleared, and ValidationUser
			  // keeps whatever it held before.
			  if (property != null && metaProp != null && metaProp.NeedsValidation) {
				ValidationTS = property.ValidationTimeStamp;
				ValidationUser = property.ValidationLoginUID;
			} else {
				ValidationTS = null;
			}

        }


		/// <returns>
		/// a single value
		/// </returns>
		public virtual object GetValue ()
		{
			// The base holds no value, so Equals treats the values of two base instances as equal
			// (null and null).
			return null;
		}

		/// <summary>
		/// Sets a single value; the base holds none, typed values take one of their type.
		/// </summary>
		public virtual void SetValue (object value)
		{
		}       

        public virtual object[] GetIndexValues()
        {
            // The base has no index values. Callers must handle a null array rather than an empty
            // one.
            return null;
        }

        /// <summary>
        /// XmlIgnore and the missing DataMember keep this reference out of both serializers, so it
        /// is null after a round trip.
        /// </summary>
        [XmlIgnore]
        public IMetaProperty MetaPropertyTag
        {
            get;
            set;
        }

        [DataMember]
        public Guid MetaPropertyID
        {
            get;
            set;
        }

        [DataMember]
        public string DisplayValue
        {
            get;
            set;
        }

		[DataMember]
		public DateTime? ValidationTS
		{
			get;
			set;
		}

		[DataMember]
		public Guid? ValidationUser
		{
			get;
			set;
		}

        [DataMember]
        public int? UserRights
        {
            get;
			set;
        }
		
		/// <summary>
		/// Int-Codierung der Wertebereiche (V211)
		/// </summary>
        [DataMember]
        public int? ValueDefinition {
			get;
			set;
		}
		
		/// <summary>
		///  Serverseitiger Pointer auf aktuellen Wertebereich  (V212)
		/// </summary>
		[DataMember]
		public Service.DTO.V212.ValueValidityBorder ValueValidityBorder {
			get;
			set;
		}

        [DataMember]
        public Guid? ContentID
        {
            get;
            set;
        }

		[DataMember]
		public Service.DTO.V244.QualityInformation QualityInformation
		{
			get;set;
		}

		/// <summary>
		/// Gets or sets the policy audit trace records. (V260)
		/// </summary>
		/// <value>The policy audit trace records.</value>
		[DataMember]
		public DTO.V260.PropertyValueRecord[] ValueRecords {get; set;}   

        public override bool Equals(object obj)
        {
            // Any non-PropertyValue object, including null, gives false. Otherwise the call goes
            // to the virtual typed overload, which subclasses may override.
            if (obj is PropertyValue)
                return Equals((PropertyValue)obj);
            else
                return false;
        }

        public virtual bool Equals(PropertyValue toCompare)
        {
            // DisplayValue, ValueDefinition, ValueValidityBorder, ValueRecords, Locked,
            // MetaPropertyTag and InternalGroupRights take no part in the comparison. Two values
            // that differ only in those fields are equal.
            if (toCompare != null)
            {
                // Each nullable field matches when both sides are empty or both hold equal values.
                // For example, ContentID null against a set Guid returns false.
                if (this.ContentID.HasValue)
                {
                    if( !this.ContentID.Equals(toCompare.ContentID)) return false;
                }
                else
                {
                    if (toCompare.ContentID.HasValue) return false;
                }
				
				if (this.QualityInformation != null)
				{
				   if (!this.QualityInformation.Equals(toCompare.QualityInformation)) return false;
				}
				else
				{
					if (toCompare.QualityInformation != null) return false;
				}

				if( !this.MetaPropertyID.Equals(toCompare.MetaPropertyID))return false;
                // Values are compared with this instance's value's Equals. A boxed int 5 against
                // the string "5" is therefore not equal.
                if (this.GetValue() != null)
                {
                    if( !this.GetValue().Equals( toCompare.GetValue() )) return false;
                }
                else
                {
                    if (toCompare.GetValue() != null) return false;
                }
                if (this.ValidationTS.HasValue)
                {
                    if (!this.ValidationTS.Equals(toCompare.ValidationTS)) return false;
                }
                else
                {
                    if (toCompare.ValidationTS.HasValue) return false;
                }
                if (this.ValidationUser.HasValue)
                {
                    if (!this.ValidationUser.Equals(toCompare.ValidationUser)) return false;
                }
                else
                {
                    if (toCompare.ValidationUser.HasValue) return false;
                }
                if (this.UserRights.HasValue)
                {
                    if (!this.UserRights.Equals(toCompare.UserRights)) return false;
                }
                else
                {
                    if (toCompare.UserRights.HasValue) return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
		
		/// <summary>
		/// Without DataMember this property is not part of the data contract. GroupRight values
		/// sent through the service travel only as UserRights.
		/// </summary>
		public virtual DTO.V240.GroupRight[] InternalGroupRights 
		{
			get;
			set;
		}
		
		public virtual int? GroupRight
		{
			// This is an alias with no storage of its own. Setting GroupRight to 3 makes
			// UserRights 3, and the reverse also holds.
			get
			{
				return UserRights;
			}
			
			set
			{
				this.UserRights = value;
			}
		}
		
		/// <summary>
		/// Locked is neither a DataMember nor part of Equals, so data contract serialization does
		/// not carry it.
		/// </summary>
		public bool Locked{ get; set; }
    }
}
