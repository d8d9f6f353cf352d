/*
 * Remote support user status; Available is 0 and therefore the default.
 */
namespace CYVIVEX.Library.Enum
{
    public enum RemoteSupportUserStatus
    {
        Available = 0,
        Busy = 1
    }
}
