/*
 * Keeps one AuthenticationWatchDog per client address in a process-wide registry reached through
 * Instance. A failed sign-in creates or reuses the address's watchdog and records the failure.
 * Before a sign-in, an address without a watchdog passes at once, while one with a watchdog gets
 * its delay or its refusal. Watchdogs remove themselves once their failures have been forgotten.
 */
using System.Collections.Generic;

namespace CYVIVEX.Service
{
    internal class SecurityMeasures
    {
        private static SecurityMeasures instance;

        public static SecurityMeasures Instance
        {
            get
            {
                lock (instanceLock)
                {
                    return instance ?? (instance = new SecurityMeasures());
                }
            }
        }

        internal void HandleFailedAuthenticationAttempt(string clientAddress)
        {
            // Null, empty and blank addresses all map to the empty key, so such clients share one
            // watchdog and one failure count.
            if (string.IsNullOrWhiteSpace(clientAddress))
            {
                clientAddress = string.Empty;
            }

            AuthenticationWatchDog watchDog;

            lock (watchDogLock)
            {
                if (watchDogPack.ContainsKey(clientAddress))
                {
                    watchDog = watchDogPack[clientAddress];
                }
                else
                {
                    watchDog = CreateWatchDog(clientAddress);
                    watchDogPack.Add(clientAddress, watchDog);
                }
            }

            // Called after leaving watchDogLock: a watchdog takes watchDogLock inside its own lock
            // when it removes itself, so holding both locks here in the opposite order is avoided.
            watchDog.OnAuthenticationFailed();
        }

        internal virtual AuthenticationWatchDog CreateWatchDog(string clientAddress)
        {
            return new AuthenticationWatchDog(this, clientAddress);
        }

        internal AuthenticationWatchDog this[string clientAddress]
        {
            get
            {
                lock (watchDogLock)
                {
                    if (watchDogPack.ContainsKey(clientAddress))
                    {
                        return watchDogPack[clientAddress];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// The registry lock is released before the watchdog may sleep through its delay, so one
        /// waiting client does not hold up lookups for others.
        /// </summary>
        internal bool PerformSecurityMeasures(string clientAddress)
        {
            if (string.IsNullOrWhiteSpace(clientAddress))
            {
                clientAddress = string.Empty;
            }

            AuthenticationWatchDog watchDog = null;

            lock (watchDogLock)
            {
                if (watchDogPack.ContainsKey(clientAddress))
                {
                    watchDog = watchDogPack[clientAddress];
                }
            }

            return watchDog == null ? true : watchDog.PerformSecurityMeasures();
        }

        /// <summary>
        /// Removes the entry by the watchdog's address; nothing happens when no such entry exists.
        /// </summary>
        internal void RemoveWatchDog(AuthenticationWatchDog authenticationWatchDog)
        {
            lock (watchDogLock)
            {
                string key = authenticationWatchDog.ClientAddress;
                if (watchDogPack.ContainsKey(key))
                {
                    watchDogPack.Remove(key);
                }
            }
        }

        private Dictionary<string, AuthenticationWatchDog> watchDogPack = new Dictionary<string, AuthenticationWatchDog>();

        private static object instanceLock = new object();
        private static object watchDogLock = new object();
    }
}
