/*
 * Declares the callback that reports whether the connection is alive after a change.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void ConnectionAliveStatusChangedHandler(object sender, bool connectionAlive);
}
