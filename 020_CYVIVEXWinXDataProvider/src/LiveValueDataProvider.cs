/*
 * Polls the sync handler in a background loop for the live values of every data point that a
 * registered receiver watches, and passes the results to those receivers. Each cycle ages the
 * cached values, gathers the receivers' data point keys, submits a GetLiveValueTask and counts the
 * attempt. When the sync handler raises its completion event, the returned values replace the
 * cache entries, every receiver is called back and the counter is reset. If no result arrives for
 * several cycles, receivers are called back with whatever the cache holds. Three separate locks
 * guard the receivers, the cache and the counter.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.LiveValues;
using System.Threading.Tasks;

namespace CYVIVEX.WinX.DataProvider
{
    public class LiveValueDataProvider : ILiveValueDataProvider
    {
        private Task m_dataCreationThread;
        /// <summary>
        /// Number of unanswered cycles allowed before receivers are notified from the cache alone.
        /// </summary>
        private const int ERROR_NOTIFICATION_DELAY = 3;
        /// <summary>
        /// Pause between polling cycles, in milliseconds.
        /// </summary>
        private const int UPDATE_INTERVAL = 2000;
        /// <summary>
        /// Ceiling for InternalAge, so a value that never refreshes stops counting here.
        /// </summary>
        private const int MAX_AGE = 1000;

        /// <summary>
        /// Keyed by receiver ID, so each ID holds one registration.
        /// </summary>
        private Dictionary<Guid, IValueUpdateReceiver> m_receiver = new Dictionary<Guid, IValueUpdateReceiver>();
        private Dictionary<ILiveValueKey, ILiveValueItem> m_liveValueCache = new Dictionary<ILiveValueKey, ILiveValueItem>();
        private bool m_active = false;
        private ISyncHandlerDataProvider m_syncHandler = null;
        /// <summary>
        /// Submits since the last completed result, guarded by updateTriesLock.
        /// </summary>
        private int nbrOfUpdateTries = 0;
        private Object receiverLock = new Object();
        private Object lvCacheLock = new Object();
        private Object updateTriesLock = new Object();

        public LiveValueDataProvider(ISyncHandlerDataProvider syncHandler)
        {
            if (syncHandler == null)
                throw new ArgumentNullException("Synchandler must not be null !");

            m_syncHandler = syncHandler;
            // The handler is attached before the loop starts, so a result for the first submitted
            // task is received.
            m_syncHandler.GetLiveValuesTaskCompleted += new GetLiveValuesTaskCompletedEventHandler(m_syncHandler_GetLiveValuesTaskCompleted);
            m_dataCreationThread = new Task(DataCreationThread);
            // The flag must be set before Start, or the loop would exit on its first check.
            m_active = true;
            m_dataCreationThread.Start();
        }

        /// <summary>
        /// Each receiver gets the cached value for its data point, or null when none is cached. The
        /// receiver lock is taken before the cache lock.
        /// </summary>
        private void NotifyReceiver()
        {
            lock (receiverLock)
            {
                foreach (var receiver in m_receiver.Values)
                {
                    lock (lvCacheLock)
                    {
                        ILiveValueItem value;
                        if (m_liveValueCache.TryGetValue(receiver.DataPoint, out value))
                        {
                            receiver.ValueChangedCallBack(value);
                        }
                        else
                        {
                            receiver.ValueChangedCallBack(null);
                        }
                    }
                }
            }
        }

        void m_syncHandler_GetLiveValuesTaskCompleted(object sender, SyncHandlerResult e)
        {
            // Other result types and null are ignored and leave the counter unchanged.
            if (e != null && e is SyncHandlerGetLiveValuesResult)
            {
                UpdateValueCache(((SyncHandlerGetLiveValuesResult)e).Values);
                NotifyReceiver();
                lock (updateTriesLock)
                {
                    nbrOfUpdateTries = 0;
                }
            }
        }

        #region cache
        /// <summary>
        /// The incoming item replaces the cached object rather than being copied into it, with its
        /// age reset to 0 and LastSync set to now.
        /// </summary>
        private void UpdateValueCache(IList<ILiveValueItem> values)
        {
            lock (lvCacheLock)
            {
                if (values != null)
                {
                    foreach (var item in values)
                    {
                        if (m_liveValueCache.ContainsKey(item.Key))
                        {
                            m_liveValueCache.Remove(item.Key);
                        }

                        item.InternalAge = 0;
                        item.LastSync = DateTime.Now;
                        m_liveValueCache.Add(item.Key, item);
                    }
                }
            }
        }

        #endregion cache

        #region start / stop


        /// <summary>
        /// The loop sees the flag at its next check, so the current cycle, including its delay,
        /// still finishes.
        /// </summary>
        public void Stop()
        {
            m_active = false;
        }


        /// <summary>
        /// A null age counts as 0, so its first cycle gives 1. After 1000 unanswered cycles the age
        /// stays at 1000.
        /// </summary>
        private void IncreaseInternalAge()
        {
            lock (lvCacheLock)
            {
                foreach (var item in m_liveValueCache.Values)
                {
                    if (item.InternalAge == null)
                    {
                        item.InternalAge = 0;
                    }

                    item.InternalAge = item.InternalAge + 1;

                    if (item.InternalAge > MAX_AGE)
                    {
                        item.InternalAge = MAX_AGE;
                    }
                }
            }
        }
        #endregion start / stop

        #region Threads


        private void DataCreationThread()
        {
            while (m_active)
            {
                GetLiveValueTask newTask = new GetLiveValueTask(null);
                IncreaseInternalAge();
                // Get Keys of registered Datapoints
                List<ILiveValueKey> keys = new List<ILiveValueKey>();
                lock (receiverLock)
                {
                    foreach (var item in m_receiver.Values)
                    {
                        keys.Add(item.DataPoint);
                    }
                }

                // With no receivers nothing is submitted and the counter does not change.
                if (keys.Count > 0)
                {

                    newTask.Keys = keys.ToArray();
                    m_syncHandler.SubmitTask(newTask);

                    lock (updateTriesLock)
                    {
                        nbrOfUpdateTries++;
                        // The counter goes 1, 2, 3, 4 over four unanswered submits, two seconds
                        // apart. On the fourth it exceeds 3, is reset and receivers get the cached
                        // values.
                        if (nbrOfUpdateTries > ERROR_NOTIFICATION_DELAY)
                        {
                            nbrOfUpdateTries = 0;
                            NotifyReceiver();

                        }
                    }

                }
                // Blocks this task's thread for the interval.
                Task.Delay(UPDATE_INTERVAL).Wait();
            }
        }

        #endregion threads

        #region receiver

        /// <summary>
        /// Returns the cached value at once, or null if none is cached. A duplicate ID keeps the
        /// first registration. The data point is polled from the next cycle.
        /// </summary>
        public ILiveValueItem RegisterForValueUpdates(IValueUpdateReceiver receiver)
        {
            ILiveValueItem item = null;
            if (receiver != null && receiver.DataPoint != null)
            {
                lock (receiverLock)
                {
                    if (!m_receiver.ContainsKey(receiver.ID))
                        m_receiver.Add(receiver.ID, receiver);
                }
                lock (lvCacheLock)
                {
                    m_liveValueCache.TryGetValue(receiver.DataPoint, out item);
                }
            }

            return item;
        }

        /// <summary>
        /// Removes the registration by ID only. An unknown ID does nothing.
        /// </summary>
        public void UnRegisterForValueUpdates(IValueUpdateReceiver receiver)
        {
            lock (receiverLock)
            {
                if (m_receiver.ContainsKey(receiver.ID))
                    m_receiver.Remove(receiver.ID);
            }
        }

        #endregion receiver
    }
}
