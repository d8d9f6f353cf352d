/*
 * Parameterless handler for a lost connection; no sender is passed.
 */
namespace CYVIVEX.Library.Interfaces
{
    public delegate void ConnectionLostEventHandler();
}
