using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V350;

namespace CYVIVEX.Service.DTO.V360
{
	/// <summary>
	/// Class DataPoolInfo
	/// </summary>
	[DataContract]
	public class DataPoolInfo : ViewCacheInfoItem
	{
	}
}
