namespace CYVIVEX.Service.DTO.V240
{
    /// <summary>
    /// Adds interfaces to properties that contain group rights of contexts (satellite and login) 
    /// </summary>
    public interface IRightsRestrictable
    {
        /// <summary>
        /// The origin group right item
        /// </summary>
        GroupRight[] InternalGroupRights { get; set; }

        /// <summary>
        /// The group right
        /// </summary>
        int? GroupRight { get; set; }
    }


}
