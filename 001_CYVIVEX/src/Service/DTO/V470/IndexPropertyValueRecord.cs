using System;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Service.DTO.V470
{
    using CYVIVEX.Kernel.Content.Service;

    /// <summary>
    /// WCF replaces {0} with the generic argument's type name, so each T gets its own contract
    /// name.
    /// </summary>
    [DataContract(Name="IdxPVRof{0}")]
	[Serializable]
	/// <summary>
	/// Class IndexedPropertyValueRecord
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class IndexPropertyValueRecord<T> : PropertyValueRecord
	{
		/// <summary>
		/// Gets or sets the values.
		/// </summary>
		/// <value>The values.</value>
		[DataMember]
		public IndexValueRecordItem<T>[] Values { get; set; }
		/// <summary>
		/// Marks the record as first available with service version V470.
		/// </summary>
		internal override ServiceVersions SupportedSince
		{
			get { return ServiceVersions.V470; }
		}
		/// <summary>
		/// Copies the record; each item gets a clone of its value record.
		/// </summary>
		public override object Clone()
		{
			return new IndexPropertyValueRecord<T>
			{
				Timestamp = Timestamp,
				User = User,
				Device = Device,
				Values = Values == null ? null : Array.ConvertAll(Values, v => v == null ? null : new IndexValueRecordItem<T> { Index = v.Index, Updated = v.Updated, Value = v.Value == null ? null : (TypePropertyValueRecord<T>)v.Value.Clone() })
			};
		}
	}
}
