/*
 * Defines a three-level status hierarchy (task, task owner, work package) in which each level adds
 * fields and copies, clones and compares only those, then defers to its base for the rest. Clone
 * calls the virtual GetNewInstance to make an object of the most derived type, then the overridden
 * CopyValuesFrom chain fills it in. Copying takes only the fields the source's interfaces expose,
 * so the fields it lacks keep their current values.
 */
using System;
using CYVIVEX.Library.Interfaces;


namespace CYVIVEX.MRO
{
    /// <summary>
    /// Inheritance of open and done task
    /// </summary>
	public class TaskStatus : ITaskStatus
	{
		///<summary>
		/// Gets or sets a value indicating whether this <see cref="TaskStatus"/> is locked.
		/// </summary>
		/// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
		public bool IsLocked { get; set; }

        ///<summary>
        /// gets/sets progress status
        ///</summary>
		public double Progress { get; set; }

        ///<summary>
        /// gets/sets tech status
        ///</summary>
        public double TechStatus { get; set; }

        ///<summary>
        /// Gets or sets the weight.
        ///</summary>
		public double Weight { get; set; }


        /// <summary>
        /// Each subclass overrides this factory, so the inherited Clone yields its own type without
        /// being overridden itself.
        /// </summary>
        protected virtual ITaskStatus GetNewInstance()
        {
            return new TaskStatus();
        }

        /// <summary>
        /// On a WorkPackageStatus, for example, this makes a new WorkPackageStatus, and the
        /// override chain copies all seven properties from this into it.
        /// </summary>
        public virtual IMROStatus Clone()
        {
            return GetNewInstance().CopyValuesFrom(this);
        }

        public virtual IMROStatus CopyValuesFrom(IMROStatus status)
        {
            // A source that is null or does not implement ITaskStatus copies nothing, and this
            // instance is returned unchanged.
            ITaskStatus tStatus = status as ITaskStatus;
            if (tStatus != null)
            {
                IsLocked = tStatus.IsLocked;
                Progress = tStatus.Progress;
                TechStatus = tStatus.TechStatus;
                Weight = tStatus.Weight;
            }
            // Returns this so that Clone can return the result of the copy directly.
            return this;
        }

        public override bool Equals(object obj)
        {
            ITaskStatus other = obj as ITaskStatus;
            if (other == null) return false;
            // Doubles are compared with ==, so values must match exactly, and a NaN in any of them
            // makes the objects unequal.
            return IsLocked == other.IsLocked && Progress == other.Progress && TechStatus == other.TechStatus && Weight == other.Weight;

        }

        public override int GetHashCode()
        {
            return ((((((unchecked(17 * 23) + IsLocked.GetHashCode()) * 23) + Progress.GetHashCode()) * 23) + TechStatus.GetHashCode()) * 23) + TechStatus.GetHashCode();
        }
	}

    public class TaskOwnerStatus : TaskStatus, ITaskOwnerStatus
    {
        ///<summary>
        /// gets/sets organisation status
        ///</summary>
        public double OrgaStatus { get; set; }

        protected override ITaskStatus GetNewInstance()
        {
            return new TaskOwnerStatus();
        }

        public override IMROStatus CopyValuesFrom(IMROStatus status)
        {
            // The base copy runs first, so the four task fields are copied even from a source that
            // is only an ITaskStatus. OrgaStatus is then taken only from an ITaskOwnerStatus.
            base.CopyValuesFrom(status);
            ITaskOwnerStatus tStatus = status as ITaskOwnerStatus;
            if (tStatus != null)
            {
                OrgaStatus = tStatus.OrgaStatus;
            }
            return this;
        }

        public override bool Equals(object obj)
        {
            ITaskOwnerStatus other = obj as ITaskOwnerStatus;
            if (other == null) return false;
            // Checks its own field cheaply before delegating to the base comparison of the four
            // shared fields.
            if (OrgaStatus != other.OrgaStatus) return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Extends the base hash with the same multiply-by-23-and-add step, using its own
            // field.
            return (base.GetHashCode()*23) + OrgaStatus.GetHashCode();
        }
    }

    public class WorkPackageStatus : TaskOwnerStatus, IWorkPackageStatus
    {
        ///<summary>
        /// gets/sets workpackage organisation status
        ///</summary>
        public double WPOrgaStatus { get; set; }

        ///<summary>
        /// gets/sets confirmation status
        ///</summary>
        public bool CanConfirm { get; set; }

        protected override ITaskStatus GetNewInstance()
        {
            return new WorkPackageStatus();
        }

        public override IMROStatus CopyValuesFrom(IMROStatus status)
        {
            // Chains through the TaskOwnerStatus and TaskStatus copies before copying the two work
            // package fields.
            base.CopyValuesFrom(status);
            IWorkPackageStatus tStatus = status as IWorkPackageStatus;
            if (tStatus != null)
            {
                WPOrgaStatus = tStatus.WPOrgaStatus;
                CanConfirm = tStatus.CanConfirm;
            }
            return this;
        }

        public override bool Equals(object obj)
        {
            IWorkPackageStatus other = obj as IWorkPackageStatus;
            if (other == null) return false;
            if (WPOrgaStatus != other.WPOrgaStatus) return false;
            if (CanConfirm != other.CanConfirm) return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Folds both work package fields into the inherited hash, one multiply-by-23 step
            // each.
            return ((base.GetHashCode() * 23) + WPOrgaStatus.GetHashCode()) * 23 + CanConfirm.GetHashCode();
        }

    }

}
