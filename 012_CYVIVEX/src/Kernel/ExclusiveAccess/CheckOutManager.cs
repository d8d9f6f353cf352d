using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Reflection;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
	/// <summary>
	/// Manager class for checkout processes.
	/// </summary>
    public class CheckOutManager : ICheckOutManager
    {
		#region Declarations
		/// <summary>
		/// Lower limit for the cache refresh interval, in milliseconds: 30 * 1000 = 30 seconds.
		/// </summary>
		const int MIN_TIMER = 30 * 1000;
		/// <summary>
		/// Status, which shows that an item has occupied excusive access.
		/// </summary>
		public const int STATUS_CHECKED_OUT = 0;

        /// <summary>
        /// Maps content UID to its active checkout; the field is replaced as a whole under
        /// cacheLock whenever the cache is reloaded.
        /// </summary>
        private Dictionary<Guid, CheckOutStatus> m_cache;
		private Timer m_timer;
		private object cacheLock = new object();
		#endregion

		#region Constructor/Destructor
		/// <summary>
		/// Constructor for the CheckOutManager.
		/// </summary>
		/// <param name="environment">Not null! - CYVIVEX environment used for all database staff.</param>
		/// <param name="updateInverval">Update interval in milliseconds - default is 30 seconds</param>
        public CheckOutManager(CYVIVEXEnvironment environment, int updateInverval = MIN_TIMER)
        {
            Environment = environment ?? throw new ArgumentNullException("Environment must not be null!");
			Environment.ActiveSessionTerminated += Environment_ActiveSessionTerminated;
			m_timer = new Timer();
			// Smaller values are raised to the minimum, for example 5000 becomes 30000.
			m_timer.Interval = Math.Max(MIN_TIMER, updateInverval);
			m_timer.Elapsed += Timer_Elapsed;
			// The cache is filled once before the timer starts, so the dictionary exists before
			// GetStatus is first called.
			LoadCache();

			m_timer.Enabled = true;
        }
		~CheckOutManager()
		{
			Terminate();
		}
		#endregion
		#region Environment management
		private void Environment_ActiveSessionTerminated(IUBIKSession sender)
		{
			//Do not update anymore
			Terminate();
		}
		/// <summary>
		/// Terminates the checkout manager. After this action is completed,
		/// the checkout manager is not listening for any changes any more.
		/// Also the internal timer is disposed.
		/// 
		/// This method is also called implicit when the containing environment
		/// is terminated.
		/// </summary>
		public void Terminate()
		{
			// Repeated calls are allowed; the null check makes the second and later calls do
			// nothing.
			if(m_timer != null)
			{
				m_timer.Enabled = false;
				m_timer.Dispose();
				m_timer = null;
			}
		}

		/// <summary>
		/// Internal environment of the checkout manager for all database actions
		/// </summary>
		protected CYVIVEXEnvironment Environment { get; private set; }
		#endregion
		#region Query and cache management

		/// <summary>
		/// Callback method of the timer, when the timer needs to run.
		/// 
		/// This method calls LoadCache.
		/// </summary>
		/// <param name="sender">source of the call</param>
		/// <param name="e">arguments</param>
		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			LoadCache();
		}
		/// <summary>
		/// Query all checkout states and put them into cache - overrides existing cache.
		/// </summary>
        protected virtual void LoadCache()
        {
            // Reloads every active checkout, across all logins, and replaces the whole cache.
            Query query = Query.CreateTemporaryInstance(Environment, ExclusiveAccessItem.SystemMetaClass(Environment));
            //query must not be LoginRestricitve
            query.AddSearchCriterion<int>("CHECKOUT_STATUS", -1, STATUS_CHECKED_OUT, QuerySearchItemOperator.Equals, true);
            CYVIVEXClassList<BaseClass> result = query.Evaluate();
            lock (cacheLock)
            {
                // A new dictionary is built inside the lock, so readers never see a half-filled
                // cache.
                m_cache = new Dictionary<Guid, CheckOutStatus>();
                if (result != null)
                    foreach (ExclusiveAccessItem item in result.OfType<ExclusiveAccessItem>())
                    {
                        IExclusiveAccessItem owner = item.GetOwner();
                        // Records whose owner cannot be resolved are skipped; when an owner has
                        // several active records, the first one returned wins.
                        if (owner != null)
                            if (!m_cache.ContainsKey(owner.UID))
                                m_cache.Add(owner.UID, ConvertToCheckOutStatus(item));
                    }

            }
        }
		/// <summary>
		/// Converts a database item to a checkout status
		/// </summary>
		/// <param name="item">database item</param>
		/// <returns>CheckOutStatus instance or null</returns>
		private CheckOutStatus ConvertToCheckOutStatus(ExclusiveAccessItem item)
		{
			if (item != null)
				return new CheckOutStatus()
				{
					CheckedOut = item.Status == STATUS_CHECKED_OUT,
					CheckedOutBy = item.Login,
					CheckedOutTS = item.CheckoutTS,
                    Content = item.GetOwner(),
					DatabaseItem = item
				};
			return null;
		}
		#endregion
		#region CheckOutManager interface

		/// <summary>
		/// Try to check out an object. 
		/// </summary>
		/// <param name="content"></param>
		/// <param name="info"></param>
		/// <param name="status"></param>
		/// <returns></returns>
        public virtual bool TryToCheckOut(IExclusiveAccessItem content, IObjectUpdateInformation info, out CheckOutStatus status)
        {
            status = null;
            bool retVal = false;
            // When the item refuses checkout, status is still loaded from the database below so
            // the caller can see who holds it.
            if (content != null && content.CheckOutAllowed(ConvertToExclusiveAccessInfo(info)))
            {
                status = GetStatus(content);
                // An existing cached checkout, whoever holds it, makes the call return false with
                // that status.
                if(status == null)
                {
                    // The login comes from the update session if there is one, otherwise from the
                    // current session, and may still be null.
                    Login login = info?.UpdateSession?.Login;
                    if (login == null)
                        login = Environment.CurrentSession()?.Login;
                    status = InternalCheckOut(content, login);
                    retVal = status != null;
                    if (!retVal)
                        status = LoadStatusFromDB(content);

                }
            }
			if (status == null)
				status = LoadStatusFromDB(content);
			return retVal;
        }
		/// <summary>
		/// Internal method for checking out a status. The passed login can be null.
		/// </summary>
		/// <param name="content">Exclusive access item, must not be null!</param>
		/// <param name="login">Login, maybe not null</param>
		/// <returns>Status or null</returns>
		private CheckOutStatus InternalCheckOut(IExclusiveAccessItem content, Login login)
		{
			// Creates a new checkout record; a save that fails is treated as a concurrency
			// conflict.
			ExclusiveAccessItem record = ExclusiveAccessItem.SystemMetaClass(Environment).CreateNewInstance(null, true) as ExclusiveAccessItem;
			if (record != null)
			{
				record.SetOwner(content);
				record.Login = login;
				record.SetStatusToCheckedOut();
				record.CheckoutTS = DateTime.Now;
				if (record.Save())
				{
					CheckOutStatus retVal = ConvertToCheckOutStatus(record);
					lock (cacheLock)
					{
						// A cache entry added in the meantime, for example by a timer reload, is
						// kept rather than overwritten.
						if (!m_cache.ContainsKey(content.UID))
							m_cache.Add(content.UID, retVal);
					}
					return retVal;
				}
				else
				{
					CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), 22010, this, $"Checkout Concurrency conflict detected for {content.UID}");
					record.RevertUnsavedChanges();
				}
			}
			return null;
		}

		public virtual bool TryToRelease(IExclusiveAccessItem content, IObjectUpdateInformation info)
        {
			// Both the item's own permission check and the database update must succeed.
			return content != null && content.ReleaseAllowed(ConvertToExclusiveAccessInfo(info)) && InternalRelease(content, false);
        }
		/// <summary>
		/// Internal release method 
		/// </summary>
		/// <param name="content">Content</param>
		/// <param name="reverted">True, if the release is a result of a reversion of an checked out object</param>
		/// <returns>True on sucess</returns>
		private bool InternalRelease(IExclusiveAccessItem content, bool reverted)
		{
			if (content != null)
			{
				CheckOutStatus status = GetStatus(content);
				// Falls back to the database when the cache has not caught up with a checkout made
				// elsewhere.
				if (status == null)
					status = LoadStatusFromDB(content);
				if (status != null)
				{
					// A revert does not set ReleaseTS, so history shows reverted checkouts as
					// never released.
					if (!reverted)
						status.DatabaseItem.ReleaseTS = DateTime.Now;
					//Flip status to indicate that checkout has ended
					status.DatabaseItem.SetUniqueStatus(reverted);
					if (status.DatabaseItem.Save())
					{
						lock (cacheLock)
						{
							if (m_cache.ContainsKey(content.UID))
								m_cache.Remove(content.UID);
						}
						return true;
					}
					else
						status.DatabaseItem.RevertUnsavedChanges();
				}

			}
			return false;
		}
		/// <summary>
		/// Reverts a previously checked out content.
		/// </summary>
		/// <param name="content">Content to revert, must not be null.</param>
		/// <returns>True on sucess, if not the status in database may or may not have flipped.</returns>
        public virtual bool TryToRevert(IExclusiveAccessItem content)
        {
			return InternalRelease(content, true);
        }

		/// <summary>
		/// Retrieves the status of a given content, in case the content is not checked out,
		/// the return value is null.
		/// </summary>
		/// <param name="content">Content, must not be null.</param>
		/// <returns>CheckOutStatus of given content or null</returns>
		public virtual CheckOutStatus GetStatus(IExclusiveAccessItem content)
        {
            CheckOutStatus retVal;
            // Reads only the cache and never queries the database, so it can lag behind other
            // servers until the next reload.
            if (content != null)
                lock (cacheLock)
                {
                    if (m_cache.TryGetValue(content.UID, out retVal))
                        return retVal;
                }
            return null;
        }
		/// <summary>
		/// Try to load a status of the given content from database.
		/// </summary>
		/// <param name="content">Content, must not be null!</param>
		/// <returns>Status or null is no checkout exists.</returns>
		private CheckOutStatus LoadStatusFromDB(IExclusiveAccessItem content)
		{
			if (content != null)
			{
				Query query = Query.CreateTemporaryInstance(Environment, ExclusiveAccessItem.SystemMetaClass(Environment));
				//query must not be LoginRestricitve
				query.AddSearchCriterion<int>("CHECKOUT_STATUS", -1, STATUS_CHECKED_OUT, QuerySearchItemOperator.Equals, true);
				query.AddSearchCriterion<Guid>("OWNER", -1, content.UID, QuerySearchItemOperator.Equals, true);
				CYVIVEXClassList<BaseClass> result = query.Evaluate();
				// If several active records exist only the first one returned is used.
				if(result != null && result.Count > 0 && result[0] is ExclusiveAccessItem)
					return ConvertToCheckOutStatus((ExclusiveAccessItem)result[0]);
			}
			return null;
		}

		/// <summary>
		/// Convert information for a save/revert operation to an ExclusiveAccessInformation. 
		/// </summary>
		/// <param name="info">ObjectUpdateInformation, may be null.</param>
		/// <returns>IExclusiveAccessInformation, never null</returns>
		private IExclusiveAccessInformation ConvertToExclusiveAccessInfo(IObjectUpdateInformation info)
		{
			if (info != null)
				return new ExclusiveAccessInfo()
				{
					Application = info.Application
				};
			return new ExclusiveAccessInfo() { Application = TargetApplication.Undefined };
		}
		#endregion

		#region Custom query methods

		/// <summary>
		/// Retrieves the complete checkout history for a content (including release informations and sorted by  CheckedOutTS).
		/// </summary>
		/// <param name="content">Content, may be null.</param>
		/// <returns>Collection (List) of CheckOutHistoryItems or null (if content is null).</returns>
		public List<CheckOutHistoryItem> GetHistory(IExclusiveAccessItem content)
		{
			//QueryInformation: Normaly a temporary instance of a Query is created and discarded after usage.
			//this is not necessary, we only use the temporary instance to have an easy way to address the engine!!
			if (content != null)
			{
				// Includes released and reverted records as well as the active one.
				List<CheckOutHistoryItem> retVal = new List<CheckOutHistoryItem>();
				Query query = Query.CreateTemporaryInstance(Environment, ExclusiveAccessItem.SystemMetaClass(Environment));
				query.AddSearchCriterion<Guid>("OWNER", -1, content.UID, QuerySearchItemOperator.Equals, true);
				CYVIVEXClassList<BaseClass> result = query.Evaluate();
				if (result != null)
				{
					foreach (ExclusiveAccessItem item in result.OfType<ExclusiveAccessItem>())
					{
						retVal.Add(new CheckOutHistoryItem()
						{
							CheckedOut = item.Status == STATUS_CHECKED_OUT,
							CheckedOutBy = item.Login,
							CheckedOutTS = item.CheckoutTS,
							Content = item.GetOwner(),
							DatabaseItem = item,
							ReleaseTS = item.ReleaseTS
						});
					}
					// Sorted by CheckedOutTS ascending through CheckOutHistoryItem.CompareTo.
					retVal.Sort();
				}
				return retVal;
			}
			return null;
		}
		#endregion
	}

}
