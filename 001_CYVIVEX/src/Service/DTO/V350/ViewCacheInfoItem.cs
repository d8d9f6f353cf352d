using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V350
{
    /// <summary>
    /// Information item about the view cache (base of the V360 data pool information): one loading
    /// step with its time span and the number of cache entries it added.
    /// </summary>
    [DataContract]
    public class ViewCacheInfoItem
    {
        /// <summary>
        /// The object the step loaded (server side only).
        /// </summary>
        [IgnoreDataMember]
        public CYVIVEX.Kernel.IBaseClass Item { get; set; }

        [DataMember]
        public DateTime? Started { get; set; }

        [DataMember]
        public DateTime? Finished { get; set; }

        /// <summary>
        /// Number of cache entries the step added
        /// </summary>
        [DataMember]
        public int Items { get; set; }
    }
}
