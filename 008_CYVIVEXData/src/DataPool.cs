/*
 * Keeps an in-memory cache of BaseClass objects indexed two ways. m_hashTable maps each object UID
 * to its DataPoolItem for direct lookup. m_pool maps class ids to DataPoolStructureItem nodes,
 * each holding its class's objects and linking to the nodes of derived classes, so a class query
 * can walk down the inheritance tree. AddItem files an object under its ClassID node and in the id
 * table, and RemoveItem, ClearInstances and DisposeExpiredObjects normally take it out of both.
 * Each DataPoolItem records when it was added or refreshed, and CalculateOutOfDateTimer turns that
 * age into seconds overdue against ValidityPeriode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data
{
    /// <summary>
    /// Every access to m_pool and m_hashTable happens under dataPoolLock, and methods that call
    /// each other re-enter that same lock.
    /// </summary>
    class DataPool
    {

        /// <summary>
        /// Maps class id to node. Nodes are created for ids passed to BuildHierarchy, for the
        /// ClassID of each added object, for each non-relation MetaClass added as an object, and
        /// for every inheritance parent those name.
        /// </summary>
        protected Dictionary<Guid, DataPoolStructureItem> m_pool = new Dictionary<Guid, DataPoolStructureItem>();
        /// <summary>
        /// Flat table over all classes; ItemExists and GetItem consult only this table, so an
        /// object counts as pooled exactly when it has an entry here.
        /// </summary>
        protected Dictionary<Guid, DataPoolItem> m_hashTable = new Dictionary<Guid, DataPoolItem>();
        private object dataPoolLock = new Object();

        /// <summary>
        /// Seconds each new pool copies into ValidityPeriode; an item that is not refreshed becomes
        /// overdue after 120 s. Changing it affects only pools created afterwards.
        /// </summary>
        public static int c_ItemValidityPeriode = 120; //validity in sec

        public DataPool()
        {
            lock (dataPoolLock)
            {
                m_pool = new Dictionary<Guid, DataPoolStructureItem>();
                m_hashTable = new Dictionary<Guid, DataPoolItem>();
            }
            m_validtyPeriode = c_ItemValidityPeriode;
        }

        /// <summary>
        /// Pre-creates empty nodes so AddInheritance, which only links existing nodes, has both
        /// ends available; ids already present keep their node and contents, so repeats are
        /// harmless.
        /// </summary>
        public virtual void BuildHierarchy(Guid[] ids)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                Guid id = ids[i];
                lock (dataPoolLock)
                {
                    if (m_pool.ContainsKey(id) == false)
                        m_pool.Add(id, new DataPoolStructureItem(id));
                }
            }
        }

        /// <summary>
        /// Returns false when either node is missing or the link did not exist. Items already
        /// pooled in the derived node stay there.
        /// </summary>
        internal bool RemoveInheritance(Guid superId, Guid derivateId)
        {
            lock (dataPoolLock)
            {
                DataPoolStructureItem superItem, derivateItem;
                if (m_pool.TryGetValue(superId, out superItem) && m_pool.TryGetValue(derivateId, out derivateItem))
                    return superItem.RemoveChildStructure(derivateItem);
            }
            return false;
        }

        /// <summary>
        /// Links only nodes that already exist and creates none, unlike AddStructureItem; a
        /// repeated link is ignored because AddChildStructure compares nodes by ID.
        /// </summary>
        internal bool AddInheritance(Guid superId, Guid derivateId)
        {
            lock (dataPoolLock)
            {
                DataPoolStructureItem superItem, derivateItem;
                if (m_pool.TryGetValue(superId, out superItem) && m_pool.TryGetValue(derivateId, out derivateItem))
                    superItem.AddChildStructure(derivateItem);
            }
            return false;
        }

        /// <summary>
        /// A negative period switches expiry off, since CalculateOutOfDateTimer then reports 0 for
        /// every item; the constructor replaces this -1 start value with c_ItemValidityPeriode.
        /// </summary>
        private int m_validtyPeriode = -1;
        public virtual int ValidityPeriode
        {
            get { return m_validtyPeriode; }
            set { m_validtyPeriode = value; }
        }


        public virtual void AddItem(BaseClass obj)
        {
            if (obj == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11200, this);

                return;
            }

            // A UID already in the id table is rejected with a warning, so the existing entry and
            // its timestamp stay untouched.
            if (ItemExists(obj))
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 21202, this, string.Format("{0} does already exist in pool", obj.ID));
                return;
            }

            lock (dataPoolLock)
            {
                Guid classId = obj.ClassID;

                DataPoolStructureItem structureItem = null;
                DataPoolItem poolItem = null;
                // A class seen for the first time gets its node here, attached under its parent's
                // node when obj.MetaClass names an inheritance parent.
                if (m_pool.TryGetValue(classId, out structureItem) == false)
                {
                    MetaClass metaClass = obj.MetaClass;
                    structureItem = AddStructureItem(classId, metaClass);

                    poolItem = new DataPoolItem(obj);
                    structureItem.Add(obj.UID, poolItem);
                }
                else
                {
                    // The search includes derived nodes; if the UID is already anywhere below,
                    // poolItem stays null and neither map changes.
                    if (structureItem.ContainsID(obj.UID, true) == false)
                    {
                        poolItem = new DataPoolItem(obj);
                        structureItem.Add(obj.UID, poolItem);
                    }
                }
                // A non-relation MetaClass also gets a node for its own UID so its instances can
                // be filed under it. Example: adding MetaClass M (UID m) that inherits from P (UID
                // p) stores M in the node of its ClassID, then creates node m and links it under
                // node p.
                if (obj is MetaClass && (obj as MetaClass).ClassType != MetaClassTypes.Relation)
                {
                    AddStructureItem(obj.UID, (obj as MetaClass));
                }
                // Only a freshly created pool item enters the id table, so both maps refer to the
                // same DataPoolItem.
                if (poolItem != null && m_hashTable.ContainsKey(obj.UID) == false)
                    m_hashTable.Add(obj.UID, poolItem);
            }
        }

        /// <summary>
        /// Gets or creates the class node. If the MetaClass has a non-null InheritanceUID, the
        /// parent node is also got or created and the class node attached as its child. AddItem
        /// calls this while holding the lock, which Monitor lets the same thread re-enter.
        /// </summary>
        protected DataPoolStructureItem AddStructureItem(Guid classId, MetaClass mc)
        {
            DataPoolStructureItem structureItem;
            lock (dataPoolLock)
            {
                if (m_pool.TryGetValue(classId, out structureItem) == false)
                {
                    structureItem = new DataPoolStructureItem(classId);
                    m_pool.Add(classId, structureItem);
                }
                if (mc != null)
                {
                    Guid? inheritanceId = mc.InheritanceUID();
                    DataPoolStructureItem inheritanceStructureItem = null;
                    if (inheritanceId != null)
                    {
                        if (m_pool.TryGetValue((Guid)inheritanceId, out inheritanceStructureItem) == false)
                        {
                            inheritanceStructureItem = new DataPoolStructureItem((Guid)inheritanceId);
                            m_pool.Add((Guid)inheritanceId, inheritanceStructureItem);
                        }
                        inheritanceStructureItem.AddChildStructure(structureItem);
                    }
                }
            }
            return structureItem;
        }

        public virtual void RemoveItem(BaseClass obj)
        {
            if (obj == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11201, this);
                return;
            }

            if (ItemExists(obj))
            {
                lock (dataPoolLock)
                {
                    DataPoolStructureItem structureItem = null;
                    // The search reaches derived nodes too. A system object refused by Remove is
                    // still found by ContainsID, so its id-table entry remains; when the class
                    // node is missing the entry is dropped anyway.
                    if (m_pool.TryGetValue(obj.ClassID, out structureItem))
                        structureItem.Remove(obj.UID, true);

                    if (m_hashTable.ContainsKey(obj.UID) && (structureItem == null || structureItem.ContainsID(obj.UID, true) == false))
                        m_hashTable.Remove(obj.UID);
                }
            }
            else
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 21203, this, string.Format("{0} does not exist in pool", obj.ID));
        }

        /// <summary>
        /// Restarts the item's validity period by resetting its timestamp to now. obj must be
        /// non-null, and the result is false whether or not the UID was found.
        /// </summary>
        public virtual bool UpdateItemValidityTimeStamp(BaseClass obj)
        {
            lock (dataPoolLock)
            {
                if (m_hashTable.ContainsKey(obj.UID))
                    m_hashTable[obj.UID].UpdateUpdateTimeStamp();
            }
            return false;
        }

        /// <summary>
        /// Membership is decided by the id table alone; classID is not consulted.
        /// </summary>
        public virtual bool ItemExists(Guid id, Guid classID)
        {
            lock (dataPoolLock)
            {
                return m_hashTable.ContainsKey(id);
            }
        }

        public virtual void ClearInstances(Guid metaClassId)
        {
            lock (dataPoolLock)
            {
                DataPoolStructureItem structureItem = null;
                if (m_pool.TryGetValue(metaClassId, out structureItem))
                {
                    // Only items held directly by this class are dropped; derived classes keep
                    // theirs, and the links to them stay.
                    List<DataPoolItem> clearedItems = structureItem.Items();
                    // Items() returns a copy, so removing from the node inside this loop is
                    // allowed. System objects refused by Remove stay in the node and in the id
                    // table.
                    foreach (DataPoolItem dpItem in clearedItems)
                    {
                        structureItem.Remove(dpItem.ItemObject.UID, false);
                        if (m_hashTable.ContainsKey(dpItem.ItemObject.UID) && structureItem.ContainsID(dpItem.ItemObject.UID, false) == false)
                            m_hashTable.Remove(dpItem.ItemObject.UID);
                    }
                }
            }
        }

        public virtual bool ItemExists(BaseClass obj)
        {
            if (obj == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11202, this);
                return false;
            }

            return ItemExists(obj.UID, obj.ClassID);
        }

        /// <summary>
        /// Returns seconds past ValidityPeriode, or 0 while still valid. With ValidityPeriode 120,
        /// a last update 150 s ago gives period 150 and result 30, while 100 s ago gives 0.
        /// Convert.ToInt32 rounds the seconds to the nearest integer.
        /// </summary>
        private int CalculateOutOfDateTimer(DataPoolItem item)
        {
            if (ValidityPeriode < 0)
                return 0;

            TimeSpan diffTime = DateTime.Now.Subtract(item.lastUpdateTS);
            int period = Convert.ToInt32(diffTime.TotalSeconds);
            if (period > ValidityPeriode)
                return period - ValidityPeriode;
            return 0;
        }

        public virtual BaseClass GetItem(Guid id)
        {
            int out_of_date;
            return GetItem(id, out out_of_date);
        }

        /// <summary>
        /// outOfDateSince is -1 when the id is unknown and 0 or more when found; DataFactory treats
        /// a value above 0 as out of date.
        /// </summary>
        public virtual BaseClass GetItem(Guid id, out int outOfDateSince)
        {
            outOfDateSince = -1;
            lock (dataPoolLock)
            {
                DataPoolItem result = null;
                if (m_hashTable.TryGetValue(id, out result))
                {
                    outOfDateSince = CalculateOutOfDateTimer(result);
                    return result.ItemObject;
                }
            }
            return null;
        }

        public virtual bool TryGetItem(Guid id, out BaseClass item)
        {
            var out_of_date = 0;
            return TryGetItem(id, out item, out out_of_date);
        }

        /// <summary>
        /// Reports found exactly when GetItem returns an object; the overdue seconds pass through
        /// unchanged.
        /// </summary>
        public virtual bool TryGetItem(Guid id, out BaseClass item, out int outOfDateSince)
        {
            item = null;
            outOfDateSince = -1;

            item = GetItem(id, out outOfDateSince);
            return item != null;
        }

        /// <summary>
        /// Counts the class's own items plus those of every derived node reachable below it,
        /// without removing repeats.
        /// </summary>
        public virtual int Count(Guid classID)
        {
            DataPoolStructureItem structureItem = null;
            lock (dataPoolLock)
            {
                if (m_pool.TryGetValue(classID, out structureItem))
                    return structureItem.AllItems(false).Count;
            }
            return 0;
        }

        /// <summary>
        /// AddUnique drops objects reached more than once, which happens when one derived node is
        /// linked under several nodes along the walk; an unknown class id yields an empty list.
        /// </summary>
        public virtual CYVIVEXClassList<BaseClass> AllItems(Guid classID, bool onlyDirectContent = false)
        {
            DataPoolStructureItem structureItem = null;
            CYVIVEXClassList<BaseClass> bcList = new CYVIVEXClassList<BaseClass>();
            lock (dataPoolLock)
            {
                if (m_pool.TryGetValue(classID, out structureItem))
                {
                    foreach (DataPoolItem dpItem in structureItem.AllItems(onlyDirectContent))
                        bcList.AddUnique(dpItem.ItemObject);
                    return bcList;
                }
            }
            return new CYVIVEXClassList<BaseClass>();
        }

        /// <summary>
        /// Sums direct items only, so each object is counted once, in the node of its class, and
        /// not again through parent links.
        /// </summary>
        public virtual int Count()
        {
            int result = 0;
            lock (dataPoolLock)
            {
                foreach (DataPoolStructureItem structureItem in m_pool.Values)
                    result += structureItem.Items().Count;
            }
            return result;
        }

        /// <summary>
        /// Counts direct items per node, including nodes that hold none, such as those made by
        /// BuildHierarchy.
        /// </summary>
        public virtual Dictionary<Guid, int> PoolSize()
        {
            Dictionary<Guid, int> result = new Dictionary<Guid, int>();
            // Iterates m_pool under dataPoolLock.
            lock (dataPoolLock)
            {
                foreach (KeyValuePair<Guid, DataPoolStructureItem> kvp in m_pool)
                    result.Add(kvp.Key, kvp.Value != null ? kvp.Value.Items().Count : 0);
            }
            return result;
        }

        public virtual void Clear(Guid classID)
        {
            ClearInstances(classID);
        }

        public virtual void Clear()
        {
            lock (dataPoolLock)
            {
                // Each node's Clear keeps system objects and drops child links; the m_pool.Clear
                // below discards the nodes regardless.
                foreach (DataPoolStructureItem structureItem in m_pool.Values)
                    structureItem.Clear();
                // Clearing the node map releases the structure nodes; the id table is cleared
                // with it.
                m_pool.Clear(); //important because otherwise memory cannot be reclaimed by GC!!!
                m_hashTable.Clear();
            }
        }

        /// <summary>
        /// Disposes all expired and unsaved objects which are not used any more by GC
        /// </summary>
        public virtual int DisposeExpiredObjects(Guid classID)
        {
            // Only items held directly in this class's node are examined; derived nodes are left
            // alone.
            int removedObjects = 0;

            DataPoolStructureItem structureItem = null;
            lock (dataPoolLock)
            {
                if (m_pool.TryGetValue(classID, out structureItem))
                {
                    List<DataPoolItem> itemsToRemove = new List<DataPoolItem>();
                    foreach (DataPoolItem item in structureItem.Items())
                    {
                        // Unsaved objects are never disposed here, even when overdue; a saved
                        // object qualifies if it is overdue or marked deleted. Candidates are
                        // gathered before any removal.
                        if (item.ItemObject.IsSaved() && (CalculateOutOfDateTimer(item) > 0 || item.ItemObject.IsDeleted))
                            itemsToRemove.Add(item);
                    }
                    foreach (DataPoolItem item in itemsToRemove)
                    {
                        // A system object refused by Remove stays in the id table and is not
                        // disposed.
                        if (structureItem.Remove(item.ItemObject.UID, false) == false)
                            continue;
                        if (m_hashTable.ContainsKey(item.ItemObject.UID))
                            m_hashTable.Remove(item.ItemObject.UID);
                        // Dispose runs only after the object has left both maps, so the pool no
                        // longer hands it out.
                        item.ItemObject.Dispose();
                        removedObjects++;
                    }
                }
            }
            return removedObjects;
        }

        /// <summary>
        /// Disposes all expired and unsaved objects which are not used any more by GC
        /// </summary>
        public virtual int DisposeExpiredObjects()
        {
            int result = 0;
            lock (dataPoolLock)
            {
                // The per-class call changes node contents and the id table but never m_pool
                // itself, so enumerating m_pool.Keys stays valid; the lock is re-entered.
                foreach (Guid classId in m_pool.Keys)
                    result += DisposeExpiredObjects(classId);
            }
            return result;
        }

        /// <summary>
        /// Counts direct items of the class only, as UnsavedObjects does.
        /// </summary>
        public virtual int NbrOfUnsavedObjects(Guid classID)
        {
            return UnsavedObjects(classID).Count;
        }

        public virtual int NbrOfUnsavedObjects()
        {
            int result = 0;
            lock (dataPoolLock)
            {
                foreach (Guid classId in m_pool.Keys)
                    result += NbrOfUnsavedObjects(classId);
            }
            return result;
        }

        public virtual CYVIVEXClassList<BaseClass> UnsavedObjects(Guid classID)
        {
            CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();
            DataPoolStructureItem structureItem = null;
            List<DataPoolItem> proxyItems = null;
            lock (dataPoolLock)
            {
                if (m_pool.TryGetValue(classID, out structureItem))
                    proxyItems = structureItem.Items();
            }
            if (proxyItems != null)
            {
                // IsSaved is checked on a snapshot of the node's items taken under the lock, while
                // this loop runs outside it.
                foreach (DataPoolItem item in proxyItems)
                {
                    if (item != null && item.ItemObject != null && item.ItemObject.IsSaved() == false)
                        result.Add(item.ItemObject);
                }
            }
            return result;
        }

        public virtual CYVIVEXClassList<BaseClass> UnsavedObjects()
        {
            CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();
            // Iterates m_pool.Keys under the lock, which is reentrant for the per-class overload.
            lock (dataPoolLock)
            {
                foreach (Guid key in m_pool.Keys)
                    result.AddRange(UnsavedObjects(key));
            }
            return result;
        }

        public string GetStatusInfo()
        {
            return "status";
        }

    }

    /// <summary>
    /// Pairs a pooled object with the time it was added or last refreshed; that time is the only
    /// input to expiry.
    /// </summary>
    class DataPoolItem
    {
        public DataPoolItem(BaseClass itemObj)
        {
            lastUpdateTS = DateTime.Now;
            ItemObject = itemObj;
        }

        public virtual void UpdateUpdateTimeStamp()
        {
            lastUpdateTS = DateTime.Now;
        }

        public virtual DateTime lastUpdateTS { get; set; }

        public virtual BaseClass ItemObject { get; set; }
    }

    /// <summary>
    /// One node per class id: m_items holds objects filed directly under that class,
    /// m_childStructure the nodes of derived classes. Nodes compare equal by ID, which is what
    /// Contains relies on in AddChildStructure and RemoveChildStructure.
    /// </summary>
    class DataPoolStructureItem : IEquatable<DataPoolStructureItem>, IEquatable<object>
    {
        public Guid ID { get; set; }
        private Dictionary<Guid, DataPoolItem> m_items = new Dictionary<Guid, DataPoolItem>();
        private List<DataPoolStructureItem> m_childStructure = new List<DataPoolStructureItem>();

        public DataPoolStructureItem(Guid id)
        {
            ID = id;
        }

        public virtual Boolean AddChildStructure(DataPoolStructureItem newChild)
        {
            if (m_childStructure.Contains(newChild) == false)
            {
                m_childStructure.Add(newChild);
                return true;
            }
            return false;
        }

        public virtual Boolean RemoveChildStructure(DataPoolStructureItem child)
        {
            if (m_childStructure.Contains(child))
            {
                m_childStructure.Remove(child);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false and keeps the first item when the id is already held directly; derived
        /// nodes are not checked.
        /// </summary>
        public virtual Boolean Add(Guid itemID, DataPoolItem item)
        {
            if (m_items.ContainsKey(itemID) == false)
            {
                m_items.Add(itemID, item);
                return true;
            }
            return false;
        }

        public virtual List<DataPoolItem> Items()
        {
            return m_items.Values.ToList();
        }

        /// <summary>
        /// Depth-first over this node and each child subtree; a node reachable through two links
        /// contributes its items twice.
        /// </summary>
        public virtual List<DataPoolItem> AllItems(bool onlyDirectContent = false)
        {
            List<DataPoolItem> result = new List<DataPoolItem>(m_items.Values);
            if (!onlyDirectContent)
            {
                foreach (DataPoolStructureItem child in m_childStructure)
                {
                    result.AddRange(child.AllItems(onlyDirectContent));
                }
            }
            return result;
        }

        /// <summary>
        /// Direct items are checked before children; with fullSearch the first child subtree
        /// holding the id answers.
        /// </summary>
        public virtual Boolean TryGetItem(Guid itemID, out DataPoolItem item, Boolean fullSearch)
        {
            if (m_items.TryGetValue(itemID, out item))
                return true;

            if (fullSearch)
            {
                foreach (DataPoolStructureItem child in m_childStructure)
                {
                    if (child.TryGetItem(itemID, out item, fullSearch))
                        return true;
                }
            }

            item = null;
            return false;
        }

        /// <summary>
        /// System classifications, system design meta classes and system design meta properties are
        /// never removed. A refused item returns false without searching children, because its id
        /// was found here directly.
        /// </summary>
        public virtual Boolean Remove(Guid itemID, Boolean fullSearch)
        {
            if (m_items.ContainsKey(itemID))
            {
                DataPoolItem poolItem = m_items[itemID];
                if (poolItem.ItemObject is Kernel.Classification.SystemClassification ||
                    poolItem.ItemObject is SystemDesignMetaClass ||
                    poolItem.ItemObject is SystemDesignMetaProperty)
                    return false;

                return m_items.Remove(itemID);
            }

            if (fullSearch)
            {
                foreach (DataPoolStructureItem child in m_childStructure)
                {
                    if (child.Remove(itemID, fullSearch) == true)
                        return true;
                }
            }

            return false;
        }

        public virtual Boolean ContainsID(Guid itemID, Boolean fullSearch)
        {
            if (m_items.ContainsKey(itemID))
                return true;

            if (fullSearch)
            {
                foreach (DataPoolStructureItem child in m_childStructure)
                {
                    if (child.ContainsID(itemID, fullSearch) == true)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// System objects remain in m_items because Remove refuses them; all child links are
        /// dropped, while the child nodes keep their own items.
        /// </summary>
        public virtual void Clear()
        {
            foreach (Guid key in new List<Guid>(m_items.Keys)) //wegen Löschen im Loop
                Remove(key, false);
            m_childStructure.Clear();
        }

        public bool Equals(DataPoolStructureItem other)
        {
            if (other != null)
                return ID.Equals(other.ID);
            else
                return false;
        }

        /// <summary>
        /// Explicit implementation, so it does not replace object.Equals; only callers holding the
        /// node as IEquatable&lt;object&gt; reach it.
        /// </summary>
        bool IEquatable<object>.Equals(object other)
        {
            return other is DataPoolStructureItem && Equals((DataPoolStructureItem)other);
        }
    }
}
