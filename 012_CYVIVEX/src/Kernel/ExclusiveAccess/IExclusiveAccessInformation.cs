/*
 * Exposes the target application that exclusive-access permission checks receive.
 */
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
    public interface IExclusiveAccessInformation
    {
        TargetApplication Application
        {
            get;
        }
    }
}
