/*
 * Models a recorded property value. The abstract PropertyValueRecord carries timestamp, user and
 * device, and TypePropertyValueRecord<T> adds a typed Value that it returns from GetValue, so the
 * base Equals also compares the value. Clone is implemented once in TypePropertyValueRecord<T>,
 * which asks the virtual NewInstance for the target object. Each concrete subclass overrides only
 * NewInstance, so clones keep their own type. The KnownType list lets the data contract serializer
 * resolve the listed subclasses wherever PropertyValueRecord is declared.
 */
using System;
using CYVIVEX.Abstract.Content;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V252;

namespace CYVIVEX.Service.DTO.V260
{
    [DataContract]
    [KnownType(typeof(GeographyPropertyValueRecord))]
    [KnownType(typeof(GeoPropertyValueRecord))]
    [KnownType(typeof(FileReferencePropertyValueRecord))]
    [KnownType(typeof(TypePropertyValueRecord<int?>))]
    [KnownType(typeof(TypePropertyValueRecord<string>))]
    [KnownType(typeof(TypePropertyValueRecord<bool?>))]
    [KnownType(typeof(TypePropertyValueRecord<DateTime?>))]
    [KnownType(typeof(TypePropertyValueRecord<double?>))]
    [KnownType(typeof(GuidPropertyValueRecord))]
	[KnownType(typeof(PngIconPropertyValueRecord))]
    public abstract partial class PropertyValueRecord : IPropertyValueRecord, ICloneable, IEquatable<PropertyValueRecord>
    {
        public abstract object Clone();

        [DataMember]
        public DateTime? Timestamp { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string Device { get; set; }

        /// <summary>
        /// Returns null here, so a record type that does not override it is compared on metadata
        /// alone.
        /// </summary>
        public virtual object GetValue()
        {
            return null;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The value is left out of the hash, but since Equals compares these three fields
                // too, equal records still share a code. A null Timestamp hashes to 0.
                int hash = Timestamp.GetHashCode();
                hash = hash * 31 + (User != null ? User.GetHashCode() : 0);
                hash = hash * 31 + (Device != null ? Device.GetHashCode() : 0);
                return hash;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is PropertyValueRecord)
                return this.Equals((PropertyValueRecord)obj);
            else
                return false;
        }

        public bool Equals(PropertyValueRecord other)
        {
            if (other != null)
            {
                // Each field follows the same rule: two nulls are equal, one null is unequal, and
                // otherwise the field's Equals decides.
                if (Timestamp.HasValue)
                {
                    if (!Timestamp.Equals(other.Timestamp))
                        return false;
                }
                else if (other.Timestamp.HasValue)
                    return false;

                if (User != null)
                {
                    if (!User.Equals(other.User))
                        return false;
                }
                else if (other.User != null)
                    return false;

                if (Device != null)
                {
                    if (!Device.Equals(other.Device))
                        return false;
                }
                else if (other.Device != null)
                    return false;

                // Compares through GetValue, so subclass values take part via the value's own
                // Equals. The record's runtime type itself is not compared.
                if (GetValue() != null)
                {
                    if (!GetValue().Equals(other.GetValue()))
                        return false;
                }
                else if (other.GetValue() != null)
                    return false;

                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// {0} is replaced by the data contract name of T, giving each closed generic type its own
    /// contract name.
    /// </summary>
    [DataContract(Name = "TPVRof{0}")]
    public class TypePropertyValueRecord<T> : PropertyValueRecord, ITypePropertyValueRecord<T>
    {
        [DataMember]
        public T Value { get; set; }

        public override object Clone()
        {
            // NewInstance supplies the object so subclasses get a clone of their own type.
            // Metadata is then copied field by field.
            TypePropertyValueRecord<T> newRecord = NewInstance();
            newRecord.Timestamp = Timestamp;
            newRecord.User = User;
            newRecord.Device = Device;

            // A value implementing ICloneable is cloned through it. Otherwise the value is
            // assigned as is, which for a reference type shares the same instance.
            if(Value is ICloneable)
            {
                newRecord.Value = (T)(Value as ICloneable).Clone();
            }
            else
            {
                newRecord.Value = Value;
            }

            return newRecord;
        }

        protected virtual TypePropertyValueRecord<T> NewInstance()
        {
            return new TypePropertyValueRecord<T>();
        }

        public override object GetValue()
        {
            return Value;
        }
    }

    [DataContract]
    public class GeographyPropertyValueRecord : TypePropertyValueRecord<CYVIVEX.Service.DTO.V252.Geography>
    {
        /// <summary>
        /// Each subclass override returns its own type, so Clone preserves the concrete record
        /// type.
        /// </summary>
        protected override TypePropertyValueRecord<Geography> NewInstance()
        {
            return new GeographyPropertyValueRecord();
        }
    }
	
    [DataContract]
    public class GeoPropertyValueRecord : TypePropertyValueRecord<GeoData>
    {
        protected override TypePropertyValueRecord<GeoData> NewInstance()
        {
            return new GeoPropertyValueRecord();
        }
    }

    [DataContract]
    public class FileReferencePropertyValueRecord : TypePropertyValueRecord<FileReferenceData>
    {
        protected override TypePropertyValueRecord<FileReferenceData> NewInstance()
        {
            return new FileReferencePropertyValueRecord();
        }
    }

    [DataContract]
    public class GuidPropertyValueRecord : TypePropertyValueRecord<Guid>
    {
        protected override TypePropertyValueRecord<Guid> NewInstance()
        {
            return new GuidPropertyValueRecord();
        }
    }

	[DataContract]
	public class PngIconPropertyValueRecord : TypePropertyValueRecord<PngIconData>
	{
		protected override TypePropertyValueRecord<PngIconData> NewInstance()
		{
			return new PngIconPropertyValueRecord();
		}
	}
}
