using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Geography;

namespace CYVIVEX.Data

{
    /// <summary>
    /// Abstract base class for all DataProvider
    /// </summary>
    public abstract class DataFactory
    {
        /// <summary>
        /// Guards only the swap of the m_dataPool reference; each method copies the reference under
        /// this lock and then works on the copy, so a concurrent ClearPool cannot null it mid-call.
        /// The pool itself is locked separately inside DataPool.
        /// </summary>
        private object poolLock = new Object();

        //shared object pool
        #region "object pool and repository"
        private DataPool m_dataPool = new DataPool();

        /// <summary>
        /// Ids that DeliverObject never creates an instance for when they are missing from the
        /// pool. A pooled object with one of these ids is still returned.
        /// </summary>
        private Guid[] BLOCKED_GUIDS = {
        new Guid("4A9F14B6-0089-4D22-A85E-826A616A28EF"),
        new Guid("8d66e0db-877f-46b5-83af-f691ad8f5df3"),
        new Guid("a28ca629-4174-43dd-93f8-188e8395b616"),
        new Guid("d9890fe0-5c34-11e3-949a-0800200c9a66"),
        new Guid("ae66b7ee-3068-44c3-8bf9-451b9cd3f560"),
        new Guid("27263C26-5339-484E-9EFC-A300F37952A3"),
        new Guid("B0D8A6AC-2120-497E-8FD5-AC240B524312"),
        new Guid("EDE2AC11-AE7F-4B33-A3C2-4BD49C1E3DBD"),
        new Guid("206A7A97-555E-4DEE-AD8C-A7D477F414A3"),
        new Guid("74ABFB6A-2345-4C1A-B0DB-8337725F3BD2"),
        new Guid("41A1C85B-E62F-467F-9044-994F3CCCEE67")
    };

        public abstract CYVIVEXClassList<MetaClass> AllMetaClasses();

        /// <summary>
        /// Provied DataFactory with possibility of enumerate objects available. (Short lived)
        /// </summary>
        /// <param name="metaClass"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public abstract BaseClass CreateInstance(MetaClass metaClass, Guid? uid = null);


        public virtual IDataProvider DataProvider { get; set; }

        /// <summary>
        /// Converts Base CYVIVEX Type (PropertyTypes) to DBType.
        /// LOBs are saved as xBulkMetaData and the actual Bulk Data is saved in the db so users can query them without the data access layer
        /// </summary>
        /// <param name="pType">CYVIVEX Type</param>
        /// <returns></returns>
        public Type ConvertToDbType(PropertyTypes pType)
        {
            Type type = null;
            switch (pType)
            {
                case PropertyTypes.Bool:
                    type = typeof(bool);
                    break;
                case PropertyTypes.Url:
                case PropertyTypes.Tag:
                case PropertyTypes.Text:
                case PropertyTypes.MultiText:
                case PropertyTypes.xBulkMetaData:
                case PropertyTypes.NettoList:
                case PropertyTypes.CLOB:
                    type = typeof(string);
                    break;
                case PropertyTypes.Int:
                    // Int, Decimal and DateTime map to CLR types directly, so readings hold
                    // unboxed-compatible values without a conversion step.
                    type = typeof(int); //No type conversion here to prevet overly costly conversions (unboxing) within the DBPropertyReadings
                    break;
                case PropertyTypes.Long:
                    type = typeof(long);
                    break;
                case PropertyTypes.Decimal:
                    type = typeof(double); //No type conversion here to prevet overly costly conversions (unboxing) within the DBPropertyReadings
                    break;
                case PropertyTypes.DateTime:
                    type = typeof(DateTime); //No type conversion here to prevet overly costly conversions (unboxing) within the DBPropertyReadings
                    break;
                case PropertyTypes.UID:
                    type = typeof(Guid);
                    break;
                case PropertyTypes.File:
                    // File maps to double.
                    type = typeof(double);
                    break;
                case PropertyTypes.Timespan:
                    type = typeof(string);
                    break;
                case PropertyTypes.Geography:
                    type = typeof(string);
                    break;
                default:
                    type = typeof(object);
                    break;
            }
            return type;
        }

