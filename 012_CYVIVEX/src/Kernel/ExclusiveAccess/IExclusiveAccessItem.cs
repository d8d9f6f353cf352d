/*
 * Identified item deciding from access information whether check-out or release is allowed.
 */
using System;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
    public interface IExclusiveAccessItem
    {
        Guid UID { get; }

        bool CheckOutAllowed(IExclusiveAccessInformation info);

        bool ReleaseAllowed(IExclusiveAccessInformation info);
    }
}
