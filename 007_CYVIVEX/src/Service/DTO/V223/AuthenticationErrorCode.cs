/*
 * Login outcome codes; NoError is 0, later members count up 1 to 7, Unknown is -99.
 */
namespace CYVIVEX.Service.DTO.V223
{
    public enum AuthenticationErrorCode
    {
        Unknown = -99,
        NoError = 0, 
        InvalidLogin, 
        InvalidPassword, 
        InvalidSatellite, 
        LockedSatellite, 
        ServiceUnavailable, 
        ServiceInMaintenance, 
        InternalError
    }
}
