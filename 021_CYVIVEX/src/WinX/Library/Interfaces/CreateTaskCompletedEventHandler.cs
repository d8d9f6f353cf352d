/*
 * Declares the callback that hands over a sync handler result when creation has completed.
 */
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public delegate void CreateTaskCompletedEventHandler(object sender, SyncHandlerResult e);
}
