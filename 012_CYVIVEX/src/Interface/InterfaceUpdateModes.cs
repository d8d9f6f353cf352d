/*
 * Directions and kinds of interface updates; Undefined is -1, so Export is zero, the default
 * value.
 */
namespace CYVIVEX.Interface
{
    public enum InterfaceUpdateModes
    {
        Undefined = -1,
        Export = 0,
        Import,
        ReadFromExternal,
        WriteToExternal,
        Dispatch,
        PollFromExternal,
        ResetProxy
    }
}
