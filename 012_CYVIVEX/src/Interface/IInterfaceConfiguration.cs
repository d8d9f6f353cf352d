/*
 * Interface settings, exposing only whether handshaking is active.
 */
namespace CYVIVEX.Interface
{
    public interface IInterfaceConfiguration
    {
        bool HandshakingActive { get; }
    }
}
