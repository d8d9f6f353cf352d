using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Transactions;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Utility;

using CYVIVEX.Data.Utility;

using CYVIVEX.Data.DynamicLiveMode.DAO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Kernel.Geography;
using Microsoft.SqlServer.Types;
using System.Reflection;
using System.Data.SqlClient;

namespace CYVIVEX.Data.DynamicLiveMode
{
    public abstract partial class DLMDataFactory : DataFactory, IDataFactory
    {
        /// <summary>
        /// Upper bound for one batch: uid arrays are read in slices of this size, extraction
        /// switches to tasks above it, and bulk delete/save actions are cut into lists of at most
        /// this many items.
        /// </summary>
        protected const int MAX_WHERE_IN_SET_LENGTH = 500; // for optimization of MC InstanceDAO.Select(uid[])
        /// <summary>
        /// Caps how many extraction tasks the shared TaskFactory runs at once.
        /// </summary>
        private const int CONCURRENCY_LIMIT = 8;

        private static TaskFactory s_taskFactory;
        public static TaskFactory TaskFactory
        {
            get
            {
                // Lazy creation without a lock: two threads racing here may each build a
                // scheduler, and one of them is then dropped; callers only rely on some factory
                // with this cap.
                if (s_taskFactory == null)
                {
                    s_taskFactory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(CONCURRENCY_LIMIT)); //ensure we have at most CONCURRENCY_LIMIT concurrently running tasks (SQL queries) to avoid resource waste and DB performance loss
                }
                return s_taskFactory;
            }
        }

        private string m_dateTimeFormat = "YYYY-MM-DD hh:mm:ss.F";
        private string m_filePath = "";

        private HashSet<Guid> m_validTenantGuids = new HashSet<Guid>();

        private int m_deleteLevel = 0;
        private bool _skipAdaption = false;

        protected abstract void PreLoadDataForNewInstances(List<BaseClass> instances);

        public abstract MetaClass MetaClass(Guid id);

        // parameterized constructor
        public DLMDataFactory(bool skipDatabaseAdaption) :
            base()
        {
            this._skipAdaption = skipDatabaseAdaption;
        }

        public bool SkipDatabaseAdaptation
        {
            get => _skipAdaption;
        }

        public bool ExecuteDatabaseMaintenance(DatabaseMaintenanceType typ)
        {
            // no idea why we need this method for DataFactory
            return true;
        }

        /// <summary>
        /// Special case: Definitive delete tuples matching the provided criteria. (Also obsolete data in some _HIST tables)
        /// Should only be used by system class "TimeMonitoring"   =>  always available, even if system has been updated
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="markedBefore">when null, records marked as deleted will be deleted (retention = zero); otherwise retention (records will then be deleted which are marked before given DateTime)</param>
        /// <returns></returns>
        public bool HardDeleteRecords(MetaClass mc, DateTime? markedBefore = null)
        {
            // A fresh id per call, so the connection obtained and released here is owned by this
            // call alone.
            Guid connId = Guid.NewGuid();
            try
            {
                SqlConnection connection = DataProvider.GetConnection(connId);
                IBaseClassDAO dao = DynamicLiveModeProvider.GetInstance(mc.Environment).GetBaseClassDAO(mc.UID);
                // With a cutoff, only records marked as deleted before it are removed; without
                // one, the DAO hard delete is called on the whole table with the flag set.
                if (markedBefore != null)
                {
                    List<Guid> idsToDelete = dao.GetInstancesMarkedAsDeletedBefore(markedBefore, connection);
                    // An empty id list skips the DAO call entirely.
                    if (idsToDelete.Count > 0)
                    {
                        dao.HardDelete(idsToDelete, connection);
                    }
                }
                else
                {
                    dao.HardDelete(connection, true);
                }
                // Any exception is logged and turned into false; the connection is released in
                // every case.
                return true;
            }
            catch (Exception e)
            {
                // Error: Unable to hard delete records
                CYVIVEXKernel.LogException(999, this, e);
            }
            finally
            {
                DataProvider.ReleaseConnection(connId);
            }
            return false;
        }

