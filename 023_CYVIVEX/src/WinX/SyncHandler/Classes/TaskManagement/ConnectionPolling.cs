using System;
using CYVIVEX.WinX.Library.Interfaces;
using System.Threading.Tasks;

namespace CYVIVEX.WinX.SyncHandler.Classes.TaskManagement
{
    /// <summary>
    /// Implements periodic connection checks
    /// </summary>
    public class ConnectionPolling
    {
        /// <summary>
        /// The event handler to inform the subscribers on reestablished connection
        /// </summary>
        public event ConnectionReestablishedEventHandler ConnectionReestablished;
        private int m_stableConnectionTimeSeconds;
        private int m_pollingIntervalMSeconds;
        private DateTime m_firstResponseTime;

        private bool m_connectionPollingEnabled;
        private Task m_connectionPollingThread;

        private IDataServiceSyncHandler m_dataServiceHandler = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataService">The data service used to check the connection</param>
        public ConnectionPolling(IDataServiceSyncHandler dataService)
        {
            m_dataServiceHandler = dataService;
        }

        /// <summary>
        /// True from the start of the polling until it is stopped or has reported the connection.
        /// </summary>
        public bool IsPolling { get { return m_connectionPollingEnabled; } }
        public int StableConnectionTimeSeconds { get { return m_stableConnectionTimeSeconds; } }
        public int PollingIntervalMSeconds { get { return m_pollingIntervalMSeconds; } }

        /// <summary>
        /// Starts the periodic connection polling
        /// </summary>
        /// <param name="stableConnectionTimeSeconds">Time in seconds the connection must stay available</param>
        /// <param name="pollingIntervalMSeconds">Polling interval in milliseconds</param>
        public virtual void StartConnectionPolling(int stableConnectionTimeSeconds, int pollingIntervalMSeconds)
        {
            StopConnectionPolling();

            // The stable window starts when polling starts, so the first success counts the time
            // since start.
            m_firstResponseTime = DateTime.Now;
            m_connectionPollingEnabled = true;
            m_connectionPollingThread = new Task(ConnectionPollingThread);

            m_stableConnectionTimeSeconds = stableConnectionTimeSeconds;
            m_pollingIntervalMSeconds = pollingIntervalMSeconds;

            m_connectionPollingThread.Start();
        }

        /// <summary>
        /// Stops the periodic connection polling
        /// </summary>
        public virtual void StopConnectionPolling()
        {
            m_connectionPollingEnabled = false;
        }

        private void ConnectionPollingThread()
        {
            while (m_connectionPollingEnabled && Task.CurrentId == m_connectionPollingThread.Id)
            {
                if (IsConnectionAvailable())
                {
                    // Example: a 10 s window with a 500 ms interval needs about 20 successful
                    // checks in a row. A window of 0 or less fires on the first success.
                    if ((DateTime.Now - m_firstResponseTime).TotalSeconds >= m_stableConnectionTimeSeconds)
                    {
                        // The flag is cleared before the event, so the event fires once and the
                        // loop ends after its delay. Watching again needs a new start.
                        StopConnectionPolling();
                        if (ConnectionReestablished != null)
                        {
                            ConnectionReestablished();
                        }
                    }
                }
                else
                {
                    // Any failed check restarts the window.
                    m_firstResponseTime = DateTime.Now;
                }

                // sleep
                Task.Delay(m_pollingIntervalMSeconds).Wait();
            }
        }

        private bool IsConnectionAvailable()
        {
            // Only a version above zero counts as reachable.
            if (m_dataServiceHandler.GetVersion() > 0)
                return true;
            else
                return false;
        }
    }
}
