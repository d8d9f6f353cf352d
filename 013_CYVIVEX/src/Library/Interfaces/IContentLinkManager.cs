/*
 * Declares a manager that links a source content object to a target property. A reference is made
 * active with a source description and an optional scan mode, then stopped, continued or
 * cancelled. It can be queried per target property id, and changes are raised through Changed.
 */
using System;

namespace CYVIVEX.Library.Interfaces
{
    public interface IContentLinkManager
    {
        event EventHandler Changed;

        void SetReferenceActive(Guid sourceId, string sourceDescription, string targetPropertyId, bool scanMode = false);

        void Stop(bool cancel = false);

        void Continue();

        void Cancel();

        bool TryGetReference(out Guid sourceReference, out string targetPropertyId, Guid validTargetReference);
        bool GetIsActiveState(string targetPropertyId = null);
        bool IsActive { get; }

        bool CanBeContinued(string targetPropertyId = null);

        void SetFoundTargetId(Guid? foundReference);

        string ActiveTargetPropertyId { get; }

        void Deinitialize();

        void Initialize();
    }
}