        /// <summary>
        /// Definitive delete tuples matching the provided criteria. (FORMERLY: Also in _HIST tables)
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="deletedIds"></param>
        /// <returns></returns>
        public bool HardDeleteRecords(MetaClass mc, List<Guid> deletedIds)
        {
            Guid connId = Guid.NewGuid();
            try
            {
                SqlConnection connection = DataProvider.GetConnection(connId);
                IBaseClassDAO dao = DynamicLiveModeProvider.GetInstance(mc.Environment).GetBaseClassDAO(mc.UID);
                // Nothing to delete still counts as success and returns true.
                if (deletedIds.Count > 0)
                {
                    dao.HardDelete(deletedIds, connection);
                }
                return true;
            }
            catch (Exception e)
            {
                // Error: Unable to hard delete records
                CYVIVEXKernel.LogException(6013, this, e);
            }
            finally
            {
                DataProvider.ReleaseConnection(connId);
            }
            return false;
        }

        /// <summary>
        /// The database string used to convert a datetime value to a string.
        /// </summary>
        public virtual string DataBaseDateFormatString
        {
            get { return m_dateTimeFormat; }
            set { m_dateTimeFormat = value; }
        }

        /// <summary>
        /// The path of the data file
        /// </summary>
        public virtual string FilePath
        {
            get { return m_filePath; }
            set { m_filePath = value; }
        }

        public virtual int CurrentDeleteLevel
        {
            get { return m_deleteLevel; }
            set { m_deleteLevel = value; }
        }

