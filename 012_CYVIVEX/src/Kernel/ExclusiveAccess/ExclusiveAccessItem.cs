using System;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
	/// <summary>
	/// Main object within the CYVIVEX.Kernel.ExclusiveAccess - model
	/// </summary>
    public class ExclusiveAccessItem : ContentClass, IBlockThrowDBException
    {
		/// <summary>
		/// Fixed identifier that every checkout record and checkout query is looked up by.
		/// </summary>
		public static Guid METACLASS_UID = new Guid("B36F3743-81C0-40F0-B70A-CB89A1095E1F");

        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment) { return environment?.CYVIVEXDataFactory()?.MetaClass(METACLASS_UID); }

        internal static bool IsSystemMetaClass(MetaClass metaClass) { return metaClass != null ? metaClass.UID.Equals(METACLASS_UID) : false; }

		/// <summary>
		/// Sets the Status value of the item to a unique value. This unique value is used to
		/// determine whether a object is checked out or not.
		/// </summary>
		/// <param name="reverted">If true the unique status is flipped the other way</param>
        public void SetUniqueStatus(bool reverted = false)
        {
            // Status becomes plus or minus the number of records for this owner, this one
            // included. For example, the third record released gives 3 and reverted gives -3. Any
            // value other than 0 drops it from the checked-out queries.
            if (Owner != null)
            {
				//Flip the sign if the object is released
				int releaseValue = reverted ? -1 : 1;
                Query query = Query.CreateTemporaryInstance(Environment, SystemMetaClass(Environment));
                //query must not be LoginRestricitve
                query.AddSearchCriterion<Guid>("OWNER", -1, Owner.UID, QuerySearchItemOperator.Equals, true);
                // The count is taken before this record is saved, so it includes the record only
                // if the record already exists in the database.
                Status = releaseValue * query.RecordCount();
			}
        }

		/// <summary>
		/// Sets the status of the item to the checked out value.
		/// </summary>
		public void SetStatusToCheckedOut()
		{
			Status = CheckOutManager.STATUS_CHECKED_OUT;
		}

		/// <summary>
		/// Returns true only for records that have never been saved.
		/// </summary>
		public virtual bool Block()
		{
			return IsNewInstance;
		}

		#region Owner/Login/Timestamp/Status

		/// <summary>
		/// Reference to locked content
		/// </summary>
		public virtual ContentClass Owner
		{
			get { return GetLinkedObject("OWNER") as ContentClass; }
			set { SetLinkedObject("OWNER", value); }
		}
		/// <summary>
		/// Retrieves the owner as an IExclusiveAccessItem or null if no owner assigned.
		/// </summary>
		/// <returns>IExclusiveAccessItem or null</returns>
		public virtual IExclusiveAccessItem GetOwner()
		{
			return Owner as IExclusiveAccessItem;
		}
		/// <summary>
		/// Sets the owner to a given IExclusiveAccessItem.
		/// </summary>
		/// <remarks>The implementation finds the object in database and uses the COntentClass
		/// for the owenr link!</remarks>
		/// <param name="owner">IExclusiveaccessItem or null</param>
		public virtual void SetOwner(IExclusiveAccessItem owner)
		{
			if (owner == null)
				Owner = null;
			else
			{
				ContentClass content = null;
				if (owner is ContentClass)
					content = (ContentClass)owner;
				else
					content = Environment.CYVIVEXDataFactory().ContentObject(owner.UID);
				Owner = content;
			}
		}
		/// <summary>
		/// Reference to owner of checkout.
		/// </summary>
		public virtual Login Login
		{
			get { return GetLinkedObject("LOGIN") as Login; }
			set { SetLinkedObject("LOGIN", value); }
		}
		/// <summary>
		/// Timestamp of the checkout operation
		/// </summary>
		public virtual DateTime CheckoutTS
		{
			get
			{
				BaseProperty property;
				if (TryGetProperty("CHECKOUT_TS", typeof(DateTime), out property))
					return ((Property<DateTime>)property).Value;
				// DateTime.MinValue stands for a missing property; the history copies it into the
				// nullable timestamps as a real value.
				return DateTime.MinValue;
			}
			set
			{
				BaseProperty property;
				if (TryGetProperty("CHECKOUT_TS", typeof(DateTime), out property))
					((Property<DateTime>)property).Value = value;
			}
		}
		/// <summary>
		/// Timestamp of the release operation
		/// </summary>
		public virtual DateTime ReleaseTS
		{
			get
			{
				BaseProperty property;
				if (TryGetProperty("RELEASE_TS", typeof(DateTime), out property))
					return ((Property<DateTime>)property).Value;
				return DateTime.MinValue;
			}
			set
			{
				BaseProperty property;
				if (TryGetProperty("RELEASE_TS", typeof(DateTime), out property))
					((Property<DateTime>)property).Value = value;
			}
		}
		/// <summary>
		/// Status info for the current invocation
		/// </summary>
		public virtual int Status
		{
			get
			{
				BaseProperty property;
				if (TryGetProperty("CHECKOUT_STATUS", typeof(int), out property))
					return ((Property<int>)property).Value;
				// -1 is returned when the property is missing; it is never equal to
				// STATUS_CHECKED_OUT, so such a record never counts as checked out.
				return -1;
			}
			protected set
			{
				BaseProperty property;
				if (TryGetProperty("CHECKOUT_STATUS", typeof(int), out property))
					((Property<int>)property).Value = value;
			}
		}
		#endregion
	}
}
