/*
 * Keeps a cache of live values keyed by data point and a set of registered receivers keyed by ID,
 * refreshed by a background loop every 2000 ms. The constructor looks up the session's sync
 * manager, subscribes to its completion event and starts the loop. Each pass ages the cached
 * values and asks the sync manager to update the data points of all current receivers. When
 * results arrive, the cache entries are replaced and every receiver is called back. If several
 * requests go unanswered, receivers are called back with whatever is cached, or null. Stop ends
 * the loop.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Library.LiveValues;
using System.Threading.Tasks;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.DataProvider
{
    /// <summary>
    /// Liefert LiveValues aus dem DataProvider aus den lokalen Caches
    /// Anmelden für Wertänderungen bei bestimmten Interface-Objekten ist hier möglich.
    /// Wenn ein Wert sich ändert, wird der EH der Objekte benachrichtigt
    /// Die Updates passieren Intervall-basiert direkt aus SCADA
    /// </summary>
    public class LiveValueDataProvider : ILiveValueDataProvider
    {
        #region private Felder
        /// <summary>
        /// A second receiver with an ID already present is not stored; the first one stays.
        /// </summary>
        private Dictionary<Guid, IValueUpdateReceiver> m_receiver = new Dictionary<Guid, IValueUpdateReceiver>();
        /// <summary>
        /// Holds the newest item per data point; receivers read from here, never from the sync
        /// manager directly.
        /// </summary>
        private Dictionary<ILiveValueKey, ILiveValueItem> m_liveValueCache = new Dictionary<ILiveValueKey, ILiveValueItem>();
        private bool m_active;
        private Task m_dataCreationThread;
        private ISyncManager m_syncManager;

        private object receiverLock = new object();
        private object lvCacheLock = new object();
        private object updateTriesLock = new object();
        #endregion

        #region contructor, destructor
        /// <summary>
        /// Holt den SyncManager der Session und startet die zyklische Aktualisierung
        /// </summary>
        /// <param name="sessionId">Die Session, deren SyncManager die Werte liefert</param>
        public LiveValueDataProvider(string sessionId)
        {
            this.sessionId = sessionId;
            this.m_syncManager = Kernel.Kernel.GetSyncManager(sessionId);
            if (m_syncManager == null)
                throw new ArgumentNullException("SyncManager must not be null !");
            // The handler is attached before the loop starts sending requests.
            this.m_syncManager.GetLiveValuesTaskCompleted += m_syncHandler_GetLiveValuesTaskCompleted;
            this.m_dataCreationThread = new Task(DataCreationThread);
            this.m_active = true;
            //starten!
            this.m_dataCreationThread.Start();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Takes receiverLock, then lvCacheLock for each receiver. A receiver whose data point has
        /// no cached item gets null.
        /// </summary>
        private void NotifyReceiver()
        {
            lock (receiverLock)
            {
                foreach (IValueUpdateReceiver receiver in m_receiver.Values)
                {
                    lock (lvCacheLock)
                    {
                        ILiveValueItem value;
                        if (m_liveValueCache.TryGetValue(receiver.DataPoint, out value))
                            receiver.ValueChangedCallBack(value);
                        else
                            receiver.ValueChangedCallBack(null);
                    }
                }
            }
        }

        /// <summary>
        /// A null result list is ignored, so it neither notifies receivers nor resets the try
        /// counter.
        /// </summary>
        void m_syncHandler_GetLiveValuesTaskCompleted(object sender, IList<ILiveValueItem> e)
        {
            if (e != null)
            {
                UpdateValueCache(e);
                //alle Receiver benachrichtigen
                NotifyReceiver();
                lock (updateTriesLock)
                {
                    // Resetting here restarts the count of unanswered requests that
                    // DataCreationThread uses to decide when to notify without fresh data.
                    nbrOfUpdateTries = 0;
                }
            }
        }

        private void UpdateValueCache(IList<ILiveValueItem> values)
        {
            lock (lvCacheLock)
            {
                if (values != null)
                {
                    foreach (var item in values)
                    {
                        // Remove then Add replaces the entry with the incoming object. If one
                        // batch holds the same key twice, the later item wins.
                        if (m_liveValueCache.ContainsKey(item.Key))
                            m_liveValueCache.Remove(item.Key);
                        item.InternalAge = 0;
                        item.LastSync = DateTime.Now;
                        m_liveValueCache.Add(item.Key, item);
                    }
                }
            }
        }

        /// <summary>
        /// Only clears the flag; the loop sees it at the top of its next pass, so it can take up to
        /// one interval to end.
        /// </summary>
        public void Stop()
        {
            m_active = false;
        }

        /// <summary>
        /// Nach jedem Durchlauf müssen sich LiveValues verjüngen
        /// LiveValues, die älter als MAX_AGE sind, werden auf den Wert MAX_AGE gesetzt
        /// </summary>
        private void IncreaseInternalAge()
        {
            lock (lvCacheLock)
            {
                foreach (ILiveValueItem value in m_liveValueCache.Values)
                {
                    //initialer Alter nachträgen...
                    if (!value.InternalAge.HasValue)
                        value.InternalAge = 0;
                    // One step per pass. With the 2000 ms interval, an item left unupdated reaches
                    // the cap of 1000 after about 2000 seconds and stays there.
                    value.InternalAge += 1;
                    if (value.InternalAge > MAX_AGE)
                        value.InternalAge = MAX_AGE;
                }
            }
        }

        //In dieser Methode werden die LiveValues angefordert
        //In regelmässigen Abständen (UPDATE_INTERVAL ms) werden die Werte á jour gehalten
        private void DataCreationThread()
        {
            while (m_active)
            {
                IncreaseInternalAge();
                // Data points are copied under the lock so the sync manager call runs without
                // holding receiverLock.
                List<ILiveValueKey> m_dataPoints = new List<ILiveValueKey>();
                lock (receiverLock)
                {
                    foreach (IValueUpdateReceiver Ivur in m_receiver.Values)
                    {
                        m_dataPoints.Add(Ivur.DataPoint);
                    }
                }
                // Without receivers no request is sent and the try counter does not move.
                if (m_dataPoints.Count > 0)
                {
                    m_syncManager.UpdateLiveValues(m_dataPoints);
                    lock (updateTriesLock)
                    {
                        nbrOfUpdateTries += 1;
                        // Example: the counter goes 1, 2, 3, 4 over four passes without a
                        // completion; at 4 it exceeds 3, receivers are notified from the cache and
                        // the count starts again at 0.
                        if (nbrOfUpdateTries > ERROR_NOTIFICATION_DELAY)
                        {
                            nbrOfUpdateTries = 0;
                            NotifyReceiver();
                        }
                    }
                }
                Task.Delay(UPDATE_INTERVAL).Wait();
            }
        }
        #endregion

        private const int ERROR_NOTIFICATION_DELAY = 3;//number of calls until no value is notified any more...

        #region ILiveValueDataProvider-Implementierung
        /// <summary>
        /// Returns the cached item for the receiver's data point, or null if none is cached yet, or
        /// if the receiver or its data point is null, in which case nothing is registered.
        /// </summary>
        public ILiveValueItem RegisterForValueUpdates(IValueUpdateReceiver receiver)
        {
            ILiveValueItem item = null;
            if ((receiver != null) && (receiver.DataPoint != null))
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
        /// An ID that is not registered leaves the map unchanged.
        /// </summary>
        public void UnRegisterForValueUpdates(IValueUpdateReceiver receiver)
        {
            lock (receiverLock)
            {
                if (m_receiver.ContainsKey(receiver.ID))
                    m_receiver.Remove(receiver.ID);
            }
        }
        #endregion

        private string sessionId;
        private int nbrOfUpdateTries;
        private const int UPDATE_INTERVAL = 2000;
        private const int MAX_AGE = 1000;
    }
}