        public object ConvertToDatabaseGeographyObject(Geography geography)
        {
            return GeographyConverter.ConvertToDBGeography(geography);
        }

        public virtual TimeZoneInfo DatabaseTimeZone { get; internal set; }

        /// <summary>
        /// Retrieve a BaseClass item from the shared object pool using its Id and the Id of the Classification
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="id"></param>
        /// <param name="outOfDate">Indicates of the content of the BaseClass is out of date (not actual w.r.t. some seconds ago)</param>
        /// <returns></returns>
        public virtual BaseClass GetObjectFromPool(MetaClass mc, Guid id, out Boolean outOfDate)
        {
            // The meta class is ignored here; lookup is by id alone because the pool keeps one
            // flat id table across all classes.
            return GetObjectFromPool(id, out outOfDate);
        }

        /// <summary>
        /// Retrieve a BaseClass item from the shared object pool using its Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="outOfDate">Indicates of the content of the BaseClass is out of date (not actual w.r.t. some seconds ago)</param>
        /// <returns></returns>
        public virtual BaseClass GetObjectFromPool(Guid id, out Boolean outOfDate)
        {
            // Set before the guard so the out parameter is defined even when the call asserts on
            // an empty id.
            outOfDate = false;
            if (id == Guid.Empty)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10703, this);
                return null;
            }

