/*
 * Base result for the sync handler tasks: a task Id and an Error that stays null unless set.
 */
using System;

namespace CYVIVEX.WinX.Library.Classes
{
    public class SyncHandlerResult
    {
        public Guid TaskId { get; set; }

        public Exception Error { get; set; }
    }
}
