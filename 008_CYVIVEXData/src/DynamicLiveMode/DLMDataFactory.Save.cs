/*
 * Saves a batch of update records on one database connection. SaveChanges first checks existing
 * non-system objects for version conflicts and stops on any, then adapts the database schema, then
 * runs a prepared plan of connection actions. The plan sorts records into save, archive, shallow
 * bulk delete, dependency delete and individual delete groups per meta class. It compiles each
 * group into actions, with bulk work split into chunks of at most MAX_WHERE_IN_SET_LENGTH. The
 * actions are ordered by walking the meta class inheritance tree, a parent class before its
 * subclasses and siblings by UID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.DynamicLiveMode.DAO;
using CYVIVEX.Data.Utility;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Utility;
using System.Transactions;

namespace CYVIVEX.Data.DynamicLiveMode
{
    public abstract partial class DLMDataFactory
    {
        /// <summary>
        /// Forwards to SaveChanges with the same result and conflict output.
        /// </summary>
        public bool UpdateRecords(IUpdateRecordItem[] records, out CYVIVEXClassList<BaseClass> conflictedItems)
        {
            return SaveChanges(records, out conflictedItems);
        }

        protected void AdaptDatabaseIfNecessary(IUpdateRecordItem[] records, SqlConnection conn)
        {
            // Every record's data object is passed on, whatever its DatabaseActionType, so deleted
            // objects reach the adaptation manager too.
            AdaptDatabaseIfNecessary(records.Select(r => r.DataObject), conn);
        }

        /// <summary>
        /// Applies DB adapation.
        /// </summary>
        /// <param name="changedMetaDefinitions"></param>
        /// <param name="conn"></param>
        /// <returns>TRUE if adaption was triggered</returns>
        protected bool AdaptDatabaseIfNecessary(IEnumerable<BaseClass> changedMetaDefinitions, SqlConnection conn = null)
        {
            // The skip flag comes from the constructor; when it is set, nothing is enlisted or
            // adapted and false is returned.
            if (!SkipDatabaseAdaptation)
            {
                // enlist adaption transaction in ViewCreation
                if (DynamicLiveModeProvider.GetInstance(Environment).ViewCreationProvider.IsOnline())
                {
                    // Enlists the view creation target connection in the ambient transaction, so
                    // its work commits or rolls back together with the save; the null-conditional
                    // skips this when there is no target connection.
                    DynamicLiveModeProvider.GetInstance(Environment).ViewCreationProvider.TargetConnection?
                        .EnlistTransaction(Transaction.Current); // bidirectional syncronization for Transaction.Current with Transaction.TransactionCompleted in sqlConnection...
                }
                // Returns whatever the adaptation manager reports; conn may be null when the
                // default of this overload is used.
                return DynamicLiveModeProvider.GetInstance(Environment).DatabaseAdaptionManager.AdaptDatabase(changedMetaDefinitions, conn);
            }
            return false;
        }

        public bool SaveChanges(IUpdateRecordItem[] records, out CYVIVEXClassList<BaseClass> conflictedItems)
        {
            if (records == null)
            {
                // If the assertion returns, the lines below report no conflicts and false without
                // touching the database.
                CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 11127, this); // Method parameter 'records' is not allowed to be null
                conflictedItems = null;
                return false;
            }

            // Stays false unless the deadlock-managed block completes and returns true.
            bool result = false;
            CYVIVEXClassList<BaseClass> outversioned = null;

            //Using a method-local variable for thread safety

            List<Action<SqlConnection>> plan = CreateSaveChangesPlan(records);

            // A fresh id per call, used both to obtain and to release this call's connection.
            Guid connId = Guid.NewGuid();
            // The plan was built before this point, outside the try, so an exception while
            // compiling it leaves SaveChanges before any connection is used.
            SqlConnection conn = DataProvider.GetConnection(connId);

            try
            {
                // Note: initialize connection before any other method. Method will handle transaction when initializing. Otherwise, we might have some code that connot be rolled back!
                result = DBUtils.ManageDeadlocks(
                    () =>
                    {

                        // Only existing, non-system objects are checked for conflicts; new
                        // instances have no stored version to compare against.
                        CYVIVEXClassList<BaseClass> updated = new CYVIVEXClassList<BaseClass>();

                        updated.AddRange(records.Where(item => !item.DataObject.IsNewInstance && !item.DataObject.IsSystemObject).Select(item => item.DataObject));

                        outversioned = FindOutversionedInstances(updated, conn);
                        // Any conflict makes the block return false before adaptation and before
                        // any plan action, so nothing is written; the conflicting objects are
                        // handed back through conflictedItems.
                        if (outversioned.Count > 0)
                        {
                            return false;
                        }

                        // Adaptation runs before the plan, so any schema change it makes is in
                        // place before the DAO actions write rows.
                        AdaptDatabaseIfNecessary(records, conn);
                        ExecuteSaveChangesPlan(plan, conn);

                        return true;
                    }, conn);
            }
            catch (Exception e)
            {
                //Error while saving changed data ... Last Executed Query: ...
                CYVIVEXKernel.LogException(1125, this, e);
                // The failure is logged and the ambient transaction, if any, is rolled back;
                // result stays false.
                Transaction.Current?.Rollback(e); //Implementing transaction rollback, if we are within in a transaction (Transaction.Current not <null>)
            }
            finally
            {
                // Runs on success, conflict and exception alike.
                DataProvider.ReleaseConnection(connId);
            }

            // Null when an exception happened before the conflict check, empty after a successful
            // save, otherwise the conflicting objects.
            conflictedItems = outversioned;
            return result;
        }

        protected void ExecuteSaveChangesPlan(List<Action<SqlConnection>> plan, SqlConnection connection)
        {
            // Actions run strictly in plan order on the single shared connection; the first one
            // that throws stops the rest and its exception reaches SaveChanges.
            foreach (Action<SqlConnection> action in plan)
            {
                action.Invoke(connection);
            }
        }

        /// <summary>
        /// Calls Selects (from BaseClassDAO) to get all items (ids) that are set outversioned in DB by other users.
        /// Add this calls to items, computes intersection and returns it.
        /// </summary>
        /// <param name="items">Outversined items of changedData Package</param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public CYVIVEXClassList<BaseClass> FindOutversionedInstances(CYVIVEXClassList<BaseClass> items, SqlConnection conn)
        {
            // Collects the caller's objects whose ids the DAOs report as outversioned.
            CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();
            // Items are grouped by root meta class so each inheritance hierarchy is queried once:
            // objects of subclasses X and Y under root R form one group and one DAO call.
            Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> itemsByRootMetaClass = new Dictionary<MetaClass, CYVIVEXClassList<BaseClass>>();

            items.ForEach(i =>
            {
                // Uses the root class, not the object's own class, as the grouping key.
                MetaClass rootMetaClass = i.MetaClass.RootMetaClass;

                CYVIVEXClassList<BaseClass> itemsForMC;
                if (!itemsByRootMetaClass.TryGetValue(rootMetaClass, out itemsForMC))
                {
                    itemsForMC = new CYVIVEXClassList<BaseClass>();
                    itemsByRootMetaClass[rootMetaClass] = itemsForMC;
                }

                itemsForMC.Add(i);
            });

            foreach (MetaClass mc in itemsByRootMetaClass.Keys)
            {
                IBaseClassDAO dao = DynamicLiveModeProvider.GetInstance(Environment).GetBaseClassDAO(mc.UID);
                // The DAO returns ids only; each id is mapped back to the caller's object through
                // items.GetItem.
                List<Guid> outversionedInstIds = dao.SelectOutversionedInstances(itemsByRootMetaClass[mc], conn);
                result.AddRange(
                    outversionedInstIds.Select(id => items.GetItem(id)));
            }

            return result;
        }

        private List<Action<SqlConnection>> CreateSaveChangesPlan(IUpdateRecordItem[] records)
        {
            // One dictionary per kind of work, each keyed by the meta class whose DAO will run it.
            var saveInstancesByMetaClass = new Dictionary<MetaClass, CYVIVEXClassList<BaseClass>>();
            var shallowDeleteInstancesByMetaClass = new Dictionary<MetaClass, CYVIVEXClassList<BaseClass>>();
            var individualDeleteInstancesByMetaClass = new Dictionary<MetaClass, CYVIVEXClassList<BaseClass>>();
            var deleteDependencyInstancesByMetaClass = new Dictionary<MetaClass, CYVIVEXClassList<BaseClass>>();
            var archiveInstancesByMetaClass = new Dictionary<MetaClass, CYVIVEXClassList<BaseClass>>();

            // RelationData and Attribute system classes serve as keys for deleting the rows that
            // depend on shallow-deleted objects.
            MetaClass rdMC = Environment.GetSystemMetaClass(SystemObjects.RelationData);
            MetaClass attrMC = Environment.GetSystemMetaClass(SystemObjects.Attribute);

            GroupItemsBySaveTypeAndMetaClass(records, saveInstancesByMetaClass, shallowDeleteInstancesByMetaClass, individualDeleteInstancesByMetaClass, deleteDependencyInstancesByMetaClass, archiveInstancesByMetaClass, rdMC, attrMC);
            return AssembleActionPlan(saveInstancesByMetaClass, shallowDeleteInstancesByMetaClass, individualDeleteInstancesByMetaClass, deleteDependencyInstancesByMetaClass, archiveInstancesByMetaClass, rdMC, attrMC);
        }

        private List<Action<SqlConnection>> AssembleActionPlan(Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> saveInstancesByMetaClass, Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> shallowDeleteInstancesByMetaClass, Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> individualDeleteInstancesByMetaClass, Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> deleteDependencyInstancesByMetaClass, Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> archiveInstancesByMetaClass, MetaClass rdMC, MetaClass attrMC)
        {
            // Within one meta class, actions keep the order of the compile calls below: individual
            // deletes, bulk deletes, dependency deletes, archives, then saves, so an archive of an
            // instance runs before its save in the same class.
            var actionsByMetaClass = new Dictionary<MetaClass, List<Action<SqlConnection>>>();

            CompileIndividualDeleteActions(individualDeleteInstancesByMetaClass, actionsByMetaClass);
            CompileBulkDeleteActions(shallowDeleteInstancesByMetaClass, actionsByMetaClass);
            CompileBulkDependencyDeleteActions(deleteDependencyInstancesByMetaClass, rdMC, attrMC, actionsByMetaClass);
            CompileArchiveActions(archiveInstancesByMetaClass, actionsByMetaClass);
            CompileSaveActions(saveInstancesByMetaClass, actionsByMetaClass);

            // The per-class lists are then ordered across classes by inheritance.
            return SequentializeActionPlan(actionsByMetaClass);
        }

        //Actions must be executed in depth-first order. 
        protected List<Action<SqlConnection>> SequentializeActionPlan(Dictionary<MetaClass, List<Action<SqlConnection>>> actionsByMetaClass)
        {
            // Classes without modeled inheritance end up as separate roots of the tree.
            List<Node<MetaClass>> tree = BuildTree(actionsByMetaClass.Keys); //Builds a tree with equal root objects for all Meta Clss where no inheritance is modeled

            List<Action<SqlConnection>> result = new List<Action<SqlConnection>>();
            // Result is filled in place by the recursive walk.
            SortAndSequentialize(tree, actionsByMetaClass, ref result);
            return result;
        }

        protected List<Node<MetaClass>> BuildTree(IEnumerable<MetaClass> metaClasses)
        {
            List<Node<MetaClass>> roots = new List<Node<MetaClass>>();
            // Ancestors of each class are inserted too, even if they have no actions, so the tree
            // keeps the inheritance shape.
            foreach (MetaClass mc in metaClasses)
            {
                GetOrInsert(mc, roots);
            }

            return roots;
        }

        /// <summary>
        /// Insert a new sibling or child level in MetaClass inheritance (if MetaClass exists allready, it's returned). 
        /// </summary>
        /// <param name="mc"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        protected Node<MetaClass> GetOrInsert(MetaClass mc, List<Node<MetaClass>> level)
        {
            // Recursion inserts or finds the ancestors first, then the search continues among the
            // parent's children instead of the root list.
            Node<MetaClass> parent = null;
            if (mc.Inheritance != null) //Maps tree to inheritance
            {
                parent = GetOrInsert(mc.Inheritance, level);
                level = parent.Children;
            }

            Node<MetaClass> result;

            // Matches nodes by UID, so two MetaClass objects with the same UID share one node.
            Node<MetaClass> existing = level.FirstOrDefault(n => n.Subject.UID == mc.UID);
            if (existing == null) //get new mc or insert new child
            {
                result = new Node<MetaClass>(mc);
                // A child node is attached only through its Parent property; only nodes without a
                // parent are added to the list directly.
                if (parent != null)
                {
                    result.Parent = parent;
                }
                else
                {
                    level.Add(result);
                }
            }
            else // existing mc as result
            {
                result = existing;
            }

            return result;
        }

        //Dirty Sorting based on node ids, something like uniqueUtcNow NewGuid. This achieves a deterministig order of objecs in a collection of MetaClasses, which are / were no objects of the same type.
        protected void SortAndSequentialize<ItemType>(List<Node<MetaClass>> level, Dictionary<MetaClass, List<ItemType>> dict, ref List<ItemType> result)
        {
            // Siblings are sorted by UID so the order does not depend on dictionary order; the
            // sort reorders the node's own Children list.
            if (level.Count > 1) //we have siblings
            {
                level.Sort((a, b) => a.Subject.UID.CompareTo(b.Subject.UID));
            }

            foreach (Node<MetaClass> node in level)
            {
                // Ancestors inserted only for structure have no entry and add nothing, but their
                // children are still walked.
                if (dict.ContainsKey(node.Subject)) //is there anything for MetaClass of node in dictionary
                {
                    result.AddRange(dict[node.Subject]);
                }
                // Pre-order walk: for root R with children X and Y where X has the smaller UID,
                // R's actions come first, then X and its subtree, then Y and its subtree.
                SortAndSequentialize(node.Children, dict, ref result);
            }
        }

        private void GroupItemsBySaveTypeAndMetaClass(IUpdateRecordItem[] records, Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> saveInstancesByMetaClass, Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> shallowDeleteInstancesByMetaClass, Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> individualDeleteInstancesByMetaClass, Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> deleteDependencyInstancesByMetaClass, Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> archiveInstancesByMetaClass, MetaClass rdMC, MetaClass attrMC)
        {
            foreach (IUpdateRecordItem item in records)
            {
                // Records of other statement types that are not delete items are ignored.
                if (item.DatabaseActionType == StatementType.Insert || item.DatabaseActionType == StatementType.Update)
                {
                    // A type change is also archived under the prior type and every ancestor:
                    // PriorType P inheriting from Q gives archive entries under P and under Q.
                    if (item is IUpdateTypeRecordItem updateTypeItem)
                    {
                        AddBaseClassItem(saveInstancesByMetaClass, item);
                        for (MetaClass classToArchive = updateTypeItem.PriorType; classToArchive != null; classToArchive = classToArchive.Inheritance) //Build inheritance hierarchy from updated mc
                        {
                            AddBaseClassItem(archiveInstancesByMetaClass, item, classToArchive);
                        }
                    }
                    else
                    {
                        AddBaseClassItem(saveInstancesByMetaClass, item);
                    }
                }
                else if (item is IDeleteRecordItem delItem)
                {
                    // Shallow deletes are collected under the root class for a bulk mark, and also
                    // under RelationData and Attribute so dependent rows are marked deleted.
                    if (delItem.ShallowDelete)
                    {
                        AddBaseClassItem(shallowDeleteInstancesByMetaClass, item, item.DataObject.MetaClass.RootMetaClass);
                        AddBaseClassItem(deleteDependencyInstancesByMetaClass, item, rdMC);
                        AddBaseClassItem(deleteDependencyInstancesByMetaClass, item, attrMC);
                    }
                    else
                    {
                        // Other deletes are kept per object under the object's own class.
                        AddBaseClassItem(individualDeleteInstancesByMetaClass, item);
                    }
                }
            }
        }

        private void AddBaseClassItem(Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> dictionary, IUpdateRecordItem item, MetaClass mc = null)
        {
            // Without an explicit class, the object's own meta class is the key.
            if (mc == null)
            {
                mc = item.DataObject.MetaClass;
            }
            AddItem(dictionary, item.DataObject, mc);
        }

        /// <summary>
        /// Shared by the grouping step and the action compilation; lists are created lazily and
        /// duplicates are not filtered, so an object given twice is added twice.
        /// </summary>
        private void AddItem<ListType, ItemType>(Dictionary<MetaClass, ListType> dict, ItemType item, MetaClass mc) where ListType : IList<ItemType>, new()
        {
            if (!dict.TryGetValue(mc, out var list))
            {
                list = new ListType();
                dict.Add(mc, list);
            }
            list.Add(item);
        }

        #region Code compilation

        private void CompileIndividualDeleteActions(Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> individualDeleteInstancesByMetaClass, Dictionary<MetaClass, List<Action<SqlConnection>>> actionsByMetaClass)
        {
            // Each instance becomes its own action calling MarkAsDeleted for that one object.
            foreach (MetaClass metaClass in individualDeleteInstancesByMetaClass.Keys) //no sublist or (<>1) execution here, since already added as none-parallel
            {
                var deletedInstances = individualDeleteInstancesByMetaClass[metaClass];
                // The DAO is resolved once while the plan is built and captured by each action.
                var dao = DynamicLiveModeProvider.GetInstance(Environment).GetBaseClassDAO(metaClass.UID);
                foreach (var instance in deletedInstances)
                {
                    Action<SqlConnection> instanceDeletion = conn =>
                    {
                        dao.MarkAsDeleted(instance, conn);
                    };
                    AddItem(actionsByMetaClass, instanceDeletion, metaClass);
                }
            }
        }

        private void CompileBulkDependencyDeleteActions(Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> deleteDependencyInstancesByMetaClass, MetaClass rdMC, MetaClass attrMC, Dictionary<MetaClass, List<Action<SqlConnection>>> actionsByMetaClass)
        {

            foreach (MetaClass mc in deleteDependencyInstancesByMetaClass.Keys)
            {
                List<string> dependencyProperties;
                var deletedInstances = deleteDependencyInstancesByMetaClass[mc];
                var dao = DynamicLiveModeProvider.GetInstance(Environment).GetBaseClassDAO(mc.UID);
                // RelationData and Attribute are compared by reference with the system classes
                // fetched for this plan.
                if (deletedInstances.Count > 0)
                {
                    if (mc == attrMC)
                    {
                        // Attribute rows depend on the deleted object through OWNER.
                        dependencyProperties = new List<string> { "OWNER" };
                    }
                    else if (mc == rdMC)
                    {
                        // Relation data rows depend on it through either end, LEFTUID or RIGHTUID.
                        dependencyProperties = new List<string> { "LEFTUID", "RIGHTUID" };
                    }
                    else
                    {
                        // Thrown while building the plan, before any connection is opened; the
                        // grouping step only ever fills this dictionary with the two supported
                        // classes.
                        throw new ArgumentNullException("MetaClass for dependency deletion can only be Attribute or RelationData with the current implementation.");
                    }

                    //Loop all deletedInstances Count/500 times (possibly with remainder)
                    for (int k = 0; k < deletedInstances.Count / (double)MAX_WHERE_IN_SET_LENGTH; k++)
                    {
                        // The loop bound uses double division so a remainder gets its own chunk:
                        // 1200 instances with a limit of 500 give k = 0, 1, 2 taking 500, 500 and
                        // 200.
                        int numItemsToTake = Math.Min(deletedInstances.Count - (k * MAX_WHERE_IN_SET_LENGTH), MAX_WHERE_IN_SET_LENGTH);

                        List<Guid> sublist = new List<Guid>();
                        // UIDs are copied into a new list now, so each action keeps its own chunk.
                        sublist.AddRange(deletedInstances.GetRange((k * MAX_WHERE_IN_SET_LENGTH), numItemsToTake).Select(bc => bc.UID));
                        Action<SqlConnection> dependecyDeletion = conn =>
                        {
                            Stopwatch sw = new Stopwatch();
                            sw.Start();
                            // Marks every row of this class whose listed columns reference one of
                            // the chunk's UIDs.
                            dao.MarkDependingInstancesAsDeleted(dependencyProperties, sublist, conn);
                            sw.Stop();
                            // Logs the duration of each chunk with code -1.
                            CYVIVEXKernel.LogInformation(MethodInfo.GetCurrentMethod(), -1, $"Bulk Dependency Delete duration for {sublist.Count} instances: {sw.Elapsed}", this);
                        };
                        AddItem(actionsByMetaClass, dependecyDeletion, mc);
                    }
                }
            }
        }

        private void CompileBulkDeleteActions(Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> shallowDeleteInstancesByMetaClass, Dictionary<MetaClass, List<Action<SqlConnection>>> actionsByMetaClass)
        {

            foreach (MetaClass mc in shallowDeleteInstancesByMetaClass.Keys)
            {
                var deletedInstances = shallowDeleteInstancesByMetaClass[mc];
                var dao = DynamicLiveModeProvider.GetInstance(Environment).GetBaseClassDAO(mc.UID);
                // Same chunking as the dependency deletes, applied to objects grouped by root meta
                // class.
                if (deletedInstances.Count > 0)
                {
                    //Loop all deletedInstances Count/500 times (possibly with remainder)
                    for (int k = 0; k < deletedInstances.Count / (double)MAX_WHERE_IN_SET_LENGTH; k++)
                    {
                        int numItemsToTake = Math.Min(deletedInstances.Count - (k * MAX_WHERE_IN_SET_LENGTH), MAX_WHERE_IN_SET_LENGTH);

                        List<Guid> sublist = new List<Guid>();
                        sublist.AddRange(deletedInstances.GetRange((k * MAX_WHERE_IN_SET_LENGTH), numItemsToTake).Select(bc => bc.UID));
                        Action<SqlConnection> shallowDeletion = conn =>
                        {
                            Stopwatch sw = new Stopwatch();
                            sw.Start();
                            // Marks the whole chunk deleted in one DAO call.
                            dao.MarkAsDeleted(sublist, conn);
                            sw.Stop();
                            CYVIVEXKernel.LogInformation(MethodInfo.GetCurrentMethod(), -1, $"Bulk Delete duration for {sublist.Count} instances: {sw.Elapsed}", this);
                        };
                        AddItem(actionsByMetaClass, shallowDeletion, mc);
                    }
                }
            }
        }

        private void CompileSaveActions(Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> saveInstancesByMetaClass, Dictionary<MetaClass, List<Action<SqlConnection>>> actionsByMetaClass)
        {

            foreach (MetaClass metaClass in saveInstancesByMetaClass.Keys)
            {
                var changedInstances = saveInstancesByMetaClass[metaClass];
                var dao = DynamicLiveModeProvider.GetInstance(Environment).GetBaseClassDAO(metaClass.UID);
                // A single instance gets an insert or update; larger groups go through BulkSave in
                // chunks of up to 500.
                if (changedInstances.Count == 1)
                {
                    var instance = changedInstances[0];
                    Action<SqlConnection> save = conn =>
                    {
                        // Insert or update is decided when the action runs, not when it is
                        // compiled.
                        if (instance.IsNewInstance)
                        {
                            dao.Insert(instance, conn);
                        }
                        else
                        {
                            dao.Update(instance, conn);
                        }
                    };
                    AddItem(actionsByMetaClass, save, metaClass);
                }
                else if (changedInstances.Count > 0)
                {
                    //Loop all changedInstances Count/500 times (possibly with remainder) AND create a DAO to bulk insert into this MetaClass
                    for (int k = 0; k < changedInstances.Count / (double)MAX_WHERE_IN_SET_LENGTH; k++)
                    {
                        // Same chunk arithmetic as the deletes: 501 instances give chunks of 500
                        // and 1.
                        int numItemsToTake = Math.Min(changedInstances.Count - (k * MAX_WHERE_IN_SET_LENGTH), MAX_WHERE_IN_SET_LENGTH);

                        CYVIVEXClassList<BaseClass> sublist = new CYVIVEXClassList<BaseClass>();
                        // The chunk list is new but holds the same object references.
                        sublist.AddRange(changedInstances.GetRange((k * MAX_WHERE_IN_SET_LENGTH), numItemsToTake));
                        Action<SqlConnection> bulkSave = conn =>
                        {
                            Stopwatch sw = new Stopwatch();
                            sw.Start();
                            dao.BulkSave(sublist, conn);
                            sw.Stop();
                            CYVIVEXKernel.LogInformation(MethodInfo.GetCurrentMethod(), -1, $"Bulk Save duration for {sublist.Count} instances: {sw.Elapsed}", this);
                        };
                        AddItem(actionsByMetaClass, bulkSave, metaClass);
                    }
                }
            }
        }

        private void CompileArchiveActions(Dictionary<MetaClass, CYVIVEXClassList<BaseClass>> archiveInstancesByMetaClass, Dictionary<MetaClass, List<Action<SqlConnection>>> actionsByMetaClass)
        {
            // One archive action per instance and class; an instance with changed type appears
            // under its prior class and each ancestor of it.
            foreach (MetaClass metaClass in archiveInstancesByMetaClass.Keys) //no sublist or (<>1) execution here, since already added as none-parallel
            {
                var oldInstances = archiveInstancesByMetaClass[metaClass];
                var dao = DynamicLiveModeProvider.GetInstance(Environment).GetBaseClassDAO(metaClass.UID);
                foreach (var instance in oldInstances)
                {
                    // The UID is read while the plan is built, and the action archives the stored
                    // row by that id.
                    var instanceId = instance.UID;
                    Action<SqlConnection> archive = conn =>
                    {
                        dao.ArchiveTupleById(instanceId, conn);
                    };
                    AddItem(actionsByMetaClass, archive, metaClass);
                }
            }
        }
        #endregion
    }
}
