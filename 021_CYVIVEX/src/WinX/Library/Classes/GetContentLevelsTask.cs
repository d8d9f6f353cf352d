/*
 * Content-levels request task. A new random Id and the GetContentLevelsTask type are fixed at
 * construction. Callers then fill in the starting UID, the parent and child depths, already known
 * content and a branch-download flag.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;

namespace CYVIVEX.WinX.Library.Classes
{
    public class GetContentLevelsTask : TaskInfo
    {
        public GetContentLevelsTask(TaskStatusHandler callback = null)
            : base(Guid.NewGuid(), TaskType.GetContentLevelsTask, callback)
        {
        }

        #region Properties

        public Guid StartingPoint { get; set; }

        /// <summary>
        /// Depths are plain ints with no range check here.
        /// </summary>
        public int ParentDepth { get; set; }

        public int ChildDepth { get; set; }

        public IServiceContentLevelDelta KnownContent { get; set; }

        public bool IsBranchDownload { get; set; }

        #endregion
    }
}