        public virtual bool ReloadRecord(BaseClass dataObject, bool preserveChanges = false)
        {
            if (dataObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 1120, this);
                return false;
            }
            if (dataObject.MetaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 1121, this);
                return false;
            }

            DBPropertyReadings propertyReading = null;
            Guid connId = Guid.NewGuid();
            // The connection is released right after the select, also when Select throws.
            try
            {
                SqlConnection connection = DataProvider.GetConnection(connId);
                MetaClass metaClass = dataObject.MetaClass;
                propertyReading = DynamicLiveModeProvider.GetInstance(Environment).GetBaseClassDAO(metaClass.UID).Select(dataObject.UID, connection, true);
            }
            finally
            {
                DataProvider.ReleaseConnection(connId);
            }

            bool result = false;
            // An empty reading means the row was not found; the object is left as it is and false
            // is returned.
            if (propertyReading != null && propertyReading.Keys.Count > 0)
            {
                // A row came back from the database, so the object is no longer treated as new
                // before it is initialized from it.
                dataObject.IsNewInstance = false;
                result = InitializeDataObject(dataObject.UID, dataObject, dataObject.MetaClass, propertyReading, null, preserveChanges);
                BaseProperty reloadProperty;
                // The force-reload flag is cleared only after a successful reinitialization, so a
                // failed reload keeps asking for another one.
                if (result && dataObject.TryGetSystemProperty(SystemStrings.ForceReload, out reloadProperty))
                {
                    reloadProperty.ResetValue();
                }
            }
            return result;
        }

        protected virtual CYVIVEXClassList<BaseClass> ReadRecords(MetaClass metaClass, Guid[] uids = null) //with uids, due to the dlm performance problems when reading many items
        {
            // Example: 1200 uids are read as slices of 500, 500 and 200; AddRangeUnique merges the
            // results without duplicates.
            if (uids != null && uids.Count() > 0) //Optimization: Divide, since SQL IN supports only up to a few hundred items
            {
                CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();

                foreach (Guid[] part in SplitArray(uids, MAX_WHERE_IN_SET_LENGTH))
                {
                    result.AddRangeUnique(InternalReadRecords<BaseClass>(metaClass, part));
                }

                return result;
            }
            else
            {
                // A null or empty uid array reads every record of the meta class.
                return InternalReadRecords<BaseClass>(metaClass, null);
            }
        }

        protected virtual CYVIVEXClassList<BaseClass> ReadRecords(MetaClass metaClass, string name) //by name, due to the dlm performance problems when reading many items
        {
            return InternalReadRecords(metaClass, name);
        }

        private CYVIVEXClassList<T> InternalReadRecords<T>(MetaClass metaClass, IEnumerable<Guid> uids = null) where T : BaseClass
        {
            if (metaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 11157, this); // Invalid method parameter (MetaClass for DataFactory method InternalReadRecords in DLMDataFactory could not be found)
                return null;
            }
            Dictionary<Guid, DBPropertyReadings> allPropertyInfos;
            Guid connId = Guid.NewGuid();
            try
            {
                SqlConnection connection = DataProvider.GetConnection(connId);
                IBaseClassDAO dao = DynamicLiveModeProvider.GetInstance(Environment).GetBaseClassDAO(metaClass.UID);

                // A single uid uses the per-row Select; a missing row gives an empty dictionary rather
                // than null.
                if (uids != null && uids.Count() == 1)
                {
                    Guid singleUid = uids.First();
                    DBPropertyReadings propertyReading = dao.Select(singleUid, connection, false);
                    allPropertyInfos = new Dictionary<Guid, DBPropertyReadings>();
                    if (propertyReading != null && propertyReading.Keys.Count > 0)
                    {
                        allPropertyInfos.Add(singleUid, propertyReading);
                    }
                }
                else
                {
                    allPropertyInfos = dao.Select(uids, connection);
                }
            }
            finally
            {
                DataProvider.ReleaseConnection(connId);
            }

            return ExtractObjects<T>(metaClass, allPropertyInfos);
        }

        private CYVIVEXClassList<BaseClass> InternalReadRecords(MetaClass metaClass, String name)
        {
            if (metaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 11157, this); // Invalid method parameter (MetaClass for DataFactory method InternalReadRecords in DLMDataFactory could not be found)
                return null;
            }
            Dictionary<Guid, DBPropertyReadings> allPropertyInfos;
            Guid connId = Guid.NewGuid();
            try
            {
                SqlConnection connection = DataProvider.GetConnection(connId);

                IBaseClassDAO dao = DynamicLiveModeProvider.GetInstance(Environment).GetBaseClassDAO(metaClass.UID);
                CYVIVEX.Kernel.Query metaClassQuery = CYVIVEX.Kernel.Query.CreateTemporaryInstance(Environment, metaClass);
                // Name match is equality, case-insensitive, on the NAME column at index -1.
                metaClassQuery.AddSearchCriterion("NAME", -1, name, QuerySearchItemOperator.Equal, true); //case Insensitive
                allPropertyInfos = dao.PerformQuery(metaClassQuery, connection);
            }
            finally
            {
                DataProvider.ReleaseConnection(connId);
            }

            return ExtractObjects<BaseClass>(metaClass, allPropertyInfos);
        }



        /// <summary>
        /// Initializes the instances from the DB readings.
        /// Larger sets are divided into chunks which are extracted in tasks.
        /// </summary>
        /// <param name="metaClass"></param>
        /// <param name="allPropertyInfos"></param>
        /// <returns></returns>
        protected virtual CYVIVEXClassList<T> ExtractObjects<T>(MetaClass metaClass, Dictionary<Guid, DBPropertyReadings> allPropertyInfos) where T : BaseClass
        {
            // A ConcurrentBag because chunk tasks add results in parallel; result order is not
            // kept.
            ConcurrentBag<T> resultList = new ConcurrentBag<T>();
            List<BaseClass> newInstances = new List<BaseClass>();//List to newly initialized objects

            int chunkSize = MAX_WHERE_IN_SET_LENGTH; // Having more as 500 items per Task reports an Exception?!

            // Up to chunkSize readings are extracted inline on the calling thread.
            if (allPropertyInfos.Count <= chunkSize) //avoid running in tasks for small amounts of items
            {
                foreach (Guid id in allPropertyInfos.Keys)
                {
                    ExtractSingleObject(metaClass, allPropertyInfos, resultList, newInstances, id);
                }
            }
            else
            {
                List<Task> pendingTasks = new List<Task>(); //wrap each task, so we can later continue only if all tasks are done
                List<List<BaseClass>> chunkInstances = new List<List<BaseClass>>();
                // Each chunk is built as a multicast delegate: one lambda per id, chained with +=,
                // run as one task.
                Action myAction = null; //needs to be declared outside of loop
                IEnumerator<Guid> ids = allPropertyInfos.Keys.GetEnumerator();

                // Example: 1200 readings give delegates of 500, 500 and 200 ids, i.e. three tasks.
                for (int i = 0; i < allPropertyInfos.Count; i++) //Iterate all DBPropertyReadings chunks (limited to chunkSize)
                {
                    // At i = 0 myAction is still null, so no empty task is queued; each later
                    // boundary queues the finished chunk.
                    if (i % chunkSize == 0) //each chunkSize'th item we execute the current action and start a new one. Once i reaches allPropertyInfos.Count, the remaining myAction shal run before leaving.
                    {
                        if (myAction != null) //We have a (possibly empty) myAction for each iteration where i % chunkSize == 0 => corresponds to a bunch of items to run extraction for as Action
                        {
                            pendingTasks.Add(GetExtractObjectsTask(myAction, newInstances));
                        }
                        myAction = null; //reset to null so myAction ..with "+=" ..works again
                        // Each chunk gets its own newInstances list so parallel tasks never add to
                        // the same list; the per-chunk lists are joined once all tasks are done.
                        newInstances = new List<BaseClass>();
                        chunkInstances.Add(newInstances);
                    }

                    // The enumerator is advanced exactly once per i, keeping ids in step with the
                    // chunk count.
                    ids.MoveNext(); //Must be done since allPropertyInfos.Keys is a view to the dictionary. Cannot be incremented at any place else than in here.
                    Guid id = ids.Current;
                    // The lambdas capture this per-iteration copy, so a later reassignment of
                    // newInstances does not move items of an earlier chunk into the next list.
                    List<BaseClass> tmp2 = newInstances; // you can't access iteration variable (i or k) because it is reused after iterator is done, so we use inner tmp var 

                    if (myAction == null) //create new .. or
                    {
                        myAction = () => ExtractSingleObject(metaClass, allPropertyInfos, resultList, tmp2, id);
                    }
                    else //.. append to the action
                    {
                        myAction += () => ExtractSingleObject(metaClass, allPropertyInfos, resultList, tmp2, id);
                    }
                }

                // Handles the last, partial chunk, or the last full one when the count is a
                // multiple of chunkSize.
                if (myAction != null) //remaining myAction when input was not divisible by chunkSize
                {
                    pendingTasks.Add(GetExtractObjectsTask(myAction, newInstances));
                }

                //All actions are now wrapped in Tasks, so wait until all are finished
                Task.WaitAll(pendingTasks.ToArray());
                newInstances = chunkInstances.SelectMany(l => l).ToList();
            }

            // As the classic factory does: on the calling thread, not inside a chunk task (see Note2), since the
            // preload reads through ExtractObjects again.
            PreLoadDataForNewInstances(newInstances);

            CYVIVEXClassList<T> result = new CYVIVEXClassList<T>();
            result.AddRange(resultList);
            return result;
        }

        protected Task GetExtractObjectsTask(Action a, List<BaseClass> newInstances) // goal: run different if we have more as 1000 items
        {
            // Runs on the shared limited-concurrency scheduler; since the caller blocks in
            // WaitAll, calling this from inside a task of the same scheduler holds one of its
            // slots while waiting.
            return TaskFactory.StartNew(() =>
            {
                // Note1: Use TaskFactory here so ConcurrencyLevel of Tasks scheduler caps at some maximum, sice otherwise no method can limit the Nr of concurrent queries on a per-DAO/splitting level
                // Note2: Make sure to avoid Deadlocks when called from a different task, since we would then have to cap + 1 queries at some time.
                a.Invoke();
            });
        }

        private void ExtractSingleObject<T>(MetaClass metaClass, Dictionary<Guid, DBPropertyReadings> allPropertyInfos, ConcurrentBag<T> resultList, List<BaseClass> newInstances, Guid id) where T : BaseClass
        {
            try
            {
                //Extract version and detect inheritance
                DBPropertyReadings propertyInfo = allPropertyInfos[id];
                // METAID carries the concrete class of the row, which may be a subclass of the
                // queried meta class.
                Guid metaClassUIDOfClassIdentifier = (Guid)propertyInfo.Get("METAID", -1).Value;

                // Rows of other tenants are skipped silently and never enter the pool.
                if (ValidTenant(propertyInfo)) //Object is either system object or belongs to current tenant (or correct login)
                {
                    MetaClass metaClassToPool = metaClass;
                    // Falls back to the queried class when METAID is empty, equal, or cannot be
                    // resolved.
                    if (metaClassUIDOfClassIdentifier != Guid.Empty && metaClassUIDOfClassIdentifier != metaClass.UID)
                    {
                        MetaClass loadedMetaClass = MetaClass(metaClassUIDOfClassIdentifier);
                        if (loadedMetaClass != null)
                        {
                            metaClassToPool = loadedMetaClass;
                        }
                    }
                    Dictionary<MetaProperty, bool> changeLogActiveMpg = metaClassToPool.EvaluateChangeLogActiveMapping(); //for each base class within inheritance constructed for metaclass
                    bool wasLoaded;
                    // DeliverObject may return an instance already in the pool; wasLoaded is not
                    // used here.
                    BaseClass objectItem = DeliverObject(metaClassToPool, id, out wasLoaded);
                    if (objectItem != null)
                    {
                        if (!objectItem.Initialized)
                        {
                            // Initialization that fails leaves the object out of both the result
                            // and newInstances.
                            if (InitializeDataObject(id, objectItem, metaClassToPool, propertyInfo, changeLogActiveMpg, true))
                            {
                                //It is possible that one of the properties is invalid and the instantiation fails then we skip it.
                                if (!objectItem.IsSystemObject)
                                {
                                    // System objects are not put into the pool here.
                                    this.AddItemToPool(objectItem);
                                }
                                newInstances.Add(objectItem as T);
                                // Deleted or not fully initialized objects are taken out of the
                                // pool again and left out of the result.
                                if (objectItem.Initialized && !objectItem.IsDeleted)
                                {
                                    resultList.Add(objectItem as T);
                                }
                                else
                                {
                                    this.RemoveItemFromPool(objectItem, false);
                                }
                            }
                        }
                        else
                        {
                            //"In the data base there could exist an element with the corresponding UID. If yes, initialize the data set  with the query result"
                            int version = this.GetVersion(propertyInfo);
                            // A row with a null VERSION gives -1 and the pooled object is left
                            // untouched.
                            if (version >= 0)
                            {
                                UpdateObjectItem(objectItem, version, propertyInfo, true);
                                if (objectItem.Initialized && !objectItem.IsDeleted)
                                {
                                    resultList.Add(objectItem as T);
                                }
                                else
                                {
                                    this.RemoveItemFromPool(objectItem, false);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure skips only this one id; the other rows keep being extracted.
                CYVIVEXKernel.LogException(758636, this, e);
                return;
            }
        }


        public virtual bool InitializeDataObject(Guid newID, BaseClass objectItem, MetaClass metaClass, DBPropertyReadings propertyValues, Dictionary<MetaProperty, bool> changeLogActiveMap = null, bool preserveChanges = true)
        {
            if (objectItem == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 11121, this); // Method parameter 'objectItem' is not allowed to be null
                return false;
            }
            if (metaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 11122, this); // Method parameter 'metaClass' is not allowed to be null
                return false;
            }

            bool result = false;
            try
            {
                //Construct Property set combining DB and Meta-Properties
                CYVIVEXPropertyList<BaseProperty> propertyList = metaClass.CreateAllProperties(changeLogActiveMap);

                // The object is only initialized if every database value could be applied to the
                // property list.
                if (InitPropertyValues(propertyList, propertyValues))
                {
                    //Ohne Fehler nun die Variablendaten initialisieren
                    result = objectItem.Initialize(Environment, newID, metaClass, propertyList, preserveChanges);
                }
            }
            catch (Exception e)
            {
                //Attribute values could not be initialized" in the DLMDataFactory-Class.
                CYVIVEXKernel.LogException(1105, this, e);
            }
            return result;
        }

        protected virtual bool InitPropertyValues(CYVIVEXPropertyList<BaseProperty> propertyList, DBPropertyReadings dbPropertyInfo, bool preserveChanges = false)
        {
            if (dbPropertyInfo == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 11123, this); // Method parameter 'dbPropertyInfo' is not allowed to be null
                return false;
            }

            try
            {
                // ToDictionary throws on duplicate property names, which is caught below and gives
                // false.
                Dictionary<string, BaseProperty> propertyDict = propertyList.ToDictionary(p => p.Name);

                foreach (string propertyName in dbPropertyInfo.Keys)
                {
                    ICollection<DBPropertyInfo> propInfos = dbPropertyInfo.GetAll(propertyName);

                    //Set property if object is supposed to hold this property.
                    BaseProperty classProperty;
                    // Database columns without a matching property are ignored.
                    if (propertyDict.TryGetValue(propertyName, out classProperty))
                    {
                        object val = null;
                        foreach (DBPropertyInfo info in propInfos)
                        {
                            // With preserveChanges, only properties whose value at this index is
                            // saved are overwritten, so unsaved edits survive the load.
                            if (classProperty.IsSaved(info.Index) || !preserveChanges)
                            {
                                //Value is null if DBValueIsNull is set.
                                if (!info.IsDBNull)
                                {
                                    val = info.Value;
                                }
                                else
                                {
                                    val = null;
                                }

                                //Note that Validition must be the first if-branch.
                                //So, if type is DateTime and the Value refers to the Property" -> "InitSetValue()
                                //instead of "InitSetValidationTimestamp()", properties might get corrupted.
                                if (info.ValidationColumn)
                                {
                                    classProperty.SetValidationTimestamp((DateTime?)val, null);
                                }
                                else if (info.ValidationUserColumn)
                                {
                                    classProperty.SetValidationLogin((Guid?)val);
                                }
                                else
                                {
                                    // SqlGeography values are converted to the platform's own type
                                    // before being set.
                                    if (classProperty.PropertyType == PropertyTypes.Geography && val != null && val is SqlGeography)
                                    {
                                        val = GeographyConverter.ConvertToCYVIVEXGeography((SqlGeography)val);
                                    }


                                    // Index below zero is the scalar value; zero and above are
                                    // indexed entries. File properties never get their scalar
                                    // value from here.
                                    if (info.Index < 0)
                                    {
                                        if (classProperty.PropertyType != PropertyTypes.File)
                                        {
                                            classProperty.InitSetValue(val);
                                        }
                                    }
                                    else
                                    {
                                        classProperty.InitSetIndexValue(info.Index, val);
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(1109, this, e);
            }
            return false;
        }

        private bool ValidTenant(DBPropertyReadings propertyInfos)
        {
            // Rows without a TENANT column, or with a null tenant, are always visible.
            if (propertyInfos.Keys.Contains("TENANT")) //only object which are created with an tenant property have to be filtered
            {
                DBPropertyInfo propInfo = propertyInfos.Get("TENANT", -1);
                if (!propInfo.IsDBNull)
                {
                    Guid tenID = (Guid)propInfo.Value;
                    // Only tenants registered via AddValidTenantUID pass; with none registered,
                    // every tenant-bound row is filtered out.
                    if (m_validTenantGuids.Contains(tenID))
                    {
                        return true;
                    }
                    return false;
                }
            }
            return true;
        }

        public virtual void AddValidTenantUID(Guid tenantUID)
        {
            m_validTenantGuids.Add(tenantUID);
        }

        public void UpdateObjectItem(BaseClass objectItem, int version, DBPropertyReadings propertyInfos, bool preserveChanges = false)
        {
            // The validity timestamp is refreshed even when the version is unchanged.
            UpdateItemValidityTimeStamp(objectItem);
            // Values are reloaded only when the database version differs and the object allows
            // record updates.
            if (version != objectItem.OriginVersion && objectItem.RecordUpdateAllowed)
            {
                InitPropertyValues(objectItem.Properties, propertyInfos, preserveChanges);
                objectItem.Updated();
            }
        }

        public int GetVersion(DBPropertyReadings propertyInfos)
        {
            DBPropertyInfo propInfo = propertyInfos.Get("VERSION", -1);

            // The cast assumes VERSION is stored as int.
            if (!propInfo.IsDBNull) return (int)propInfo.Value;

            return -1;
        }

        /// <summary>
        /// Example: 7 items with slice length 3 give {0,1,2}, {3,4,5}, {6}; null or empty input
        /// gives no slices.
        /// </summary>
        protected static IEnumerable<T[]> SplitArray<T>(T[] array, int sliceLength)
        {
            List<T[]> returnValue = new List<T[]>();
            int c = 0;
            if (array != null)
            {
                while (c < array.Length)
                {
                    T[] subSection = null;
                    int length;
                    if (array.Length - c > sliceLength)
                    {
                        length = sliceLength;
                    }
                    else
                    {
                        length = array.Length - c;
                    }

                    subSection = new T[length];

                    Array.Copy(array, c, subSection, 0, length);
                    returnValue.Add(subSection);
                    c += length;
                }
            }

            return returnValue.ToArray();
        }

        public int CreateSequence(String numberGroup)
        {
            Guid connId = Guid.NewGuid();
            try
            {
                SqlConnection connection = DataProvider.GetConnection(connId);
                // The connection is released in finally; exceptions still reach the caller.
                return DynamicLiveModeProvider.GetInstance(Environment).DatabaseAdaptionManager.TableManipulator.CreateSequence(numberGroup, connection);
            }
            finally
            {
                DataProvider.ReleaseConnection(connId);
            }
        }
    }


}
