using System;
using System.Linq;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Utility
{
    /// <summary>
    /// Tracks which lockable contents were unlocked by a scan, either on their own UID or through a
    /// group unlock code. Unlocks expire after a timeout given in minutes.
    /// </summary>
    public sealed class UnlockManager : IUnlockManager
    {
        #region public

        public UnlockManager(int timeOutInMinutes = 15)
        {
            this.mTimeOutMinutes = timeOutInMinutes;
        }

        /// <summary>
        /// Der Content, bzw. dessen Unlock-Gruppe, wird durch das Scannen freigeschaltet
        /// </summary>
        /// <param name="content"></param>
        public void Unlock(IContent content)
        {
            lock (this.mLock)
            {
                IUnlockByScanClassification unlockClassification = ClassificationManager.ClassificationManagerInstance.GetUnlockByScanClassification();
                if (unlockClassification != null && unlockClassification.FullfilledBy(content))
                {
                    // Scanning again restarts the timeout for that object.
                    if (this.mUnlockObjects.ContainsKey(content.UID))
                    {
                        this.mUnlockObjects[content.UID] = DateTime.Now;
                    }
                    else
                    {
                        this.mUnlockObjects.Add(content.UID, DateTime.Now);
                    }
                }

                IUnlockGroupByScanClassification unlockGroupClassification = ClassificationManager.ClassificationManagerInstance.GetUnlockGroupByScanClassification();
                if (unlockGroupClassification != null && unlockGroupClassification.FullfilledBy(content))
                {
                    String unlockCode;
                    if (unlockGroupClassification.TryGetUnlockCode(content, out unlockCode))
                    {
                        if (!String.IsNullOrEmpty(unlockCode))
                        {
                            // Scanning a code that is already known only restarts its timeout.
                            // Unlocked fires only the first time a code is seen, or after it has
                            // expired, once the code is stored. It fires while the lock is held, so
                            // handlers must not call back into this manager from another thread.
                            if (this.mUnlockGroupCodes.ContainsKey(unlockCode))
                            {
                                this.mUnlockGroupCodes[unlockCode] = DateTime.Now;
                            }
                            else
                            {
                                this.mUnlockGroupCodes.Add(unlockCode, DateTime.Now);
                                if (this.Unlocked != null)
                                {
                                    this.Unlocked(content);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Der Content wird zurückgegeben, ob dieser Content aktiv ist -> also gesperrt ist oder nicht
        /// wenn der Wert false ist so ist der Content nicht gesperrt.
        /// </summary>
        /// <param name="content"></param>
        public bool IsLocked(IContent content)
        {
            // Expired entries are removed before the check, so an unlock counts only for
            // mTimeOutMinutes after the last scan.
            MaintainElapsedObjects();
            lock (this.mLock)
            {
                IUnlockGroupByScanClassification unlockGroupClassification = ClassificationManager.ClassificationManagerInstance.GetUnlockGroupByScanClassification();
                IUnlockByScanClassification unlockClassification = ClassificationManager.ClassificationManagerInstance.GetUnlockByScanClassification();
                // Content that does not need unlock-by-scan is never locked.
                if (unlockClassification != null &&
                    unlockClassification.FullfilledBy(content))
                {
                    if (this.mUnlockObjects.ContainsKey(content.UID)) return false;
                    if (unlockGroupClassification != null &&
                        unlockGroupClassification.FullfilledBy(content))
                    {
                        String unlockCode;
                        if (unlockGroupClassification.TryGetUnlockCode(content, out unlockCode))
                        {
                            // An unlock-by-scan content with an empty group code can be unlocked
                            // only through its own UID.
                            if (String.IsNullOrEmpty(unlockCode)) return true;
                            if (this.mUnlockGroupCodes.ContainsKey(unlockCode)) return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove all elapsed objects from the unlock dicts
        /// </summary>
        private void MaintainElapsedObjects()
        {
            lock (this.mLock)
            {
                // The dictionaries are rebuilt, not edited while being enumerated. Example: with
                // 15 minutes, an entry scanned 15.5 minutes ago is dropped and one scanned 15
                // minutes ago is kept.
                this.mUnlockGroupCodes = this.mUnlockGroupCodes.Where(p => (DateTime.Now - p.Value).TotalMinutes <= this.mTimeOutMinutes).ToDictionary(k => k.Key, v => v.Value);
                this.mUnlockObjects = this.mUnlockObjects.Where(p => (DateTime.Now - p.Value).TotalMinutes <= this.mTimeOutMinutes).ToDictionary(k => k.Key, v => v.Value);
            }
        }

        /// <summary>
        /// Set the timeout to a new value.
        /// </summary>
        /// <param name="timeOutInMinutes"></param>
        public void SetTimeOut(int timeOutInMinutes)
        {
            mTimeOutMinutes = timeOutInMinutes;
            // Applies the new timeout at once. A shorter timeout also drops entries that were
            // still valid before.
            MaintainElapsedObjects();
        }

        public event UnlockEventHandler Unlocked;

        #endregion

        #region private
        Dictionary<String, DateTime> mUnlockGroupCodes = new Dictionary<string, DateTime>();
        Dictionary<Guid, DateTime> mUnlockObjects = new Dictionary<Guid, DateTime>();
        object mLock = new object();
        private int mTimeOutMinutes;
        #endregion
    }
}
