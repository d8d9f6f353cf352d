using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V360
{
	/// <summary>
	/// Login profile data returned with any error information from ErrorContainer.
	/// </summary>
	[DataContract]
	public class LoginDetails : ErrorContainer
	{
		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		/// <value>The ID.</value>
		[DataMember]
		public Guid? ID { get; set; }

		[DataMember]
		public string LoginName { get; set; }

		[DataMember]
		public string[] DisplayStrings { get; set; }

		/// <summary>
		/// Raw image bytes, serialized as a base64 string in JSON.
		/// </summary>
		[DataMember]
		public byte[] Image { get; set; }
	}
}
