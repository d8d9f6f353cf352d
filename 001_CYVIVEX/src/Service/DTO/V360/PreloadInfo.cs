using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V350;

namespace CYVIVEX.Service.DTO.V360
{
    /// <summary>
    /// Preloading of one view item into the view cache.
    /// </summary>
    [DataContract]
    public class PreloadViewItemInfo : ViewCacheInfoItem
    {
        /// <summary>
        /// False when the view item cannot preload for the cache state.
        /// </summary>
        [DataMember]
        public bool SupportsPreloading { get; set; }
    }

    /// <summary>
    /// Loading of the hierarchy below one root object into the view cache.
    /// </summary>
    [DataContract]
    public class PreloadRootInfo : ViewCacheInfoItem
    {
    }

    /// <summary>
    /// Loading of the hierarchy below one infrastructure object into the view cache.
    /// </summary>
    [DataContract]
    public class PreloadInfrastructureInfo : ViewCacheInfoItem
    {
    }
}
