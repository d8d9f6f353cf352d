/*
 * Declares the callback for an established connection, which passes only its sender.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void ConnectionEstablishedHandler(object sender);
}
