/*
 * States of a call; Idle has value 0 and is therefore the default.
 */
namespace CYVIVEX.Library.Enum
{
    public enum CallStateType
    {
        Idle,
        Active,
        HangingUp,
        LocalRinging,
        RemoteRinging,
        EstablishIncoming,
        EstablishOutgoing
    }
}
