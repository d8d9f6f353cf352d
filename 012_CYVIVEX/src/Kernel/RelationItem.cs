/*
 * Tracks the child links of one owner object under one relationship, keeping the links loaded from
 * the store in one list and pending additions and removals in two delta lists. InitLists loads the
 * stored links on first use and reloads them once the environment's validity period has passed,
 * but only while nothing is pending. The read methods merge the three lists into the current view.
 * AddDeltaChild and RemoveDeltaChild move entries between the lists. DeltaItems and
 * UnsavedRelationData collect what a save must write. All three lists are read and written under
 * childrenLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    internal class RelationItem
    {
        /// <summary>
        /// Supplies the metadata used to create new link records and to batch-load child objects.
        /// </summary>
        private Relationship m_relationship;
        private RelationalObject m_owner;

        /// <summary>
        /// Stored links for this owner; null means not loaded yet, which is what Initialized
        /// checks.
        /// </summary>
        private CYVIVEXClassList<RelationData> m_childs;
        /// <summary>
        /// SetChildren creates this and the removed list together with m_childs, so when m_childs
        /// is non-null the code relies on both delta lists existing too.
        /// </summary>
        private CYVIVEXClassList<RelationData> m_deltaAddedChilds;
        private CYVIVEXClassList<RelationData> m_deltaRemovedChilds;
        private object childrenLock = new object();
        /// <summary>
        /// Time of the last SetChildren, used by IsOutDated to age the loaded list.
        /// </summary>
        DateTime lastUpdated = DateTime.MinValue;

        /// <summary>
        /// Matches a RelationData by the UID of its child, or, for a null child, matches links
        /// whose Child is null.
        /// </summary>
        private class ChildPredicate
        {
            RelationalObject child;
            private ChildPredicate()
            {
            }

            public ChildPredicate(RelationalObject child)
            {
                this.child = child;
            }
            public bool Match(BaseClass data)
            {
                RelationData rData = null;
                if (data is RelationData)
                {
                    rData = (RelationData)data;
                }

                if (child == null)
                {
                    return (rData != null && rData.Child == null);
                }
                if (rData != null)
                {
                    // A NullReferenceException while reading the child UID counts as no match
                    // rather than ending the list search.
                    try
                    {
                        return (rData.ChildUID().HasValue && rData.ChildUID().Value == child.UID);
                    }
                    catch (NullReferenceException)
                    {

                        return false;
                    }

                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns true only when the list is loaded, has no unsaved entries and is older than the
        /// given seconds. For example, with a limit of 60 and a last load 90 seconds ago, 90 &gt;
        /// 60 gives true. A negative limit turns expiry off.
        /// </summary>
        protected bool IsOutDated(int outDatedAfterSeconds)
        {
            // The !Changed check means a list with pending edits is never reported stale, so a
            // reload cannot wipe out those edits.
            if (outDatedAfterSeconds >= 0 && Initialized && !Changed)
            {
                lock (childrenLock)
                {
                    DateTime current = DateTime.Now;
                    TimeSpan elapsed = current.Subtract(lastUpdated);
                    return (elapsed.TotalSeconds > outDatedAfterSeconds);
                }
            }
            return false;
        }

        public RelationItem(Relationship relationship, RelationalObject owner)
        {
            m_relationship = relationship;
            m_owner = owner;

            lock (childrenLock)
            {
                m_childs = null;
                m_deltaAddedChilds = null;
                m_deltaRemovedChilds = null;
            }
        }

        public void InitLists()
        {
            // A temporary owner never loads its links, so for it m_childs stays null unless
            // SetChildren is called directly.
            if (!m_owner.TemporaryInstance)
            {
                // A missing relationship or environment yields -1, so the list is loaded once and
                // never refreshed.
                if (!Initialized || IsOutDated(RelationShip?.Environment?.ValidityPeriode ?? -1))
                {
                    SetChildren(RelationShip.RelatedDataItems(m_owner));
                }
            }
        }

        /// <summary>
        /// A null argument leaves the state unchanged. Otherwise the stored list is rebuilt from
        /// the entries whose owner UID is this owner's, and both delta lists are replaced, so any
        /// pending additions and removals are dropped.
        /// </summary>
        public virtual void SetChildren(CYVIVEXClassList<RelationData> childs)
        {
            if (childs != null)
            {
                lock (childrenLock)
                {
                    m_childs = new CYVIVEXClassList<RelationData>();
                    foreach (RelationData child in childs)
                    {
                        if (child != null && child.OwnerUID() == m_owner.UID)
                        {
                            m_childs.Add(child);
                        }
                    }

                    m_deltaAddedChilds = new CYVIVEXClassList<RelationData>();
                    m_deltaRemovedChilds = new CYVIVEXClassList<RelationData>();
                    lastUpdated = DateTime.Now;
                }
            }
        }

        public virtual Relationship RelationShip
        {
            get { return m_relationship; }
        }

        public virtual CYVIVEXClassList<RelationalObject> Children() =>
            Children(null);

        /// <summary>
        /// When the relationship names a right target type, children that are not cached yet are
        /// fetched in one batch by UID instead of one at a time. Cached children come first, in
        /// comparer order, and batch-loaded ones follow. Deleted links are skipped.
        /// </summary>
        public virtual CYVIVEXClassList<RelationalObject> Children(IComparer<BaseClass> comparer)
        {
            bool getRight = RelationShip?.TargetTypeRight != null;
            CYVIVEXClassList<RelationalObject> children = new CYVIVEXClassList<RelationalObject>();
            CYVIVEXClassList<RelationData> relationItems = RelationData();
            List<Guid> relationChildGuids = getRight ? new List<Guid>() : null;

            if (comparer != null)
            {
                // Sorting affects only this merged copy, not the stored lists.
                relationItems.Sort(comparer);
            }

            foreach (var relDat in relationItems)
            {
                if (relDat != null && !relDat.IsDeleted)
                {
                    if (!relDat.IsChildCached && getRight)
                    {
                        if (relDat.ChildUID().HasValue)
                        {
                            relationChildGuids.Add(relDat.ChildUID().Value);
                        }
                    }
                    else
                    {
                        RelationalObject child = relDat.Child;
                        if (child != null)
                        {
                            children.Add(child);
                        }
                    }
                }
            }
            if (getRight && relationChildGuids.Count > 0)
            {
                CYVIVEXClassList<BaseClass> rChildren = m_owner.Environment.CYVIVEXDataFactory().GetBaseObjects(RelationShip.TargetTypeRight, relationChildGuids);
                // AddRangeUnique keeps an object that is already in the list from being added a
                // second time.
                children.AddRangeUnique(rChildren.Cast<RelationalObject>());
            }
            return children;
        }

        /// <summary>
        /// Unlike RelationData, this triggers no first load. An empty list is returned when nothing
        /// has been loaded.
        /// </summary>
        public CYVIVEXClassList<RelationData> GetCurrentlyLoadedRelationData()
        {
            if (Initialized)
            {
                return RelationData();
            }
            return new CYVIVEXClassList<RelationData>();
        }

        /// <summary>
        /// Builds the current view as the stored links plus the pending additions, minus the
        /// pending removals. It may first load or refresh the stored list through InitLists.
        /// </summary>
        public virtual CYVIVEXClassList<RelationData> RelationData()
        {
            CYVIVEXClassList<RelationData> addedChilds = new CYVIVEXClassList<RelationData>();

            InitLists();
            lock (childrenLock)
            {
                if (m_childs != null)
                {
                    addedChilds.AddRange(m_childs);
                }
                if (m_deltaAddedChilds != null)
                {
                    addedChilds.AddRange(m_deltaAddedChilds);
                }
                if (m_deltaRemovedChilds != null)
                {
                    foreach (RelationData fo in m_deltaRemovedChilds)
                    {
                        if (fo != null)
                        {
                            addedChilds.Remove(fo);
                        }
                    }
                }
            }
            return addedChilds;
        }

        /// <summary>
        /// Goes through UnsavedRelationData and so through DeltaItems, which calls Delete on each
        /// pending removal that is not yet deleted.
        /// </summary>
        public virtual bool Changed
        {
            get
            {
                return (UnsavedRelationData().Count > 0);
            }
        }

        public virtual bool Initialized
        {
            get
            {
                lock (childrenLock)
                {
                    return (m_childs != null);
                }
            }
        }

        /// <summary>
        /// Returns true when the child was restored from the pending removals or a new link was
        /// created. It returns false for a null child, for a child that is already linked, or when
        /// the list could not be loaded.
        /// </summary>
        public virtual bool AddDeltaChild(RelationalObject delta)
        {
            bool added = false;

            if (delta != null)
            {
                InitLists();

                lock (childrenLock)
                {
                    if (m_childs != null)
                    {
                        // Matches are collected before RemoveAll takes them out, so the restore
                        // loop below still has them.
                        var restoredChilds = m_deltaRemovedChilds.FindAll(new Predicate<RelationData>(new ChildPredicate(delta).Match));
                        if (m_deltaRemovedChilds.RemoveAll(new Predicate<RelationData>(new ChildPredicate(delta).Match)) > 0)
                        {
                            foreach (RelationData restored in restoredChilds)
                            {
                                // A restored link that was never stored goes back among the
                                // pending additions. A stored one returns to the stored list,
                                // which undoes the removal.
                                if (restored.IsNewInstance || restored.TemporaryInstance)
                                {
                                    m_deltaAddedChilds.Add(restored);
                                }
                                else
                                {
                                    m_childs.Add(restored);
                                }
                            }
                            added = true;
                        }
                        else
                        {
                            // The new link is created only if the child is in neither the stored
                            // list nor the pending additions, which keeps a child from being
                            // linked twice.
                            if (m_childs.FindAll(new Predicate<RelationData>(new ChildPredicate(delta).Match)).Count == 0 &&
                                m_deltaAddedChilds != null && m_deltaAddedChilds.FindAll(new Predicate<RelationData>(new ChildPredicate(delta).Match)).Count == 0)
                            {
                                RelationData newChild = null;
                                if (delta.TemporaryInstance) //Relations on temp. items are stored temporary
                                {
                                    newChild = (RelationData)m_relationship.DataMetaClass.CreateTemporaryInstance();
                                }
                                else
                                {
                                    newChild = (RelationData)m_relationship.DataMetaClass.CreateNewInstance(null, true);
                                }
                                newChild.Child = delta;
                                newChild.Owner = m_owner;
                                newChild.Relationship = m_relationship;
                                m_deltaAddedChilds.Add(newChild);
                                added = true;
                            }
                        }
                    }
                }
            }
            return added;
        }

        /// <summary>
        /// If the child is linked and not already pending removal, every matching entry moves from
        /// the stored and added lists into the removal list. A second call for the same child does
        /// nothing.
        /// </summary>
        public virtual void RemoveDeltaChild(RelationalObject delta)
        {
            InitLists();

            lock (childrenLock)
            {
                if (m_childs != null && m_deltaAddedChilds != null && m_deltaRemovedChilds != null)
                {
                    if (m_childs.FindAll(new Predicate<RelationData>(new ChildPredicate(delta).Match)).Count > 0 || m_deltaAddedChilds.FindAll(new Predicate<RelationData>(new ChildPredicate(delta).Match)).Count > 0)
                    {
                        if (m_deltaRemovedChilds.FindAll(new Predicate<RelationData>(new ChildPredicate(delta).Match)).Count == 0)
                        {
                            m_deltaRemovedChilds.AddRange(m_childs.FindAll(new Predicate<RelationData>(new ChildPredicate(delta).Match)));
                            m_deltaRemovedChilds.AddRange(m_deltaAddedChilds.FindAll(new Predicate<RelationData>(new ChildPredicate(delta).Match)));
                            m_deltaAddedChilds.RemoveAll(new Predicate<RelationData>(new ChildPredicate(delta).Match));
                            m_childs.RemoveAll(new Predicate<RelationData>(new ChildPredicate(delta).Match));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pending additions followed by the pending removals, and marks each removal
        /// deleted as a side effect. Initialized takes childrenLock again, which is allowed because
        /// C# locks are reentrant on the same thread.
        /// </summary>
        public virtual CYVIVEXClassList<RelationData> DeltaItems()
        {
            CYVIVEXClassList<RelationData> addedChilds = new CYVIVEXClassList<RelationData>();

            lock (childrenLock)
            {
                if (Initialized)
                {
                    if (m_deltaAddedChilds != null)
                    {
                        addedChilds.AddRange(m_deltaAddedChilds);
                    }
                    if (m_deltaRemovedChilds != null)
                    {
                        foreach (RelationData data in m_deltaRemovedChilds)
                        {
                            if (!data.IsDeleted)
                            {
                                data.Delete();
                            }
                            addedChilds.Add(data);
                        }
                    }
                }
            }

            return addedChilds;
        }

        /// <summary>
        /// Temporary links are never saved. New links are always saved. Existing links are saved
        /// only when they have unsaved property changes.
        /// </summary>
        private bool RelationDataItemToSave(RelationData item)
        {
            if (item != null)
            {
                if (item.TemporaryInstance)
                {
                    return false;
                }
                if (item.IsNewInstance)
                {
                    return true;
                }
                if (item.Properties != null && item.Properties.UnsavedProperties().Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual CYVIVEXClassList<RelationData> UnsavedRelationData()
        {
            CYVIVEXClassList<RelationData> addedChilds = new CYVIVEXClassList<RelationData>();

            foreach (RelationData data in DeltaItems())
            {
                if (RelationDataItemToSave(data))
                {
                    // AddUnique keeps a link from being listed twice when it shows up both here
                    // and in m_childs below.
                    addedChilds.AddUnique(data); // List also contains removed childs
                }
            }

            lock (childrenLock)
            {
                if (m_childs != null)
                {
                    foreach (RelationData relationObject in m_childs)
                    {
                        if (RelationDataItemToSave(relationObject))
                        {
                            addedChilds.AddUnique(relationObject);
                        }
                    }
                }
            }

            return addedChilds;
        }

        /// <summary>
        /// Searches the merged view, which may trigger a load, and returns the first link whose
        /// child UID equals the item's UID. It returns null when there is no match or the item is
        /// null.
        /// </summary>
        internal virtual RelationData RelationDataForChildItem(RelationalObject childItem)
        {
            if (childItem != null)
            {
                foreach (RelationData data in RelationData())
                {
                    if (data != null)
                    {
                        if (childItem.UID.Equals(data.ChildUID()))
                        {
                            return data;
                        }
                    }
                }
            }
            return null;
        }


    }
}
