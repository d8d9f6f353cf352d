/*
 * Extends the V223 authentication result with a display name, an optional Picture Guid and error
 * text, all serialized as data members.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.Service.DTO.V260
{
	[DataContract]
	public class AuthenticationResult : V223.AuthenticationResult
	{
		[DataMember]
		public string DisplayName { get; set; }

		[DataMember]
		public Guid? Picture { get; set; }

		[DataMember]
		public string ErrorInformation { get; set; }
	}
}
