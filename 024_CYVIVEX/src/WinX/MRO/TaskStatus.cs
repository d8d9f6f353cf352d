/*
 * A plain mutable status that holds lock state, progress, technical status and weight, with
 * equality based on those values. Clone calls the overridable GetNewInstance and then
 * CopyValuesFrom, so a subclass that overrides the factory gets clones of its own type.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.MRO
{
    public class TaskStatus : ITaskStatus
    {
        #region IMROStatus Members

        public bool IsLocked
        {
            get;
            set;
        }

        public double Progress
        {
            get;
            set;
        }

        public double TechStatus
        {
            get;
            set;
        }

        public double Weight
        {
            get;
            set;
        }

        /// <summary>
        /// Factory hook used by Clone; a subclass that doesn't override it gets clones of the base
        /// TaskStatus type.
        /// </summary>
        protected virtual ITaskStatus GetNewInstance()
        {
            return new TaskStatus();
        }

        public virtual IMROStatus Clone()
        {
            return this.GetNewInstance().CopyValuesFrom(this);
        }

        /// <summary>
        /// Copies only when the argument is an ITaskStatus; any other IMROStatus, or null, leaves
        /// this object untouched. Returns this in both cases, which lets Clone chain the call.
        /// </summary>
        public virtual IMROStatus CopyValuesFrom(IMROStatus status)
        {
            var taskStatus = status as ITaskStatus;
            if (taskStatus != null)
            {
                this.IsLocked = taskStatus.IsLocked;
                this.Progress = taskStatus.Progress;
                this.TechStatus = taskStatus.TechStatus;
                this.Weight = taskStatus.Weight;
            }
            return this;
        }

        #endregion



        /// <summary>
        /// Accepts any ITaskStatus implementation, not only this class, and compares the doubles
        /// with exact ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            var status = obj as ITaskStatus;
            if (status == null) return false;

            return (
                this.IsLocked == status.IsLocked &&
                this.Progress == status.Progress &&
                this.TechStatus == status.TechStatus &&
                this.Weight == status.Weight
            );
        }

        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // A multiply-by-23-and-add combination seeded with 17; unchecked lets large
                // products wrap instead of throwing.
                int hash = 17;
                hash = hash * 23 + this.IsLocked.GetHashCode();
                hash = hash * 23 + this.Progress.GetHashCode();
                hash = hash * 23 + this.TechStatus.GetHashCode();
                hash = hash * 23 + this.TechStatus.GetHashCode();
                return hash;
            }
        }
    }
}
