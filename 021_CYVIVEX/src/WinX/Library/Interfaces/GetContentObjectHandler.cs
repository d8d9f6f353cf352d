/*
 * Declares four completion callbacks, one each for content levels, infrastructure objects, live
 * values and root objects. Each callback hands over its sender and a sync handler result.
 */
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Library.Interfaces
{
    #region Event handler definitions

    public delegate void GetContentLevelsTaskCompletedEventHandler(object sender, SyncHandlerResult e);
    public delegate void GetInfrastructureObjectsTaskCompletedEventHandler(object sender, SyncHandlerResult e);
    public delegate void GetLiveValuesTaskCompletedEventHandler(object sender, SyncHandlerResult e);
    public delegate void GetRootObjectsTaskCompletedEventHandler(object sender, SyncHandlerResult e);
    #endregion
}
