using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Service.DTO.V260
{
    /// <summary>
    /// Server half of the V260 content (the other half is linked from the client contracts): on the
    /// server its IRightsRestrictable is the V240 one, which also holds the origin group rights.
    /// </summary>
    public partial class CyvivexContent
    {
        /// <summary>
        /// The origin group right items; not sent, like the property values' ones.
        /// </summary>
        public virtual GroupRight[] InternalGroupRights { get; set; }

        /// <summary>
        /// The client operating systems the content is valid for (null or containing NONE: all); not sent.
        /// </summary>
        public virtual CYVIVEX.Service.DTO.V220.OSTypes[] InternalOSTypes { get; set; }
    }
}
