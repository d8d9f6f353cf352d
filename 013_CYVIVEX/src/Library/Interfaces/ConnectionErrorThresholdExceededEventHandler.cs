/*
 * Parameterless handler for the connection error threshold exceeded event.
 */
namespace CYVIVEX.Library.Interfaces
{
    public delegate void ConnectionErrorThresholdExceededEventHandler();
}
