using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;

namespace CYVIVEX.Kernel.Transactions
{
	/// <summary>
	/// Collects items, and the children and owners those items pull in, into one batch, then writes
	/// the batch in a single database update with a limited retry on concurrency conflicts.
	/// </summary>
	public class DefaultTransactionManager : ITransactionManager
	{
		/// <summary>
		/// Total number of attempts, not extra retries: 2 means one first try and at most one retry
		/// after a concurrency conflict.
		/// </summary>
		const int MAX_RETRY_COUNT = 2;

		#region Environment handling
		protected CYVIVEXEnvironment Environment { get; set; }
		public DefaultTransactionManager(CYVIVEXEnvironment environment)
		{
			Environment = environment;
		}
		#endregion
		/// <summary>
		/// Items are unique across the manager's lifetime; AddUnique stops an item that is reached
		/// again through a reference cycle from being queued a second time.
		/// </summary>
		private CYVIVEXClassList<BaseClass> m_items = new CYVIVEXClassList<BaseClass>();
		protected virtual CYVIVEXClassList<BaseClass> Items { get { return m_items; } }
		/// <summary>
		/// Returns only the items newly added by this call, so an item already registered earlier
		/// is not reported again.
		/// </summary>
		public virtual CYVIVEXClassList<BaseClass> RegisterForUpdate(BaseClass newItem, IObjectUpdateInformation updateInformation = null)
		{
			CYVIVEXClassList<BaseClass> retVal = new CYVIVEXClassList<BaseClass>();			
			if (newItem == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 10500, this);
				return retVal;
			}
			//Do not add saved items more than once
			//this can happen if items have references to each other.
			//The updateinformation is still relevant to update references
			//to saved items and is therefore prepared for save.
			if (!newItem.IsSaved())
			{
				newItem.PrepareObjectForSave(updateInformation);
				if (AddToUpdateCollection(newItem))
					retVal.Add(newItem);
			}
			// Children are still walked for items that are already saved, because their update
			// information can still need to reach referenced children.
			CYVIVEXClassList<BaseClass> childs = AddChildItemsToUpdateOnSaveRecusive(newItem.ChildItemsToUpdateOnSave(), newItem.UpdateSession, updateInformation);
			retVal.AddRangeUnique(childs );

			CYVIVEXClassList<BaseClass> parents = new CYVIVEXClassList<BaseClass>();
			foreach (BaseClass parentItem in newItem.OwnerItemsToUpdateOnSave())
			{
				if (AddToUpdateCollection(parentItem))
				{
					parents.Add(parentItem);
					// Owners join the batch under the update session of the item that triggered
					// them; unlike children they are not prepared for save here.
					parentItem.SetExternalUpdateSession( newItem.UpdateSession);
					retVal.Add(parentItem);
				}
			}


			return retVal;
		}

