/*
 * Posts busy tokens keyed by Guid with a description, removes them by Guid, or clears.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.Progress
{
    using System;

    public interface IProgress
    {
        void PostBusyToken(Guid id, string description);

        void RemoveBusyToken(Guid id);

        void Clear();
    }
}
