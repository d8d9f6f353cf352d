using System;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Service.DTO.V470
{
	/// <summary>
	/// {0} becomes the type name of T in the contract name.
	/// </summary>
	[DataContract(Name="IdxVRIof{0}")]
	[Serializable]
	/// <summary>
	/// Class IndexValueRecordItem
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class IndexValueRecordItem<T>
	{
		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		/// <value>The index.</value>
		[DataMember]
		public int Index { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		[DataMember]
		public TypePropertyValueRecord<T> Value { get; set; }

		/// <summary>
		/// Flags whether this indexed value changed.
		/// </summary>
		[DataMember]
		public bool Updated { get; set; }
	}
}
