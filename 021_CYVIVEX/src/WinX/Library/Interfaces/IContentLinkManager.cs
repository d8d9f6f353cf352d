/*
 * Declares a manager for linking content. A reference from a source to a target property is set
 * active, and can then be stopped, continued or cancelled. A found target ID is recorded, and
 * Changed signals each change.
 */
using System;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IContentLinkManager
    {
        event System.EventHandler Changed;

        void SetReferenceActive(Guid sourceId, string sourceDescription, string targetPropertyId, bool scanMode = false);
        void Stop(bool cancel = false);
        void Continue();
        void Cancel();

        /// <summary>
        /// Outputs the source reference and the target property ID that belong to the given valid
        /// target.
        /// </summary>
        bool TryGetReference(out Guid sourceReference, out string targetPropertyId, Guid validTargetReference);

        bool GetIsActiveState(string targetPropertyId = null);
        bool IsActive { get; }
        bool CanBeContinued(string targetPropertyId = null);
        void SetFoundTargetId(Guid foundReference);

        string ActiveTargetPropertyId { get; }
    }
}
