/*
 * Content-levels result with the starting UID and branch flag, named as in GetContentLevelsTask,
 * plus a delta of results.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class SyncHandlerGetContentLevelsResult : SyncHandlerResult
    {
        public Guid StartingPoint { get; set; }

        public IServiceContentLevelDelta Results { get; set; }

        public bool IsBranchDownload { get; set; }
    }
}
