/*
 * Serializable user name and password pair whose equality and hash both use the two fields.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V260
{
	[DataContract]
	public partial class CredentialInformation : ICredentialInformation
	{
		[DataMember]
		public string UserName { get; set; }
		[DataMember]
		public string Password { get; set; }

		public override bool Equals (object obj)
		{
			var other = obj as CredentialInformation;
			if (other == null)
				return false;

			// String == compares ordinally and treats two nulls as equal.
			return this.UserName == other.UserName &&
				this.Password == other.Password;
		}

		public override int GetHashCode ()
		{
			unchecked {
				int prime = 19;
				int init = 17;
				int code = init;

				// Null fields add 0, so two null fields give 17*19*19 = 6137. Equal objects always
				// get equal codes.
				code *= prime;
				code += (UserName != null ? UserName.GetHashCode () : 0);

				code *= prime;
				code += (Password != null ? Password.GetHashCode () : 0);

				return code;
			}
		}
	}
}
