/*
 * Extends the task status with a numeric OrgaStatus and includes that value in copying, equality
 * and hashing, handling the base values first and then the added field.
 */
namespace CYVIVEX.WinX.MRO
{
    #region Using

    using System;
    using System.Threading.Tasks;

    using CYVIVEX.WinX.Library.Interfaces;

    #endregion

    public class TaskOwnerStatus : TaskStatus, ITaskOwnerStatus
    {
        public double OrgaStatus { get; set; }

        protected override ITaskStatus GetNewInstance()
        {
            return new TaskOwnerStatus();
        }

        /// <summary>
        /// Base values are copied first; OrgaStatus is taken only when the source is an
        /// ITaskOwnerStatus, otherwise it keeps its current value.
        /// </summary>
        public override IMROStatus CopyValuesFrom(IMROStatus status)
        {
            base.CopyValuesFrom(status);
            var taskStatus = status as ITaskOwnerStatus;
            if (taskStatus != null) this.OrgaStatus = taskStatus.OrgaStatus;
            return this;
        }

        public override bool Equals(object obj)
        {
            var taskStatus = obj as ITaskOwnerStatus;
            if (taskStatus == null) return false;
            if (this.OrgaStatus != taskStatus.OrgaStatus) return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            hash = (hash * 23) + this.OrgaStatus.GetHashCode();
            return hash;
        }
    }
}
