/*
 * Device states with fixed numbers, from zero for undefined up to four for locked.
 */
namespace CYVIVEX.Content.ACM
{
    public enum DeviceStatus
    {
        Undefined = 0,
        Active = 1,
        TemporaryDisabled = 2,
        Disabled = 3,
        Locked = 4
    }
}
