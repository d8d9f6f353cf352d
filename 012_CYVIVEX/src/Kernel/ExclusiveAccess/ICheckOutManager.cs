/*
 * Exclusive item check-out contract: check-out, release and revert attempts return success as
 * bool, check-out also outputs a status, and status and history are queryable.
 */
using System.Collections.Generic;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
    public interface ICheckOutManager
    {
        bool TryToCheckOut(IExclusiveAccessItem content, IObjectUpdateInformation info, out CheckOutStatus status);

        bool TryToRelease(IExclusiveAccessItem content, IObjectUpdateInformation info);

        CheckOutStatus GetStatus(IExclusiveAccessItem content);

        List<CheckOutHistoryItem> GetHistory(IExclusiveAccessItem content);

        bool TryToRevert(IExclusiveAccessItem content);

        void Terminate();
    }
}
