/*
 * Keeps time-stamped unlock records for scanned content: single objects by UID and groups by
 * unlock code. Unlock adds or refreshes a record, IsLocked consults both dictionaries, and a timer
 * created in Initialize runs MaintainElapsedObjects every 5000 ms to drop records older than the
 * configured timeout. LockStateChanged fires for each UID whose state changes. Both dictionaries
 * are guarded by mLock, and classifications come from the manager of the session passed to
 * Initialize.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Utility
{
    public sealed class UnlockManager : IUnlockManager
    {
        private const int UpdateTimerIntervalMS = 5000;

        #region Fields

        private string mSessionId;
        /// <summary>
        /// Unlock code to the time of its latest scan; every instance carrying the code counts as
        /// unlocked while the entry lives.
        /// </summary>
        private Dictionary<string, DateTime> mUnlockGroupCodes = new Dictionary<string, DateTime>();
        /// <summary>
        /// Content UID to the time of its latest scan.
        /// </summary>
        private Dictionary<Guid, DateTime> mUnlockObjects = new Dictionary<Guid, DateTime>();
        private Object mLock = new Object();

        #endregion

        #region Events

        /// <summary>
        /// Occurs when an unlockable object has been unlocked or re-locked.
        /// </summary>
        public event LockEventHandler LockStateChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Falls back to 15 minutes when no application settings, profile or scan settings are
        /// available.
        /// </summary>
        private double TimeOutMinutes
        {
            get
            {
                var scanSettings = CYVIVEX.Kernel.Kernel.ApplicationSettings?.CurrentProfile?.ScanSettings;
                return scanSettings == null ? 15 : scanSettings.UnlockByScanTimeOut;
            }
        }

        private CYVIVEX.WinX.Library.Timer UpdateTimer { get; set; }

        public IClassificationManager ClassificationManager
        {
            get
            {
                return CYVIVEX.Kernel.Kernel.GetClassificationManager(mSessionId);
            }
        }

        #endregion

        #region IUnlockManager Implementation

        /// <summary>
        /// Content may match both classifications and is handled under each. A UID or code seen for
        /// the first time raises events (for a code, once per instance carrying it); a repeat scan
        /// only refreshes the timestamp and so extends the timeout. Empty codes are ignored, and
        /// events are raised while mLock is held.
        /// </summary>
        public void Unlock(IWinXContent content)
        {
            lock (mLock)
            {
                var unlockObject = ClassificationManager.GetUnlockByScanClassification();
                if (unlockObject != null)
                {
                    if (unlockObject.FullfilledBy(content))
                    {
                        if (mUnlockObjects.ContainsKey(content.UID))
                        {
                            mUnlockObjects[content.UID] = DateTime.Now;
                        }
                        else
                        {
                            mUnlockObjects.Add(content.UID, DateTime.Now);
                            OnLockStateChanged(content.UID);
                        }
                    }
                }
                var unlockGroupObject = ClassificationManager.GetUnlockGroupByScanClassification();
                if (unlockGroupObject != null)
                {
                    if (unlockGroupObject.FullfilledBy(content))
                    {
                        string unlockCode;
                        if (unlockGroupObject.TryGetUnlockCode(content, out unlockCode) && !String.IsNullOrEmpty(unlockCode))
                        {
                            if (mUnlockGroupCodes.ContainsKey(unlockCode))
                            {
                                mUnlockGroupCodes[unlockCode] = DateTime.Now;
                            }
                            else
                            {
                                mUnlockGroupCodes.Add(unlockCode, DateTime.Now);
                                foreach (var item in unlockGroupObject.GetInstancesWithUnlockCode(unlockCode))
                                {
                                    OnLockStateChanged(item);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void OnLockStateChanged(Guid uid)
        {
            if (this.LockStateChanged != null)
            {
                this.LockStateChanged(this, uid);
            }
        }

        /// <summary>
        /// Only content of the unlock-by-scan classification can be locked; everything else reports
        /// false. Such content is unlocked when its UID has a record, or when it also belongs to
        /// the group classification with a non-empty code that has a record. An empty code means
        /// locked.
        /// </summary>
        public Boolean IsLocked(IWinXContent content)
        {
            lock (mLock)
            {
                var unlockGroupObject = ClassificationManager.GetUnlockGroupByScanClassification();
                var unlockObject = ClassificationManager.GetUnlockByScanClassification();
                if (unlockObject != null)
                {
                    if (unlockObject.FullfilledBy(content))
                    {
                        if (mUnlockObjects.ContainsKey(content.UID)) 
                        {
                            return false;
                        }
                        else
                        {
                            string unlockCode;
                            if (unlockGroupObject != null)
                            {
                                if (unlockGroupObject.FullfilledBy(content) && unlockGroupObject.TryGetUnlockCode(content, out unlockCode))
                                {
                                    if (String.IsNullOrEmpty(unlockCode))
                                    {
                                        return true;
                                    }
                                    else if(mUnlockGroupCodes.ContainsKey(unlockCode))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the timeout once outside the lock, then keeps only entries no older than it.
        /// Example: with a 15-minute timeout, a record scanned 16 minutes ago is dropped and its
        /// UID receives an event. An expired code notifies every instance carrying it, but without
        /// a group classification it is dropped silently.
        /// </summary>
        private void MaintainElapsedObjects(object state)
        {
            HashSet<Guid> updateLockState = new HashSet<Guid>();
            var timeOutMinutes = TimeOutMinutes;
            lock (mLock)
            {
                var updatedUnlockGroupCodes = mUnlockGroupCodes
                                            .Where(p => (DateTime.Now - p.Value).TotalMinutes <= timeOutMinutes)
                                            .ToDictionary(k => k.Key, v => v.Value);
                var unlockGroupObject = ClassificationManager.GetUnlockGroupByScanClassification();
                if (unlockGroupObject != null)
                {
                    foreach (var timedOutUnlockCode in mUnlockGroupCodes.Keys.Except(updatedUnlockGroupCodes.Keys))
                    {
                        updateLockState.UnionWith(unlockGroupObject.GetInstancesWithUnlockCode(timedOutUnlockCode));
                    }
                }
                // Replaced by a filtered copy rather than edited in place, so the key difference
                // against the old dictionary can still be computed first.
                mUnlockGroupCodes = updatedUnlockGroupCodes;

                var updatedUnlockObjects = mUnlockObjects
                                            .Where(p => (DateTime.Now - p.Value).TotalMinutes <= timeOutMinutes)
                                            .ToDictionary(k => k.Key, v => v.Value);
                updateLockState.UnionWith(mUnlockObjects.Keys.Except(updatedUnlockObjects.Keys));
                mUnlockObjects = updatedUnlockObjects;
            }
            // Events are raised after the lock is released, so handlers can call IsLocked or
            // Unlock.
            foreach (var uid in updateLockState)
            {
                OnLockStateChanged(uid);
            }
        }

        /// <summary>
        /// Clears any previous session's timer and records before binding the new session and
        /// starting the timer.
        /// </summary>
        public void Initialize(string sessionId)
        {
            Deinitialize();
            mSessionId = sessionId;
            UpdateTimer = new CYVIVEX.WinX.Library.Timer(MaintainElapsedObjects, null, 0, UpdateTimerIntervalMS, false, CYVIVEX.WinX.Library.Timer.TimeoutUnit.Milliseconds);
        }

        /// <summary>
        /// Clears records without raising LockStateChanged, so listeners are not told that content
        /// became locked again.
        /// </summary>
        public void Deinitialize()
        {
            UpdateTimer?.Dispose();
            UpdateTimer = null;
            mUnlockGroupCodes.Clear();
            mUnlockObjects.Clear();
        }

        #endregion
    }
}
