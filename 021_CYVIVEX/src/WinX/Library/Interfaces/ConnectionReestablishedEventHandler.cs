/*
 * Declares a callback without parameters for a connection that has been established again.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void ConnectionReestablishedEventHandler();
}
