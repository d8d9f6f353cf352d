/*
 * Parameterless handler for a reestablished connection, with no sender or arguments.
 */
namespace CYVIVEX.Library.Interfaces
{
    public delegate void ConnectionReestablishedEventHandler();
}
