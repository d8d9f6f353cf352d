using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.DataProvider.Interfaces;

namespace CYVIVEX.WinX.DataProvider.Classes.RamCache
{
    /// <summary>
    /// Container Object to store Content Objects in RAM
    /// </summary>
    public partial class ContentStorage : IContentStorage
    {
        /// <summary>
        /// Raised outside the lock, only for items that were actually stored.
        /// </summary>
        public event ContentAddedHandler ContentAdded;
        private Dictionary<Guid, IWinXContent> m_contentStorage;
        readonly object locker = new object();
        public ContentStorage()
        {
            m_contentStorage = new Dictionary<Guid, IWinXContent>();
        }

        private void OnContentAdded(object sender, IList<IWinXContent> addedContents, bool initialLoading = false)
        {
            if (ContentAdded != null)
            {
                ContentAdded(sender, addedContents, initialLoading);
            }
        }

        public IList<IWinXContent> AllItems
        {
            get 
            {
                // Returns a copy, so callers may enumerate it while the storage changes.
                lock (locker)
                {
                    if (m_contentStorage != null && m_contentStorage.Values != null)
                    {
                        // The copy is taken under the lock, so it does not race with writers.
                        return m_contentStorage.Values.ToList();
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Add a single Content object to the RAM cache. Does nothing if object is null or the uid already exists.
        /// </summary>
        /// <param name="newContent">object to add</param>
        /// <returns>success</returns>
        public bool AddNewContentObject(IWinXContent newContent, bool initialLoading = false)
        {
            if (newContent == null)
                return false;

            lock (locker)
            {
                // ContainsContentObject re-enters the same lock, which Monitor allows on the same
                // thread.
                if (!ContainsContentObject(newContent.UID))
                {
                    m_contentStorage.Add(newContent.UID, newContent);
                }
                else
                    return false;
            }

            // The event is raised after the lock is released so handlers can call back into the
            // storage.
            OnContentAdded(this, new IWinXContent[] { newContent }, initialLoading);
            return true;
        }

        /// <summary>
        /// Add all content objects within the list. Objects, that cannot be created or that allready exist, are silently ignored
        /// </summary>
        /// <param name="newContents">List with objects to add</param>
        public void AddNewContentObjects(IList<IWinXContent> newContents, bool initialLoading = false)
        {
            if (newContents == null || newContents.Count == 0)
                return;

            List<IWinXContent> newItems = new List<IWinXContent>();
            lock (locker)
            {
                foreach (var newContent in newContents)
                {
                    // Null entries and UIDs already stored are skipped and not reported in the
                    // event.
                    if (newContent != null && !ContainsContentObject(newContent.UID))
                    {
                        m_contentStorage.Add(newContent.UID, newContent);
                        newItems.Add(newContent);
                    }
                }
            }

            // No event is raised when every entry was a duplicate or null.
            if(newItems.Count > 0)
                OnContentAdded(this, newItems, initialLoading);

          
        }

        /// <summary>
        /// Add or replace a single content object to the RAM cache.
        /// </summary>
        /// <param name="newContent">object to add</param>
        public bool AddOrReplaceContentObject(IWinXContent newContent)
        {
            if (newContent == null)
                return false;

            lock (locker)
            {
                // Remove then Add replaces an existing entry; the event reports replacements as
                // added too.
                if (ContainsContentObject(newContent.UID))
                {
                    m_contentStorage.Remove(newContent.UID);
                }

                m_contentStorage.Add(newContent.UID, newContent);

                
            }
            // Replacements are never flagged as initial loading.
            OnContentAdded(this, new IWinXContent[] { newContent }, false);
            return true;
        }

        /// <summary>
        /// Add or replace all content objects within the list. Elements within the list, that cannot be created, are silently ignored. 
        /// </summary>
        /// <param name="newContents">List with objects to add</param>
        public void AddOrReplaceNewContentObjects(IList<IWinXContent> newContents)
        {
            if (newContents != null && newContents.Count > 0)
            {
                List<IWinXContent> newItems = new List<IWinXContent>();

                lock (locker)
                {
                    foreach (var newContent in newContents)
                    {
                        if (newContent != null)
                        {
                            if (ContainsContentObject(newContent.UID))
                            {
                                m_contentStorage.Remove(newContent.UID);
                            }

                            m_contentStorage.Add(newContent.UID, newContent);
                            newItems.Add(newContent);
                        }
                    }
                }
                if(newItems.Count > 0)
                OnContentAdded(this, newItems, false);
            }
        }

        /// <summary>
        /// Removes the Content objcet with the given uid. Does nothing if the uid does not exist
        /// </summary>
        /// <param name="uid"></param>
        /// <returns>success</returns>
        public bool RemoveContentObject(Guid uid)
        {
            // Removal raises no event.
            lock (locker)
            {
                return m_contentStorage.Remove(uid);
            }
        }

        /// <summary>
        /// Clears the storage
        /// </summary>
        public void Clear()
        {
            lock (locker)
            {
                // A new dictionary is assigned instead of clearing, so lists already returned by
                // AllItems stay intact.
                m_contentStorage = new Dictionary<Guid, IWinXContent>();
            }
        }


        /// <summary>
        /// Returns the content object with the given uid or null if the uid does not exist
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public IWinXContent GetContentObject(Guid uid)
        {
            IWinXContent tmp;
            bool found;
            lock (locker)
            {
                found = m_contentStorage.TryGetValue(uid, out tmp);
            }

            if (found)
            {
                return tmp;
            }

            return null;
        }


        /// <summary>
        /// Returns all Content Objects existing in RAM for the given list of uid
        /// </summary>
        /// <param name="uids">List of Identifiers for existing Content Objects</param>
        /// <returns></returns>
        public IList<IWinXContent> GetContentObjects(ICollection<Guid> uids)
        {
            List<IWinXContent> content = new List<IWinXContent>();
            if (uids != null)
            {
                foreach (var uid in uids)
                {
                    IWinXContent tmp = GetContentObject(uid);
                    if (tmp != null)
                    {
                        content.Add(tmp);
                    }
                }
            }
            return content;
        }


        /// <summary>
        /// Returns all Content Objects existing in RAM that are defined by one Meta Definition of the given list
        /// </summary>
        /// <param name="metaDefs">List of Meta Definitions that define the Content objects</param>
        /// <returns></returns>
        public IList<IWinXContent> GetContentObjects(IList<IMetaDefinition> metaDefs)
        {
            // Throws if metaDefs is null; an object matching several definitions in the list is
            // added once per match.
            IList<IWinXContent> content = new List<IWinXContent>();

            lock (locker)
            {
                foreach (var cnt in m_contentStorage.Values)
                {
                    foreach (var mt in metaDefs)
                    {
                        if (cnt.MetaUID == mt.UID)
                        {
                            if (cnt != null)
                            {
                                content.Add(cnt);
                            }
                        }
                    }

                }
            }

            return content;
        }


        /// <summary>
        /// Returns the count of the stored Content Objects
        /// </summary>
        public Int32 Count
        {
            get
            {
                lock (locker)
                {
                    return m_contentStorage.Count;
                }
            }
        }

        /// <summary>
        /// Checks for existance of a Content Object
        /// </summary>
        /// <returns></returns>
        public bool ContainsContentObject(Guid uid)
        {
            lock (locker)
            {
                return m_contentStorage.ContainsKey(uid);
            }
        }

        /// <summary>
        /// Returns a list with child objects. Returns null if parentUID does not exist or has no child.
        /// The list has only one level of children
        /// </summary>
        /// <param name="parentUID">UID of the parent content object</param>
        /// <returns></returns>
        public List<IWinXContent> GetChildContentObjects(Guid parentUID)
        {
            List<IWinXContent> tmpContentList = null;
            // The lookups below each take the lock separately, so an object removed in between can
            // make GetContentObject return null.
            if (ContainsContentObject(parentUID))
            {
              

                //Get ChildUIDs
                IList<IServiceGuid> childUIDs = GetContentObject(parentUID).ChildUIDs;
                //If we have at least one child
                if (childUIDs != null && childUIDs.Count > 0)
                {
                    // Child UIDs missing from RAM are skipped, so the list may be empty rather
                    // than null.
                    tmpContentList = new List<IWinXContent>();

                    //Get the content object for each child from RAM
                    foreach (var childUID in childUIDs)
                    {
                        IWinXContent child = GetContentObject(childUID.Guid);
                        if (child != null)
                        {
                            tmpContentList.Add(child);
                        }
                    }
                }
            }

            return tmpContentList;
        }

        /// <summary>
        /// Returns a list with child objects. Returns null if parentUID does not exist or has no child.
        /// Elements of the returned list, that do not exist in RAM, will be added to the 
        /// parameter itemsToLoadFromCache
        /// </summary>
        /// <param name="parentUID"></param>
        /// <param name="itemsToLoadFromCache">List with UIDs not loadable from RAM</param>
        /// <returns></returns>
        public List<IWinXContent> GetChildContentObjects(Guid parentUID, out List<Guid> itemsToLoadFromCache)
        {
            // Always assigned, even when the parent is missing, so callers never receive null
            // here.
            itemsToLoadFromCache = new List<Guid>();

            List<IWinXContent> tmpContentList = null;
            if (ContainsContentObject(parentUID))
            {
              

                //Get ChildUIDs
                IList<IServiceGuid> childUIDs = GetContentObject(parentUID).ChildUIDs;
                //If we have at least one child
                if (childUIDs != null && childUIDs.Count > 0)
                {
                    tmpContentList = new List<IWinXContent>();


                    //Get the content object for each child from RAM
                    foreach (var childUID in childUIDs)
                    {
                        IWinXContent child = GetContentObject(childUID.Guid);
                        if (child != null)
                        {
                            tmpContentList.Add(child);
                        }
                        else
                        {
                            // Missing children are reported to the caller instead of being
                            // dropped.
                            itemsToLoadFromCache.Add(childUID.Guid);
                        }
                    }
                }
            }

            return tmpContentList;
        }


        /// <summary>
        /// Returns the list of parents of the content objet. Returns null if childUID does not exist or has no parent.
        /// </summary>
        /// <param name="childUID"></param>
        /// <returns></returns>
        public List<IWinXContent> GetParentContentObjects(Guid childUID)
        {
            List<IWinXContent> tmpContentList = null;
            if (ContainsContentObject(childUID))
            {
                //Get ParentUIDs
                IList<IServiceGuid> parentUIDs = GetContentObject(childUID).ParentUIDs;
                //If we have at least one parent
                if (parentUIDs != null && parentUIDs.Count > 0)
                {
                    tmpContentList = new List<IWinXContent>();

                    
                    //Get the content object for each parent from RAM
                    foreach (var parentUID in parentUIDs)
                    {
                        IWinXContent parent = GetContentObject(parentUID.Guid);
                        if (parent != null)
                        {
                            tmpContentList.Add(parent);
                        }
                    }
                }
            }

            return tmpContentList;
        }


        /// <summary>
        /// Returns the content object with the given uid followed by all of its descendants found in RAM.
        /// Returns null if parentUID does not exist.
        /// </summary>
        /// <param name="parentUID"></param>
        /// <returns></returns>
        public List<IWinXContent> GetChildTree(Guid parentUID)
        {
            // The result lists the parent first, then descendants in depth-first order.
            List<IWinXContent> tmpContentList = null;
            if (ContainsContentObject(parentUID))
            {
                 tmpContentList = new List<IWinXContent>();
                     

                //Get ParentContentObject
                IWinXContent parent = GetContentObject(parentUID);
                if (parent != null)
                {
                    tmpContentList.Add(parent);
                }

                AddChildren(parentUID, tmpContentList);

                
            }

            return tmpContentList;
        }


        /// <summary>
        /// Recurses into every child UID even if that child is not in RAM; a cycle in ChildUIDs
        /// would recurse without end.
        /// </summary>
        private void AddChildren(Guid parentUID, List<IWinXContent> treeContentList)
        {
            
            IWinXContent parentContentObject = GetContentObject(parentUID);

            if (parentContentObject != null)
            {

                //Get ChildUIDs
                IList<IServiceGuid> childUIDs = parentContentObject.ChildUIDs;

                //If we have at least one child
                if (childUIDs != null && childUIDs.Count > 0)
                {


                    //Get the content object for each child from RAM
                    foreach (var childUID in childUIDs)
                    {
                        IWinXContent child = GetContentObject(childUID.Guid);
                        if (child != null)
                        {
                            treeContentList.Add(child);
                        }
                        // A child shared by several parents is added once for each path leading to
                        // it.
                        AddChildren(childUID.Guid, treeContentList);
                    }
                }
            }
        }
    }

}
