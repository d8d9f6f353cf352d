/*
 * Polls the data service on a background task until it has answered without a break for a set
 * number of seconds, then raises ConnectionReestablished once and stops. StartConnectionPolling
 * resets the stable-since time and starts a fresh loop, and the loop calls IsConnectionAvailable
 * once per interval. Each failed check moves the stable-since time to now. Stopping only clears a
 * flag, which the loop reads at its next pass.
 */
using System;
using CYVIVEX.Library.Interfaces;
using System.Threading.Tasks;

namespace CYVIVEX.SyncHandler.Classes.TaskManagement
{
    public class ConnectionPolling
    {
        public event ConnectionReestablishedEventHandler ConnectionReestablished;

        private int m_stableConnectionTimeSeconds;
        private int m_pollingIntervalMSeconds;
        /// <summary>
        /// Time since which every check has succeeded; it is reset to now on each failed check.
        /// </summary>
        private DateTime m_firstResponseTime;
        private IDataServiceSyncHandler m_dataServiceHandler;
        private bool m_connectionPollingEnabled;
        private Task m_connectionPollingThread;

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

        public virtual void StartConnectionPolling(int stableConnectionTimeSeconds, int pollingIntervalMSeconds)
        {
            // A loop from an earlier start also ends because its task id no longer matches
            // m_connectionPollingThread.
            StopConnectionPolling();

            m_firstResponseTime = DateTime.Now;
            m_connectionPollingEnabled = true;
            m_connectionPollingThread = new Task(ConnectionPollingThread);
            m_stableConnectionTimeSeconds = stableConnectionTimeSeconds;
            m_pollingIntervalMSeconds = pollingIntervalMSeconds;
            m_connectionPollingThread.Start();
        }

        public virtual void StopConnectionPolling()
        {
            m_connectionPollingEnabled = false;
        }

        private void ConnectionPollingThread()
        {
            // The id check makes a loop left over from a previous start exit, so only the newest
            // loop can raise the event.
            while(m_connectionPollingEnabled && Task.CurrentId == m_connectionPollingThread.Id)
            {
                if(IsConnectionAvailable())
                {
                    // Example: with 10 seconds and 1000 ms, and a service that is up from the
                    // start, the event fires on the first check made 10 or more seconds after the
                    // start, so about the eleventh check.
                    if((DateTime.Now - m_firstResponseTime).TotalSeconds >= m_stableConnectionTimeSeconds)
                    {
                        // Stopping before raising ends the loop after this pass, so the event
                        // fires once per start.
                        StopConnectionPolling();
                        if(ConnectionReestablished != null)
                            ConnectionReestablished();
                    }
                }
                else
                    m_firstResponseTime = DateTime.Now;

                Task.Delay(m_pollingIntervalMSeconds).Wait();
            }
        }

        private bool IsConnectionAvailable()
        {
            // A version above zero counts as reachable, and zero or below counts as not reachable.
            if(m_dataServiceHandler.GetVersion() > 0)
                return true;
            
            return false;
        }
    }
}
