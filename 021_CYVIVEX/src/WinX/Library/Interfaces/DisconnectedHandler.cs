/*
 * Declares the disconnect callback, which passes only its sender.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void DisconnectedHandler(object sender);
}
