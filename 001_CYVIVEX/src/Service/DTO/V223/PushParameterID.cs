namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// Describes the origin of the push notification
    /// </summary>
    public enum PushParameterID
    {

        /// <summary>
        /// Client application identifier
        /// </summary>
        Application = 0,

        /// <summary>
        /// Client context (overlay) identifier
        /// </summary>
        Context = 1,

        /// <summary>
        /// Actual position (if the client has sent a location event before)
        /// </summary>
        CurrentLocation = 2,

        /// <summary>
        /// Login of the sender's session.
        /// </summary>
        Login = 3,

        /// <summary>
        /// Persistent name of sender's satellite
        /// </summary>
        Satellite = 4,

        /// <summary>
        /// The sender's location, as the geo criteria name CurrentLocation.
        /// </summary>
        Geo = CurrentLocation
    }
}
