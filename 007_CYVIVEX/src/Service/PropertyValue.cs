/*
 * Base contract for a value attached to a meta property, holding the validation, rights, quality
 * and record fields shared by every typed subclass. Subclasses override GetValue and
 * GetIndexValues to expose their typed payload as object, which lets this class compare values
 * without knowing their type. The KnownType and XmlInclude lists let DataContractSerializer and
 * XmlSerializer handle the listed subclasses where the declared type is PropertyValue.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using CYVIVEX.Service.DTO.V212;
using CYVIVEX.Service.DTO.V244;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Service
{
    [DataContract]
    [KnownType(typeof(GeographyPropertyValue))]
    [KnownType(typeof(GeoPropertyValue))]
    [KnownType(typeof(FileReferencePropertyValue))]
    [KnownType(typeof(TypePropertyValue<int?>))]
    [KnownType(typeof(TypePropertyValue<string>))]
    [KnownType(typeof(TypePropertyValue<bool?>))]
    [KnownType(typeof(TypePropertyValue<DateTime?>))]
    [KnownType(typeof(TypePropertyValue<double?>))]
    [KnownType(typeof(TypePropertyValue<DTO.V262.ChartData>))]
    [KnownType(typeof(GuidPropertyValue))]
    [KnownType(typeof(PngIconPropertyValue))]
    [XmlInclude(typeof(GeoPropertyValue))]
    [XmlInclude(typeof(FileReferencePropertyValue))]
    [XmlInclude(typeof(TypePropertyValue<int?>))]
    [XmlInclude(typeof(TypePropertyValue<string>))]
    [XmlInclude(typeof(TypePropertyValue<bool?>))]
    [XmlInclude(typeof(TypePropertyValue<DateTime?>))]
    [XmlInclude(typeof(TypePropertyValue<double?>))]
    [XmlInclude(typeof(TypePropertyValue<DTO.V262.ChartData>))]
    [XmlInclude(typeof(GuidPropertyValue))]
    [XmlInclude(typeof(PngIconPropertyValue))]
    public class PropertyValue : IEquatable<PropertyValue>, IACMPropertyValue, IRightsRestrictable
    {
        public PropertyValue() { }

        /// <summary>
        /// Base returns null; subclasses return their payload, which Equals then compares.
        /// </summary>
        public virtual object GetValue() { return null; }

        /// <summary>
        /// Returns null when there are no index values; subclasses copy theirs into a new array.
        /// </summary>
        public virtual object[] GetIndexValues() { return null; }

        [DataMember]
        public Guid MetaPropertyID { get; set; }

        [DataMember]
        public string DisplayValue { get; set; }

        [DataMember]
        public System.Nullable<System.DateTime> ValidationTS { get; set; }

        [DataMember]
        public System.Nullable<System.Guid> ValidationLogin { get; set; }

        [DataMember]
        public System.Nullable<System.Guid> ValidationUser { get; set; }

        [DataMember]
        public System.Nullable<int> UserRights { get; set; }

        [DataMember]
        public ValueValidityBorder ValueValidityBorder { get; set; }

        [DataMember]
        public System.Nullable<System.Guid> ContentID { get; set; }

        [DataMember]
        public QualityInformation QualityInformation { get; set; }

        [DataMember]
        public PropertyValueRecord[] ValueRecords { get; set; }

        [DataMember]
        public Nullable<int> ValueDefinition { get; set; }

        public override bool Equals(object obj)
        {
            return obj is PropertyValue && Equals((PropertyValue)obj);
        }
        /// <summary>
        /// Compares MetaPropertyID, the payload from GetValue and ValidationTS only; DisplayValue,
        /// rights, validation user and login, quality and records are ignored. Subclasses that
        /// override Equals(object) bypass this, but ChartPropertyValue does not, so its ChartData,
        /// which has no Equals override, is compared here by reference.
        /// </summary>
        public bool Equals(PropertyValue toCompare)
        {
            if (toCompare != null)
            {
                if (!MetaPropertyID.Equals(toCompare.MetaPropertyID))
                {
                    return false;
                }
                if (GetValue() != null)
                {
                    if (!GetValue().Equals(toCompare.GetValue()))
                    {
                        return false;
                    }
                }
                else if (toCompare.GetValue() != null)
                {
                    return false;
                }
                // Both timestamps null counts as equal; one side with a timestamp against a copy
                // without one makes the values unequal.
                if (ValidationTS.HasValue)
                {
                    if (!ValidationTS.Equals(toCompare.ValidationTS))
                    {
                        return false;
                    }
                }
                else if (toCompare.ValidationTS.HasValue)
                {
                    return false;
                }

                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Second name for UserRights; reading or writing either touches the same stored value, and
        /// only UserRights is serialized.
        /// </summary>
        public Nullable<int> GroupRight 
        { 
            get { return this.UserRights; } 
            set { this.UserRights = value; } 
        }
    }
}