            BaseClass result = null;
            int period = 0;

            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }

            // The pool is null after ClearPool(false); the lookup is then skipped and the result
            // stays null.
            if (dataPool != null)
                dataPool.TryGetItem(id, out result, out period);

            // The pool reports how many seconds an item is past its validity period, so any
            // positive value means stale. Example: validity 120 s and last update 150 s ago gives
            // 30, so outOfDate is true while content updates are active.
            outOfDate = Environment.ContentUpdateActive && period > 0;
            return result;
        }

        /// <summary>
        ///  Deliver BaseClass item from the shared object pool using its Id and the Id of the Classification
        /// </summary>
        /// <param name="metaClass"></param>
        /// <param name="id"></param>
        /// <param name="outOfDate">Indicates of the content of the BaseClass is out of date (not actual w.r.t. some seconds ago)</param>
        /// <returns></returns>
        public virtual BaseClass DeliverObject(MetaClass metaClass, Guid id, out Boolean outOfDate)
        {
            outOfDate = false;
            if (id == Guid.Empty)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11001, this);
                return null;
            }

            BaseClass result = null;
            int period = 0;

            bool found = false;

            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
                found = dataPool.TryGetItem(id, out result, out period);

            // Not pooled: a new instance is created, but it is not added to the pool here; the
            // caller must call AddItemToPool if it should be cached.
            if (!found)
            {
                // A meta class is only needed to create an instance, so a null one is tolerated
                // when the item is already pooled.
                if (metaClass == null)
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11000, this);

                    return null;
                }

                // filter internal objects
                if (BLOCKED_GUIDS.Contains(id))
                    return null;

                result = CreateInstance(metaClass, id);
                if (result == null)
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11002, this);
            }

            // For a newly created instance period is still 0, so outOfDate is always false. Meta
            // classes and meta properties are only reported stale while meta data editing is
            // enabled.
            if (result is MetaClass || result is MetaProperty)
                outOfDate = Environment.MetaDataEditingEnabled() ? (Environment.ContentUpdateActive && period > 0) : false;
            else
                outOfDate = Environment.ContentUpdateActive && period > 0;


            return result;
        }

        /// <summary>
        /// Add a BaseClass instance to the shared object pool
        /// </summary>
        /// <param name="item"></param>
        public virtual void AddItemToPool(BaseClass item)
        {
            if (item == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11003, this);

                return;
            }

            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
                dataPool.AddItem(item);
        }

        /// <summary>
        /// Remove a BaseClass instance from the shared object pool
        /// </summary>
        /// <param name="item"></param>
        /// <param name="force">If force == true the item gets removed disregarded of its saved state.</param>
        public virtual void RemoveItemFromPool(BaseClass item, Boolean force = false)
        {
            if (item == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11004, this);

                return;
            }

            // Non-short-circuit | means IsSaved() is always called, even when force is true.
            // Unsaved items stay pooled unless forced so pending changes are not lost.
            if (item.IsSaved() | force)
            {
                DataPool dataPool;
                lock (poolLock)
                {
                    dataPool = m_dataPool;
                }
                if (dataPool != null)
                    dataPool.RemoveItem(item);
            }
        }

        public void RemoveInheritance(Guid superId, Guid derivateId)
        {
            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
                dataPool.RemoveInheritance(superId, derivateId);
        }

        public void AddInheritance(Guid superId, Guid derivateId)
        {
            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
                dataPool.AddInheritance(superId, derivateId);
        }

        /// <summary>
        /// Clears all in memory objects of the specified class in object pool
        /// </summary>
        /// <param name="metaClassId"></param>
        public virtual void ClearInstancesFromPool(Guid metaClassId)
        {
            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
                dataPool.ClearInstances(metaClassId);
        }

        /// <summary>
        /// Clear all items of the datapool
        /// </summary>
        internal virtual void ClearPool(bool reInitialize = true)
        {
            // int.MaxValue marks "no previous period" so the new pool keeps its default validity.
            int savedPoolValidityTime = int.MaxValue;
            DataPool tmpDataPool;

            lock (poolLock)
            {
                tmpDataPool = m_dataPool;
                // The reference is swapped under the lock and the old pool is cleared outside it,
                // so readers see either the old pool or the fresh one, never a half-cleared
                // reference. With reInitialize false every later pool operation becomes a no-op.
                if (reInitialize)
                    m_dataPool = new DataPool();
                else
                    m_dataPool = null;
            }

            if (tmpDataPool != null)
            {
                savedPoolValidityTime = tmpDataPool.ValidityPeriode;
                tmpDataPool.Clear();
                // Carries the configured validity period over to the replacement pool; otherwise a
                // reset would fall back to the default of 120 s.
                if (reInitialize && savedPoolValidityTime != int.MaxValue)
                    m_dataPool.ValidityPeriode = savedPoolValidityTime;
            }
        }

        protected virtual Boolean TryGetItemFromPool(Guid id, out BaseClass item, out Boolean outOfDate)
        {
            item = null;
            outOfDate = false;

            // Starts at -1 so a missing pool is never reported as out of date.
            int period = -1;
            Boolean found = false;

            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
                found = dataPool.TryGetItem(id, out item, out period);

            // The system design objects are never reported stale, whatever their age.
            outOfDate = !IsVirtualSystemObject(item) && (Environment.ContentUpdateActive && period > 0);

            return found;
        }

        protected Boolean IsVirtualSystemObject(BaseClass item)
        {
            return item != null &&
                (item is SystemDesignMetaClass ||
                item is SystemDesignMetaProperty ||
                item is SystemDesignMetaProxy ||
                item is SystemDesignMetaProxyProperty);
        }


        protected virtual CYVIVEXClassList<BaseClass> AllItemsFromPool(MetaClass mClass)
        {
            if (mClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11006, this);

                return new CYVIVEXClassList<BaseClass>();
            }

            return AllItemsFromPool(mClass.UID);
        }

        public virtual CYVIVEXClassList<BaseClass> AllItemsFromPool(Guid metaClassId)
        {
            return AllItemsFromPool(metaClassId, false);
        }

        public virtual CYVIVEXClassList<BaseClass> AllItemsFromPool(Guid metaClassId, Boolean onlyDirectContent)
        {
            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            // Returns null when the pool has been removed, unlike UnsavedItemsInPool, which
            // returns an empty list; callers must handle both.
            if (dataPool != null)
                return dataPool.AllItems(metaClassId, onlyDirectContent);
            return null;
        }

        protected virtual int PoolValidityPeriode
        {
            get
            {
                lock (poolLock)
                {
                    if (m_dataPool != null)
                        return m_dataPool.ValidityPeriode;
                }
                // 0 is returned when there is no pool, and setting the value is then silently
                // ignored.
                return 0;
            }
            set
            {
                lock (poolLock)
                {
                    if (m_dataPool != null)
                        m_dataPool.ValidityPeriode = value;
                }
            }
        }

        public virtual CYVIVEXClassList<BaseClass> UnsavedItemsInPool()
        {
            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
                return dataPool.UnsavedObjects();
            return new CYVIVEXClassList<BaseClass>();
        }

        public virtual Dictionary<Guid, int> PoolSize()
        {
            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            // An empty result is returned when the pool has been removed by ClearPool(false).
            if (dataPool != null)
                return dataPool.PoolSize();
            return new Dictionary<Guid, int>();
        }

        public virtual CYVIVEXClassList<BaseClass> UnsavedItemsInPool(MetaClass mClass)
        {
            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            // mClass is dereferenced without a null check.
            if (dataPool != null)
                return dataPool.UnsavedObjects(mClass.UID);
            return new CYVIVEXClassList<BaseClass>();
        }

        protected virtual bool UpdateItemValidityTimeStamp(BaseClass item)
        {
            if (item == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11007, this);

                return false;
            }

            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
                return dataPool.UpdateItemValidityTimeStamp(item);
            return false;
        }

        /// <summary>
        /// Disposes all expired objects which are saved in the datebase. 
        /// Unsaved (transient) objects are not disposed.
        /// </summary>
        public virtual int ExecuteGarbageCollection(MetaClass mClass)
        {
            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            // Only saved objects are disposed; the expiry test is in
            // DataPool.DisposeExpiredObjects.
            if (dataPool != null)
                return dataPool.DisposeExpiredObjects(mClass.UID);
            return 0;
        }

        /// <summary>
        /// Executes all GC of all metaclasses
        /// </summary>
        public virtual int DisposeAllExpiredObjects()
        {
            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
                return dataPool.DisposeExpiredObjects();
            return 0;
        }

        /// <summary>
        /// Initializes data pool with inheritance structure
        /// </summary>
        /// <param name="metaClasses"></param>
        public virtual void InitPoolStructure(CYVIVEXClassList<MetaClass> metaClasses)
        {
            if (metaClasses == null || metaClasses.Count == 0)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 11008, this);

                return;
            }

            DataPool dataPool;
            lock (poolLock)
            {
                dataPool = m_dataPool;
            }
            if (dataPool != null)
            {
                // All structure nodes are created first, so that AddInheritance below finds both
                // ends; AddInheritance silently does nothing when either id is unknown.
                List<Guid> metaClassIds = new List<Guid>();
                foreach (MetaClass mClass in metaClasses)
                    metaClassIds.Add(mClass.UID);
                dataPool.BuildHierarchy(metaClassIds.ToArray());
                foreach (MetaClass mClass in metaClasses)
                {
                    Guid? inheritanceUID = mClass.InheritanceUID();
                    // A null or empty inheritance id marks a root class and gets no parent link.
                    if (inheritanceUID != null && inheritanceUID != Guid.Empty)
                        dataPool.AddInheritance((Guid)inheritanceUID, mClass.UID);
                }
            }
        }


        #endregion

        public virtual CYVIVEXEnvironment Environment { get; set; }

        public virtual void Terminate()
        {
            if (DataProvider != null)
            {
                DataProvider.CloseConnection();
            }
        }
    }
}