		/// <summary>
		/// Recursion ends because AddToUpdateCollection returns false for an item already queued,
		/// which also breaks reference cycles among children.
		/// </summary>
		private CYVIVEXClassList<BaseClass> AddChildItemsToUpdateOnSaveRecusive(CYVIVEXClassList<BaseClass> items, CYVIVEXSession updateSession, IObjectUpdateInformation updateInformation)
		{
			CYVIVEXClassList<BaseClass> retVal = new CYVIVEXClassList<BaseClass>();
			if (items != null)
			{
				foreach (BaseClass childItem in items)
				{
					if (AddToUpdateCollection(childItem))
					{
						childItem.SetExternalUpdateSession(updateSession);
						childItem.PrepareObjectForSave(updateInformation);
						retVal.Add(childItem);
						retVal.AddRangeUnique(AddChildItemsToUpdateOnSaveRecusive(childItem.ChildItemsToUpdateOnSave(), updateSession, updateInformation));

					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Duplicates across the input items are merged, so an item shared by two inputs is
		/// returned once.
		/// </summary>
		public virtual CYVIVEXClassList<BaseClass> RegisterForUpdate(CYVIVEXClassList<BaseClass> newItems, IObjectUpdateInformation updateInformation = null)
		{
			CYVIVEXClassList<BaseClass> retVal = new CYVIVEXClassList<BaseClass>();
			if (newItems == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 10501, this);
				return retVal;
			}
			foreach (BaseClass item in newItems)
				retVal.AddRangeUnique(RegisterForUpdate(item, updateInformation));
			return retVal;
		}
		protected virtual bool AddToUpdateCollection(BaseClass newItem)
		{
			if (newItem == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 10521, this);
				return false;
			}
			return Items.AddUnique(newItem);
		}
		/// <summary>
		/// A single unsaved item that may not be saved blocks the whole batch; items that are
		/// already saved are not asked.
		/// </summary>
		public virtual bool UpdateAllowed()
		{
			foreach (BaseClass item in Items)
				if (!item.IsSaved() && !item.SaveAllowed())
					return false;
			return true;
		}
		/// <summary>
		/// Locks all cloned objects.
		/// It's supposed that only work which changes something will lock something.
		/// </summary>
		/// <returns></returns>
		protected virtual bool LockItems()
		{
			return true;
		}
		/// <summary>
		/// Unlock all items.
		/// </summary>
		/// <returns></returns>
		protected virtual bool UnLockItems()
		{
			return true;
		}

		public virtual bool ExecuteUpdate()
		{
			// An empty batch returns false and no update is attempted.
			if (Items.Count > 0 && UpdateAllowed() && LockItems())
			{
				bool retVal = false;
				CYVIVEXClassList<BaseClass> concurrencyErrors = null;
				// The loop stops on the first successful update or after MAX_RETRY_COUNT attempts.
				for (int retry = 0; !retVal && retry < MAX_RETRY_COUNT; retry++)
				{
					//items are already loaded in the first run, so not necessary
					if (concurrencyErrors != null && concurrencyErrors.Count > 0)
						//concurrencyError occured, reload updated items from DB
						concurrencyErrors.ForEach((item) => Environment.CYVIVEXDataFactory().ReloadRecord(item, true));

					List<Data.IUpdateRecordItem> list = new List<Data.IUpdateRecordItem>();
					string updateTrackingString = null;
					if (PerformanceTracker.Instance.Track)
						updateTrackingString = "ExecuteUpdate:";
					foreach (BaseClass item in Items)
					{
						if (PerformanceTracker.Instance.Track)
							updateTrackingString += " " + item.Name;
						// Each item is prepared again on every attempt, so its session and version
						// are stamped again after a reload.
						Data.IUpdateRecordItem recordItem = PrepareItemForUpdate(item);
						if (recordItem != null)
							list.Add(recordItem);
						
					}
					PerformanceTracker.PerformanceEntry updateEntry = null;
					if (PerformanceTracker.Instance.Track)
					{
						updateEntry = PerformanceTracker.Instance.CreatePerformanceEntry("DatabaseUpdate", updateTrackingString);
						updateEntry.StartTracking();
					}
					// concurrencyErrors is filled here and read at the top of the next attempt to
					// reload the conflicting records.
					retVal = Environment.DataFactory.UpdateRecords(list.ToArray(), out concurrencyErrors);
					foreach (Data.IUpdateRecordItem updateItem in list)
						//update database update information depending on update status
						updateItem.DataObject.SavingCompleted(retVal);
					if (PerformanceTracker.Instance.Track)
						updateEntry.FinishTracking();
				}
				// Unlock runs after the last attempt whether it succeeded or not.
				UnLockItems();
				return retVal;
			}
			return false;
		}

		

		/// <summary>
		/// Selects the correct UpdateRecordItem based on the correct 
		/// status of the item. This is the place to 
		/// configure internal state values by calling the stamp method.
		/// </summary>
		/// <param name="item">Item to prepare</param>
		/// <returns>IUpdateRecordItem or null</returns>
		protected virtual Data.IUpdateRecordItem PrepareItemForUpdate(BaseClass item)
		{
			try
			{
				// The delete kind is read before stamping, so stamping cannot change which kind of
				// delete is written.
				bool isShallowDelete = item.DeleteStatus == DeleteStatus.MarkedForShallowDeletion;
				//stamp states
				item.StampSessionAndVersionBeforeSaving();
				// A new instance that is already deleted falls through to null and is never
				// written.
				if (item.IsNewInstance)
				{
					if (!item.IsDeleted)
						return new BaseClassUpdateRecordItem(item, StatementType.Insert);
				}
				else
				{
					if (item.IsDeleted)
						return new BaseClassDeleteRecordItem(item, isShallowDelete);
					// An item with a clone source is written as a type change to the source's meta
					// class, not as a plain update.
					if (item.CloneSource == null)
						return new BaseClassUpdateRecordItem(item, StatementType.Update);
					else
						return new BaseClassUpdateTypeRecordItem(item, item.CloneSource.MetaClass);
				}

			}
			catch (Exception ex)
			{
				// Any failure while preparing drops the item from this attempt: it is logged and
				// null is returned.
				CYVIVEXKernel.LogException(1160, null, ex);
			}

			return null;
		}
	}
}
