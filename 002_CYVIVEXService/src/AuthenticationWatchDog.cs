/*
 * Tracks the failed sign-ins of one client address and turns them into a delay or a refusal. Each
 * failure raises a counter and restarts a timer, and each expiry of the timer lowers the counter
 * by one; at zero the watchdog removes itself from SecurityMeasures. Both the delay before a
 * sign-in and the timer interval double with every counted failure. All counter and timer access
 * happens under a lock on the watchdog itself.
 */
using System.Threading.Tasks;
using System.Timers;

namespace CYVIVEX.Service
{
    internal class AuthenticationWatchDog
    {
        internal AuthenticationWatchDog(SecurityMeasures measures, string clientAddress)
        {
            this.measures = measures;
            this.clientAddress = clientAddress;
            StartForgetting();
        }

        private const int MAX_FAILED_ATTEMPTS = 5;
        private const int ATOMIC_DELAY_MILLIS = 1000;
        private const double ATOMIC_MEMORY_TIMESPAN_MILLIS = 5000;

        private SecurityMeasures measures;
        private string clientAddress;
        private int failedAttempts;
        private Timer timer;

        public string ClientAddress => clientAddress;

        internal int FailedAttempts
        {
            get
            {
                lock (this)
                {
                    return failedAttempts;
                }
            }
        }

        internal bool IsTimerRunning()
        {
            lock (this)
            {
                return timer?.Enabled ?? false;
            }
        }

        /// <summary>
        /// Above five failures the timer is stopped, so the count no longer decreases and
        /// PerformSecurityMeasures refuses the address for as long as this watchdog stays
        /// registered.
        /// </summary>
        public void OnAuthenticationFailed()
        {
            lock (this)
            {
                failedAttempts++;

                if (failedAttempts > MAX_FAILED_ATTEMPTS)
                {
                    DeactivateTimer();
                }
                else
                {
                    RestartTimer();
                }
            }
        }

        /// <summary>
        /// The delay is read under the lock but waited out after releasing it, so a waiting request
        /// does not hold up failures or timer ticks for the same address; the caller's thread
        /// sleeps for the whole delay.
        /// </summary>
        public bool PerformSecurityMeasures()
        {
            bool authenticationAttemptsExceeded = false;
            int delay = 0;

            lock (this)
            {
                authenticationAttemptsExceeded = failedAttempts > MAX_FAILED_ATTEMPTS;
                if (!authenticationAttemptsExceeded)
                {
                    delay = GetDelayTimeSpanInMillis();
                }
            }

            if (authenticationAttemptsExceeded)
            {
                return false;
            }

            Task.Delay(delay).Wait();

            return true;
        }

        /// <summary>
        /// Example: after 3 failures the delay is 2^3 * 1000 = 8000 ms; the longest delay still
        /// granted, at 5 failures, is 32000 ms.
        /// </summary>
        internal virtual int GetDelayTimeSpanInMillis()
        {
            return (int)(System.Math.Pow(2, failedAttempts) * ATOMIC_DELAY_MILLIS);
        }

        /// <summary>
        /// Called from the constructor while no failures are counted yet (interval 5000 ms) and
        /// again on each restart, so the interval follows the count at the moment of the restart.
        /// </summary>
        internal virtual void StartForgetting()
        {
            lock (this)
            {
                timer = new Timer();
                timer.AutoReset = false;
                timer.Interval = GetMemoryTimeSpanInMillis();
                timer.Elapsed += Timer_Elapsed;
                timer.Start();
            }
        }

        /// <summary>
        /// Example: 3 failures give a 40000 ms wait, then 20000 ms at 2 and 10000 ms at 1; on
        /// reaching 0 the watchdog is dropped, about 70 s after the last failure.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (this)
            {
                failedAttempts--;
                if (failedAttempts <= 0)
                {
                    DeactivateTimer();
                    // Calls into SecurityMeasures while holding this watchdog's lock, so the
                    // registry lock is taken after a watchdog lock here.
                    measures.RemoveWatchDog(this);
                }
                else if (failedAttempts <= MAX_FAILED_ATTEMPTS)
                {
                    RestartTimer();
                }
            }
        }

        private void RestartTimer()
        {
            DeactivateTimer();
            StartForgetting();
        }

        private void DeactivateTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= Timer_Elapsed;
                timer = null;
            }
        }

        internal virtual double GetMemoryTimeSpanInMillis()
        {
            return System.Math.Pow(2, failedAttempts) * ATOMIC_MEMORY_TIMESPAN_MILLIS;
        }
    }
}
