namespace CYVIVEX.Service
{
    /// <summary>
    /// The error codes an authentication answers with (see USAM_V220.DetermineErrorCode); the values are those the
    /// clients read as AuthenticationErrorCode.
    /// </summary>
    public enum ServiceDataErrorCode
    {
        Authentication_HiddenResultCode = -99,
        Authentication_OK = 0,
        Authentication_ERROR_LoginNotFound = 1,
        Authentication_ERROR_PasswordProtectionFailed = 2,
        Authentication_ERROR_SatelliteNotFound = 3,
        Authentication_ERROR_SatelliteBlocked = 4,
        Authentication_ERROR_InternalError = 7,
        Authentication_HEADER_UnkownAuthenticationType = 8
    }
}
