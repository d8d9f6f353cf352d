/*
 * Whether interface handshaking is switched off or on.
 */
namespace CYVIVEX.Interface
{
    public enum HandshakeModes
    {
        Disabled,
        Enabled
    }
}
