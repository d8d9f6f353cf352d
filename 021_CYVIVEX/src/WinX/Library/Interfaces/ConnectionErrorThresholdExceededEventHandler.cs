/*
 * Declares a callback without parameters for when connection errors exceed their threshold.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void ConnectionErrorThresholdExceededEventHandler();
}
