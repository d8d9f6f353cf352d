/*
 * Tracks which object ids are currently filtered, keeping plain objects and folder objects in two
 * separate sets. An id counts as filtered if it is in either set. Adding, removing and clearing
 * take the shared lock, while IsFiltered and the membership checks in SetVisible read without it.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Utility.HierarchyFiltering
{
    internal class HierarchyFilterCache
    {
        private object syncLock = new object();
        private HashSet<Guid> mFilterObjects = new HashSet<Guid>();
        private HashSet<Guid> mFolderObjects = new HashSet<Guid>();

        public bool IsFiltered(Guid uid)
        {
            return (mFilterObjects.Contains(uid) || mFolderObjects.Contains(uid));
        }

        public void ClearAll()
        {
            lock (syncLock)
            {
                mFilterObjects.Clear();
                mFolderObjects.Clear();
            }
        }

        /// <summary>
        /// isFolder chooses the set. Adding an id that is already present leaves the set unchanged.
        /// </summary>
        public void SetFiltered(Guid uid, bool isFolder = false)
        {
            lock (syncLock)
            {
                if (!isFolder)
                {
                    mFilterObjects.Add(uid);
                }
                else
                {
                    mFolderObjects.Add(uid);
                }
            }
        }

        /// <summary>
        /// The id is removed from the object set if it is there, and only otherwise from the folder
        /// set. An id held in both sets therefore keeps its folder entry and stays filtered after
        /// one call.
        /// </summary>
        public void SetVisible(Guid uid)
        {
            if (mFilterObjects.Contains(uid))
            {
                lock (syncLock)
                {
                    mFilterObjects.Remove(uid);
                }
            }
            else if (mFolderObjects.Contains(uid))
            {
                lock (syncLock)
                {
                    mFolderObjects.Remove(uid);
                }
            }
        }

    }
}
