/*
 * Adds WPOrgaStatus and CanConfirm on top of the task owner status and carries both through
 * copying, equality and hashing, so two work package statuses match only when these fields agree
 * and the inherited comparison also succeeds.
 */
namespace CYVIVEX.WinX.MRO
{
    #region Using

    using System;

    using CYVIVEX.WinX.Library.Interfaces;

    #endregion

    public class WorkPackageStatus : TaskOwnerStatus, IWorkPackageStatus
    {
        public double WPOrgaStatus { get; set; }

        public bool CanConfirm { get; set; }

        protected override ITaskStatus GetNewInstance()
        {
            return new WorkPackageStatus();
        }

        public override IMROStatus CopyValuesFrom(IMROStatus status)
        {
            base.CopyValuesFrom(status);
            // The two work package fields are copied only from an IWorkPackageStatus source; any
            // other status fills just the inherited values.
            var workPackageStatus = status as IWorkPackageStatus;
            if (workPackageStatus != null)
            {
                this.WPOrgaStatus = workPackageStatus.WPOrgaStatus;
                this.CanConfirm = workPackageStatus.CanConfirm;
            }
            return this;
        }

        public override bool Equals(object obj)
        {
            var workPackageStatus = obj as IWorkPackageStatus;
            // Any object that is not an IWorkPackageStatus is unequal, even a task owner status
            // with the same inherited values.
            if (workPackageStatus == null) return false;
            if (this.WPOrgaStatus != workPackageStatus.WPOrgaStatus) return false;
            if (this.CanConfirm != workPackageStatus.CanConfirm) return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            hash = (hash * 23) + this.WPOrgaStatus.GetHashCode();
            hash = (hash * 23) + this.CanConfirm.GetHashCode();
            return hash;
        }
    }
}
