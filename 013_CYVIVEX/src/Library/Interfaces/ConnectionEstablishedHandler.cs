/*
 * Handler for an established connection, receiving only the sender.
 */
namespace CYVIVEX.Library.Interfaces
{
    public delegate void ConnectionEstablishedHandler(object sender);
}
