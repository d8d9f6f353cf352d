namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// Result of a authentication attempt
    /// </summary>
    public enum AuthenticationErrorCode
    {
        /// <summary>
        /// Something unexpedted oocured
        /// </summary>
        Unknown = -99,

        /// <summary>
        /// No error occoured, the rest of the result reflects the user identity
        /// </summary>
        NoError = 0,

        /// <summary>
        /// Login could not be found
        /// </summary>
        InvalidLogin = 1,

        /// <summary>
        /// User's password is incorrect
        /// </summary>
        InvalidPassword = 2,

        /// <summary>
        /// Satellite could not be found
        /// </summary>
        InvalidSatellite = 3,

        /// <summary>
        /// Satellite is locked by administrator
        /// </summary>
        LockedSatellite = 4,

        /// <summary>
        /// Service is currently unavailable
        /// </summary>
        ServiceUnavailable = 5,

        /// <summary>
        /// Service in is mantenenace mode (i.e. preparing an update)
        /// Use this error to show an appropriate message to the user
        /// </summary>
        ServiceInMaintenance = 6,

        /// <summary>
        /// Internal server error
        /// </summary>
        InternalError = 7,

        /// <summary>
        /// Information is missing
        /// </summary>
        MissingCredentials = 8,

        /// <summary>
        /// The single sign-on token names an application or context that does not exist.
        /// </summary>
        SSO_WRONG_CONTEXT = 9,

        /// <summary>
        /// The context has no processor for the single sign-on token.
        /// </summary>
        SSO_NO_PROCESSOR = 10,

        AUTHENTICATION_SUCCESSFUL = NoError

    }
}
