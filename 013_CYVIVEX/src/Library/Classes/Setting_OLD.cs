/*
 * Data-contract record of a name, a language and a web-service string; each member is marked so
 * DataContractSerializer includes it.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Library.Classes
{
	[DataContract]
	[KnownType(typeof(Setting_OLD))]
	public class Setting_OLD
	{
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string Language { get; set; }
		[DataMember]
		public string WebService { get; set; }
	}
}
