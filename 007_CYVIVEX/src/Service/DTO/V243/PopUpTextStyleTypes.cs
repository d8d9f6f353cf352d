/*
 * Pop-up severities in steps of ten, Notification 0 up to Emergency 30.
 */
namespace CYVIVEX.Service.DTO.V243
{
    public enum PopUpTextStyleTypes
    {
        Notification = 0, ImportantInformation = 10, Failure = 20, Emergency = 30
    }
}
