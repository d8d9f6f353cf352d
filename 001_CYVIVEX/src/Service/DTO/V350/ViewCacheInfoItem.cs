using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V350
{
    /// <summary>
    /// Information item about the view cache (base of the V360 data pool information).
    /// </summary>
    [DataContract]
    public class ViewCacheInfoItem
    {
    }
}
