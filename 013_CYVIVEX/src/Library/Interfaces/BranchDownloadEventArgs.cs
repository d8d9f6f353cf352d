/*
 * Carries a branch download's root content item, an optional error exception and a file logger as
 * settable properties.
 */
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.Library.Interfaces
{
    public class BranchDownloadEventArgs
    {
        public IWinXContent RootContent
        {
            get;set;
        }

        public System.Exception Error
        {
            get;
            set;
        }

        public FileLogger FileLogger
        {
            get;
            set;
        }
    }
}
