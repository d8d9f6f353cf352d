/*
 * Caches serialized content objects by UID, together with child and parent relation sets keyed by
 * hierarchy starting point, and serves subtrees from that cache. LoadView clears everything. It
 * then walks the Context's root objects and infrastructure objects, serializing each one and
 * following NextContentLevel to record both directions of every parent-child link. OnObjectChanged
 * and OnObjectCreated patch single entries in place. GetViewData requires a finished load and may
 * work on a deep copy refreshed for queries, then walks relations to the requested depths,
 * filtering content by OS validity and user rights. threadLock is held around whole loads, edits
 * and reads, and cacheLock around the content and serialized-object dictionaries.
 */
namespace CYVIVEX.Kernel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using CYVIVEX.Content;
    using CYVIVEX.Content.ACM;
    using CYVIVEX.Kernel.Content.Data.Classes;
    using CYVIVEX.Service;
    using CYVIVEX.Service.DTO.V211;
    using CYVIVEX.Service.DTO.V240;
    using CYVIVEX.Service.DTO.V350;
    using CYVIVEX.Service.DTO.V360;

    using CyvivexContent = CYVIVEX.Service.CyvivexContent;

    /// <summary>
    /// Equality and hashing are based only on the Context's UID, so two instances over the same
    /// context compare equal whatever data they hold.
    /// </summary>
    public class ViewCacheState
    {
        /// <summary>
        /// Taken around reads and writes of m_content and m__serealizedCache in the constructor,
        /// SerializeContent, UpdateContentDictionary and ClearSerializedCache; during a load these
        /// run while threadLock is already held, so the order is threadLock first, then cacheLock.
        /// </summary>
        private object cacheLock = new object();

        /// <summary>
        /// Per-item timing and size records from the last LoadView: one entry per root object and
        /// one per infrastructure object, emptied at the start of each load.
        /// </summary>
        private List<ViewCacheInfoItem> m_preloadInfo = new List<ViewCacheInfoItem>();

        /// <summary>
        /// Set only once a LoadView has run to completion and never reset afterwards; GetViewData
        /// reads it outside any lock, and volatile makes a load finished on another thread visible
        /// there.
        /// </summary>
        private volatile bool viewLoaded;

        /// <summary>
        /// Gets or sets the time at which the last evaluation of the VIEW Cache was scheduled.
        /// </summary>
        /// <value>The <see cref="DateTime"/> at which the evaluation was scheduled.</value>
        public virtual DateTime EvaluationScheduled { get; set; }

        /// <summary>
        /// Gets or sets the time at which the last evaluation of the VIEW Cache was started.
        /// </summary>
        /// <value>The <see cref="DateTime"/> at which the evaluation was started.</value>
        public virtual DateTime EvaluationStarted { get; set; }

        /// <summary>
        /// Gets or sets the time at which the last evaluation of the VIEW Cache was completed and the state was set to online.
        /// </summary>
        /// <value>The <see cref="DateTime"/> at which the state was set to online.</value>
        public virtual DateTime OnlineSince { get; set; }

        /// <summary>
        /// The content (deserialized object graphs).
        /// </summary>
        private Dictionary<Guid, CyvivexContent> m_content;

        /// <summary>
        /// The content that was already serialized
        /// </summary>
        private Dictionary<Guid, CyvivexContent> m__serealizedCache;

        /// <summary>
        /// The parent relations.
        /// </summary>
        private Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>> m_parentRelations;

        /// <summary>
        /// The child relations.
        /// </summary>
        private Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>> m_childRelations;

        /// <summary>
        /// Indicates if the view is currently beeing serialized to populate the cache
        /// </summary>
        protected bool m_serializeCacheActive;

        /// <summary>
        /// Held for a whole LoadView, UpdateObject, the diffing part of UpdateChildren, DeepCopy,
        /// the relation snapshots and the assembly in GetViewData, so each of these sees the cache
        /// either before or after another one's complete edit.
        /// </summary>
        private object threadLock;

        /// <summary>
        /// Rejects a null context; every dictionary starts empty and viewLoaded starts false, so
        /// GetViewData throws until LoadView has run.
        /// </summary>
        public ViewCacheState(Context context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("Context is null.");
            }

            this.Context = context;

            this.threadLock = new object();
            this.viewLoaded = false;
            lock (this.cacheLock)
            {
                this.m_content = new Dictionary<Guid, CyvivexContent>();
                this.m_childRelations = new Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>>();
                this.m_parentRelations = new Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>>();
                this.m__serealizedCache = new Dictionary<Guid, CyvivexContent>();
            }
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        public Context Context { get; private set; }

        /// <summary>
        /// Returns a snapshot taken under the lock, so callers can iterate without racing updates.
        /// The CyvivexContent instances themselves are shared, not cloned.
        /// </summary>
        protected Dictionary<Guid, CyvivexContent> ContentPerVersion
        {
            get
            {
                var copiedContent = new Dictionary<Guid, CyvivexContent>();
                lock (threadLock)
                {
                    DeepCopyContentDictionary(copiedContent, m_content);
                }

                return copiedContent;
            }
        }

        /// <summary>
        /// Each relation set is copied into a new HashSet, so callers may add or remove entries
        /// without touching the cache; the TreeItemRelation elements themselves are shared. The
        /// keys are child starting points, and each set holds the relations that lead to that
        /// child.
        /// </summary>
        protected Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>> ParentRelations
        {
            get
            {
                var copiedRelations = new Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>>();
                lock (threadLock)
                {
                    DeepCopyRelationsDictionary(copiedRelations, m_parentRelations);
                }

                return copiedRelations;
            }
        }

        /// <summary>
        /// Same copying as ParentRelations, but for the child direction: the keys are parent
        /// starting points, and each set holds the relations that lead from that parent to its
        /// children.
        /// </summary>
        protected Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>> ChildRelations
        {
            get
            {
                var copiedRelations = new Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>>();
                lock (threadLock)
                {
                    DeepCopyRelationsDictionary(copiedRelations, m_childRelations);
                }

                return copiedRelations;
            }
        }

        /// <summary>
        /// Rebuilds the cache from scratch. Content, both relation maps and preload info are
        /// cleared first, so nothing from an earlier load survives. Setting ViewCacheLoading to
        /// true starts an empty serialized-object memo, and setting it to false afterwards discards
        /// it. Because all of this holds threadLock, GetViewData and change notifications wait for
        /// the load. If InternalLoadView throws, viewLoaded keeps its previous value.
        /// </summary>
        public void LoadView()
        {
            lock (threadLock)
            {
                m_content.Clear();
                m_childRelations.Clear();
                m_parentRelations.Clear();

                m_preloadInfo.Clear();

                ViewCacheLoading = true;
                InternalLoadView();
                ViewCacheLoading = false;
                viewLoaded = true;
            }
        }

        /// <summary>
        /// Both preload hooks receive this instance before any hierarchy is walked; the root
        /// hierarchy is then loaded before the infrastructure hierarchy, so infrastructure objects
        /// already reached from a root are not expanded a second time.
        /// </summary>
        protected virtual void InternalLoadView()
        {
            PreloadChangeLog();
            PreloadView();
            LoadRootHierarchy();
            LoadInfrastructureHierarchy();
        }

        /// <summary>
        /// Does nothing when there is no Context or no Environment, so a bare context can still
        /// load hierarchies.
        /// </summary>
        private void PreloadChangeLog()
        {
            if (Context != null && Context.Environment != null)
            {
                Context.Environment.GetChangeLogManager().Preload(this);
            }
        }

        private void PreloadView()
        {
            if (Context != null && Context.View != null)
            {
                Context.View.Preload(this);
            }
        }

        /// <summary>
        /// Stores the serialized object and expands it only when UpdateContentDictionary reports it
        /// was not cached yet, it serialized to non-null, and its origin is not a Query. The
        /// not-yet-cached check means shared children and cycles are expanded once. For example, if
        /// B sits under both A and C, the links A→B and C→B are both recorded, but B's subtree is
        /// walked only the first time. A child whose serialization returns null gets no relation
        /// and is not visited.
        /// </summary>
        protected void LoadChildrenRecursive(IContentClass contentObject)
        {
            CyvivexContent serializedObject;
            if (!UpdateContentDictionary(contentObject, out serializedObject) && serializedObject != null && (!(serializedObject.OriginContent is Query)))
            {
                /*No Queries can have childrens*/
                var childrenList = Context.NextContentLevel(serializedObject, null, true);
                if (childrenList != null)
                {
                    foreach (var child in childrenList)
                    {
                        // During a load this serialization is memoized, so the call repeated
                        // inside the recursive UpdateContentDictionary reuses the same object
                        // rather than serializing the child twice.
                        if (child != null && SerializeContent(child) != null)
                        {
                            Guid childGuid = child.UID;

                            // The same relation value goes into the child map under the parent's
                            // key and into the parent map under the child's key; the removal and
                            // assembly code rely on both entries being present.
                            UpdateRelationDictionary(new HierarchyStartingPoint(serializedObject.UID), new TreeItemRelation(serializedObject.UID, childGuid), true);
                            UpdateRelationDictionary(new HierarchyStartingPoint(childGuid), new TreeItemRelation(serializedObject.UID, childGuid), false);
                            LoadChildrenRecursive(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each root object is linked under the HierarchyRoot key and in its own parent set through
        /// a RootTreeItemRelation, then its subtree is loaded and timed.
        /// </summary>
        protected void LoadRootHierarchy()
        {
            var rootItems = Context.RootObjects();
            int itemCount = 0;

            foreach (var rootItem in rootItems)
            {
                var currentRootInfo = new PreloadRootInfo { Item = rootItem, Started = DateTime.Now };
                CYVIVEXKernel.LogVerbose(null, 30003, "LoadRootHierarchy.Started:" + rootItem.ID, null);
                UpdateRelationDictionary(new HierarchyRoot(), new RootTreeItemRelation(rootItem.UID), true);
                UpdateRelationDictionary(new HierarchyStartingPoint(rootItem.UID), new RootTreeItemRelation(rootItem.UID), false);

                LoadChildrenRecursive(rootItem);
                currentRootInfo.Finished = DateTime.Now;
                // Items is the growth of cached objects plus relation keys caused by this root.
                // For example, totals of 12 after the first root and 20 after the second give
                // Items of 12 and 8; objects already loaded by an earlier root add nothing.
                currentRootInfo.Items = (this.GetObjectCount() + this.GetRelationCount()) - itemCount;
                itemCount = this.GetObjectCount() + this.GetRelationCount();
                this.AddPreLoadInfo(currentRootInfo);

                CYVIVEXKernel.LogVerbose(null, 30004, "LoadRootHierarchy.Finished:" + rootItem.ID, null);
            }
        }

        /// <summary>
        /// Mirrors LoadRootHierarchy, using the HierarchyInfrastructure key and
        /// InfrastructureTreeItemRelation for each item the Context lists as infrastructure.
        /// </summary>
        protected void LoadInfrastructureHierarchy()
        {
            var infraItems = Context.Infrastructure(null);
            int itemCount = 0;
            foreach (var infraItem in infraItems)
            {
                var currentInfraInfo = new PreloadInfrastructureInfo { Item = infraItem, Started = DateTime.Now };
                CYVIVEXKernel.LogVerbose(null, 30005, "LoadInfrastructureHierarchy.Started:" + infraItem.ID, null);
                UpdateRelationDictionary(new HierarchyInfrastructure(), new InfrastructureTreeItemRelation(infraItem.UID), true);
                UpdateRelationDictionary(new HierarchyStartingPoint(infraItem.UID), new InfrastructureTreeItemRelation(infraItem.UID), false);

                LoadChildrenRecursive(infraItem);
                currentInfraInfo.Finished = DateTime.Now;
                currentInfraInfo.Items = (this.GetObjectCount() + this.GetRelationCount()) - itemCount;
                itemCount = this.GetObjectCount() + this.GetRelationCount();
                this.AddPreLoadInfo(currentInfraInfo);

                CYVIVEXKernel.LogVerbose(null, 30006, "LoadInfrastructureHierarchy.Finished:" + infraItem.ID, null);
            }
        }

        /// <summary>
        /// The largest value declared in the ServiceVersions enum, recomputed on every access;
        /// every object in the cache is serialized at this version.
        /// </summary>
        private int MaxServiceVersion
        {
            get
            {
                return (int)Enum.GetValues(typeof(ServiceVersions)).Cast<ServiceVersions>().Max();
            }
        }

        /// <summary>
        /// Setting the flag in either direction also drops the serialized-object memo, so the memo
        /// lives only for the span of one load.
        /// </summary>
        protected bool ViewCacheLoading
        {
            get
            {
                return m_serializeCacheActive;
            }

            set
            {
                m_serializeCacheActive = value;
                ClearSerializedCache();
            }
        }

        /// <summary>
        /// Empties the serialized cache, freeing memory.
        /// </summary>
        private void ClearSerializedCache()
        {
            lock (cacheLock)
            {
                m__serealizedCache = new Dictionary<Guid, CyvivexContent>();
            }
        }

        /// <summary>
        /// Returns null for null content. It looks in the memo by UID first and otherwise
        /// serializes through the Context. The result is memoized only while a load is running, so
        /// outside a load every call serializes anew. Serialization happens while cacheLock is
        /// held, so concurrent callers wait on each other.
        /// </summary>
        private CyvivexContent SerializeContent(IContentClass content)
        {
            CyvivexContent serializedResult = null;
            if (content != null)
            {
                lock (cacheLock)
                {
                    if (!m__serealizedCache.TryGetValue(content.UID, out serializedResult))
                    {
                        serializedResult = Context.SerializeContent(content, DataEvaluator.ConvertToServiceVersion(MaxServiceVersion));

                        if (ViewCacheLoading)
                        {
                            // Add cannot meet a duplicate here, because the failed TryGetValue and
                            // this Add run under the same lock.
                            m__serealizedCache.Add(content.UID, serializedResult);
                        }
                    }
                }
            }

            return serializedResult;
        }

        /// <summary>
        /// Returns true when the UID was already present, in which case the entry is replaced by
        /// the new serialization. It returns false for a new entry, and also when serialization
        /// yields null; then nothing is stored and result stays null. LoadChildrenRecursive expands
        /// an object only on a false result.
        /// </summary>
        protected bool UpdateContentDictionary(IContentClass content, out CyvivexContent result)
        {
            bool contentWasAlreadyCached = false;
            result = null;

            CyvivexContent serializedContent = SerializeContent(content);
            if (serializedContent != null)
            {
                lock (cacheLock)
                {
                    if (this.m_content.ContainsKey(content.UID))
                    {
                        contentWasAlreadyCached = true;
                        this.m_content.Remove(content.UID);
                    }

                    this.m_content.Add(content.UID, serializedContent);
                }

                result = serializedContent;
            }

            return contentWasAlreadyCached;
        }

        /// <summary>
        /// Creates the set on first use for a key. Removing and re-adding makes the stored instance
        /// the one passed in even when an equal relation already exists, with equality decided by
        /// TreeItemRelation. The return value says whether an equal relation was already there.
        /// This method takes no lock itself; in the callers here it runs under threadLock.
        /// </summary>
        protected bool UpdateRelationDictionary(HierarchyStartingPoint point, TreeItemRelation relation, bool childRelation)
        {
            ISet<TreeItemRelation> resultRelations = null;
            var relationDictionary = childRelation ? this.m_childRelations : this.m_parentRelations;
            bool relationAlreadyPresent = false;

            if (!relationDictionary.TryGetValue(point, out resultRelations))
            {
                resultRelations = new HashSet<TreeItemRelation>();
                relationDictionary.Add(point, resultRelations);
            }

            relationAlreadyPresent = resultRelations.Contains(relation);
            if (relationAlreadyPresent)
            {
                resultRelations.Remove(relation);
            }

            resultRelations.Add(relation);

            return relationAlreadyPresent;
        }

        /// <summary>
        /// Acts only when the object is already cached or addIfNew is set. With a parent, the
        /// object is stored and linked in both directions only if the parent is cached, so objects
        /// created outside the view are ignored. Without a parent, only the content entry is
        /// replaced and relations are left alone. The new object's own children are not loaded
        /// here.
        /// </summary>
        protected void UpdateObject(Guid? parentUid, ContentClass contentObject, bool addIfNew)
        {
            lock (threadLock)
            {
                if (IsContentCached(contentObject.UID) || addIfNew)
                {
                    CyvivexContent serializedData;
                    if (parentUid != null && parentUid.HasValue)
                    {
                        if (IsContentCached(parentUid.Value))
                        {
                            this.UpdateContentDictionary(contentObject, out serializedData);
                            if (serializedData != null)
                            {
                                UpdateRelationDictionary(new HierarchyStartingPoint(parentUid.Value), new TreeItemRelation(parentUid, serializedData.UID), true);
                                UpdateRelationDictionary(new HierarchyStartingPoint(serializedData.UID), new TreeItemRelation(parentUid, serializedData.UID), false);
                            }
                        }
                    }
                    else
                    {
                        this.UpdateContentDictionary(contentObject, out serializedData);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the next level outside the lock, since that call may be slow, and turns each
        /// child into a relation from this content. Under threadLock it then diffs these against
        /// the cached children: new links are added and their subtrees loaded, while vanished links
        /// are removed with everything that hangs only on them. The lock and maps used belong to
        /// whichever instance this runs on, which is a private copy when called from GetViewData.
        /// </summary>
        protected void UpdateChildren(CyvivexContent content)
        {
            IEnumerable<ContentClass> newChildren = Context.NextContentLevel(content, null, true);
            HashSet<TreeItemRelation> calculatedRelations = new HashSet<TreeItemRelation>();
            Guid contentUid = content.UID;

            foreach (ContentClass child in newChildren)
            {
                Guid uid = child.UID;
                calculatedRelations.Add(new TreeItemRelation(contentUid, uid));
            }

            lock (threadLock)
            {
                DetermineNewAndOldRelations(content, calculatedRelations, out HashSet<TreeItemRelation> newRelations, out ISet<TreeItemRelation> oldRelations);

                LoadNewChildrenRecursive(newRelations, contentUid);

                foreach (TreeItemRelation relation in oldRelations)
                {
                    Guid oldChild = relation.Child.Value;
                    this.RemoveFromCacheForParentRecursive(relation);
                }
            }
        }

        /// <summary>
        /// Plain set difference on relation equality. For example, cached {A→1, A→2} and calculated
        /// {A→2, A→3} give an intersection of {A→2}, old {A→1} and new {A→3}. When nothing is
        /// cached for this key, every calculated relation is new.
        /// </summary>
        protected void DetermineNewAndOldRelations(CyvivexContent query, HashSet<TreeItemRelation> calculatedRelations, out HashSet<TreeItemRelation> newRelations, out ISet<TreeItemRelation> oldRelations)
        {
            oldRelations = new HashSet<TreeItemRelation>();
            newRelations = new HashSet<TreeItemRelation>();

            if (this.m_childRelations.TryGetValue(new HierarchyStartingPoint(query.UID), out ISet<TreeItemRelation> cachedChildren))
            {
                // determine old relations
                var intersect = calculatedRelations.Intersect(cachedChildren);
                oldRelations.UnionWith(cachedChildren.Except(intersect));
                newRelations.UnionWith(calculatedRelations.Except(intersect));
            }
            else
            {
                newRelations.UnionWith(calculatedRelations);
            }
        }

        /// <summary>
        /// Adds both relation entries for each new link, and loads the child's subtree only when
        /// the link was not already present. A child object that is already cached elsewhere gets
        /// the new link, but LoadChildrenRecursive stops at it, so its subtree is not reloaded.
        /// </summary>
        private void LoadNewChildrenRecursive(HashSet<TreeItemRelation> newRelations, Guid ownerUid)
        {
            foreach (TreeItemRelation newRelation in newRelations)
            {
                Guid newChild = newRelation.Child.Value;

                bool relationWasCached = UpdateRelationDictionary(new HierarchyStartingPoint(ownerUid), new TreeItemRelation(ownerUid, newChild), true);
                this.UpdateRelationDictionary(new HierarchyStartingPoint(newChild), new TreeItemRelation(ownerUid, newChild), false);

                if (!relationWasCached)
                {
                    IContentClass child = Context.Environment.CYVIVEXDataFactory().ContentObject(newChild);
                    LoadChildrenRecursive(child);
                }
            }
        }

        /// <summary>
        /// Removes the relation from the parent's child set, dropping that key once the set is
        /// empty, then removes it from the child's parent set. If the child is left with no
        /// parents, or had no entry, its content is dropped and every link where it is the parent
        /// is removed the same way. For example, removing P→C with C→D, where D has only C as
        /// parent, removes C, then C→D, then D; if D also sits under Q, D stays.
        /// </summary>
        protected void RemoveFromCacheForParentRecursive(TreeItemRelation relation)
        {
            bool removeChild = false;

            // remove from parent cache of the relation
            var relationUid = relation.Parent != null && relation.Parent.HasValue ? new HierarchyStartingPoint(relation.Parent.Value) : null;
            if (relationUid != null)
            {
                if (this.m_childRelations.TryGetValue(relationUid, out ISet<TreeItemRelation> parentRelation))
                {
                    if (parentRelation.Contains(relation))
                    {
                        parentRelation.Remove(relation);
                    }

                    if (parentRelation.Count == 0)
                    {
                        this.m_childRelations.Remove(relationUid);
                    }
                }
            }

            // remove from child cache relation and nested relation from the cache
            HierarchyStartingPoint childPoint = new HierarchyStartingPoint(relation.Child.Value);
            if (this.m_parentRelations.TryGetValue(childPoint, out ISet<TreeItemRelation> childRelation))
            {
                if (childRelation.Contains(relation))
                {
                    childRelation.Remove(relation);
                }

                removeChild = childRelation.Count == 0;
            }
            else
            {
                removeChild = true;
            }

            if (removeChild)
            {
                if (this.m_parentRelations.ContainsKey(childPoint))
                {
                    this.m_parentRelations.Remove(childPoint);
                }

                RemoveContent(relation.Child.Value);

                if (this.m_childRelations.TryGetValue(new HierarchyStartingPoint(relation.Child.Value), out ISet<TreeItemRelation> relationsWithChildAsParent))
                {
                    // The array copy is needed because each recursive call removes entries from
                    // this same set, which would otherwise invalidate the enumeration.
                    foreach (TreeItemRelation tr in relationsWithChildAsParent.ToArray())
                    {
                        RemoveFromCacheForParentRecursive(tr);
                    }
                }
            }
        }

        /// <summary>
        /// Removing a UID that is not cached is a no-op.
        /// </summary>
        protected void RemoveContent(Guid uid)
        {
            if (this.m_content.ContainsKey(uid))
            {
                this.m_content.Remove(uid);
            }
        }

        /// <summary>
        /// Used by DeepCopy to create the empty target, so a derived class that overrides it keeps
        /// its own type in copies.
        /// </summary>
        protected virtual ViewCacheState CreateNewViewCacheState(Context ctx)
        {
            return new ViewCacheState(ctx);
        }

        /// <summary>
        /// Copies the three maps, each with new relation sets, while sharing the CyvivexContent and
        /// relation objects. The copy's viewLoaded stays false, and it gets no preload info and an
        /// empty serialized memo. This instance's threadLock is held throughout, so the copy
        /// reflects one consistent state.
        /// </summary>
        protected ViewCacheState DeepCopy()
        {
            lock (threadLock)
            {
                ViewCacheState viewCacheState = CreateNewViewCacheState(Context);

                viewCacheState.m_childRelations = new Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>>();
                DeepCopyRelationsDictionary(viewCacheState.m_childRelations, this.m_childRelations);

                viewCacheState.m_parentRelations = new Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>>();
                DeepCopyRelationsDictionary(viewCacheState.m_parentRelations, this.m_parentRelations);

                viewCacheState.m_content = new Dictionary<Guid, CyvivexContent>();
                DeepCopyContentDictionary(viewCacheState.m_content, this.m_content);

                return viewCacheState;
            }
        }

        /// <summary>
        /// Copies entries one by one with the values shared, so the target must start empty, or Add
        /// throws on a duplicate key.
        /// </summary>
        private void DeepCopyContentDictionary(Dictionary<Guid, CyvivexContent> copy, Dictionary<Guid, CyvivexContent> source)
        {
            foreach (var cachedContent in source)
            {
                copy.Add(cachedContent.Key, cachedContent.Value);
            }
        }

        /// <summary>
        /// Each key gets a new HashSet filled with the same relation objects, so later edits to the
        /// copy's sets leave the source's sets unchanged.
        /// </summary>
        private void DeepCopyRelationsDictionary(Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>> copy, Dictionary<HierarchyStartingPoint, ISet<TreeItemRelation>> source)
        {
            foreach (var cachedKey in source.Keys)
            {
                if (source.TryGetValue(cachedKey, out ISet<TreeItemRelation> cachedRelations))
                {
                    var copiedRelations = new HashSet<TreeItemRelation>();
                    copiedRelations.UnionWith(cachedRelations);
                    copy.Add(cachedKey, copiedRelations);
                }
            }
        }

        /// <summary>
        /// Reads m_content without locking; in the callers here it runs under threadLock.
        /// </summary>
        protected bool IsContentCached(Guid uid)
        {
            return m_content.ContainsKey(uid);
        }

        /// <summary>
        /// Throws until the first load has finished. When any query carries a non-null property
        /// value, the walk runs on a deep copy whose query children are recomputed, so the results
        /// for this request do not change the shared cache. Children are then collected to
        /// childDepth and parents to parentDepth. One content dictionary serves both walks, so an
        /// object found by both appears once.
        /// </summary>
        public void GetViewData(HierarchyStartingPoint startingPoint, int parentDepth, int childDepth, GroupRightsEvaluator groupRightsEvaluator, out Dictionary<Guid, CyvivexContent> content, out ISet<TreeItemRelation> relations, ISet<CyvivexContent> queries, int version, CYVIVEXSession session)
        {
            if (!viewLoaded)
            {
                throw new InvalidOperationException("View not yet loaded.");
            }

            ViewCacheState _this = this;

            if (queries != null && queries.Count > 0)
            {
                // A single non-null value in any query is enough to trigger the per-request copy;
                // queries without values use the shared cache as it stands.
                bool hasPropertyValues = false;
                foreach (var query in queries)
                {
                    if (query != null && query.PropertyValues != null)
                    {
                        foreach (IACMPropertyValue pv in query.PropertyValues)
                        {
                            if (pv != null && pv.GetValue() != null)
                            {
                                hasPropertyValues = true;
                                break;
                            }
                        }
                    }
                }

                if (hasPropertyValues)
                {
                    _this = DeepCopy();

                    foreach (CyvivexContent query in queries)
                    {
                        _this.UpdateChildren(query);
                    }
                }
            }

            lock (threadLock)
            {
                content = new Dictionary<Guid, CyvivexContent>();
                relations = new HashSet<TreeItemRelation>();

                HashSet<TreeItemRelation> parentRelations = new HashSet<TreeItemRelation>();
                // Separate visited sets keep relations seen by the child walk from cutting off the
                // parent walk; the two sets are merged afterwards.
                HashSet<TreeItemRelation> childrenRelations = new HashSet<TreeItemRelation>();

                _this.AssembleDataRecursive(startingPoint, childDepth, content, childrenRelations, _this.m_content, true, session, groupRightsEvaluator);
                _this.AssembleDataRecursive(startingPoint, parentDepth, content, parentRelations, _this.m_content, false, session, groupRightsEvaluator);

                relations.UnionWith(childrenRelations);
                relations.UnionWith(parentRelations);
            }
        }

        /// <summary>
        /// Counts cached objects, read without taking a lock.
        /// </summary>
        public virtual int GetObjectCount()
        {
            return m_content.Count;
        }

        /// <summary>
        /// Counts keys, not individual relations. For example, a cached object A whose loaded
        /// children are B and C adds key A to the child map and keys B and C to the parent map: 3
        /// keys for 2 relations.
        /// </summary>
        public virtual int GetRelationCount()
        {
            int result = 0;
            lock (threadLock)
            {
                if (m_childRelations != null)
                {
                    result += m_childRelations.Count;
                }
                if (m_parentRelations != null)
                {
                    result += m_parentRelations.Count;
                }
            }

            return result;
        }

        /// <summary>
        /// Re-serializes the object only if it is already cached; its relations are left untouched.
        /// </summary>
        public void OnObjectChanged(ContentClass content)
        {
            UpdateObject(null, content, false);
        }

        /// <summary>
        /// Stores and links the new object only if its parent is cached; the new object's children
        /// are not loaded.
        /// </summary>
        public void OnObjectCreated(Guid parentGuid, ContentClass newContent)
        {
            UpdateObject(parentGuid, newContent, true);
        }

        /// <summary>
        /// Adds the starting object if it is in translatedContent, not yet in the result, valid for
        /// the session's OS and allowed by the user's rights. Then, while depth is nonzero, it
        /// follows relations in one direction, visiting each relation once so that cycles
        /// terminate, and recurses with depth minus one. Depth 0 yields only the start; depth 1
        /// adds its direct neighbours. A negative depth never reaches zero, so the whole reachable
        /// graph is walked.
        /// </summary>
        private void AssembleDataRecursive(HierarchyStartingPoint startingPoint, int depth, Dictionary<Guid, CyvivexContent> resultContent, ISet<TreeItemRelation> resultRelations, Dictionary<Guid, CyvivexContent> translatedContent, bool children, CYVIVEXSession session, GroupRightsEvaluator groupRightsEvaluator)
        {
            CyvivexContent cyvivexContent = null;

            if (startingPoint.UID != null && startingPoint.UID.HasValue)
            {
                if (translatedContent.TryGetValue(startingPoint.UID.Value, out cyvivexContent))
                {
                    if (!resultContent.ContainsKey(cyvivexContent.UID)
                        && ViewProvider.EvaluateOSValidity(cyvivexContent, session)
                        && ViewProvider.EvaluateUserRights(cyvivexContent, session, groupRightsEvaluator))
                    {
                        resultContent.Add(cyvivexContent.UID, cyvivexContent);
                    }
                }
            }

            if (depth != 0)
            {
                if (children ? this.m_childRelations.TryGetValue(startingPoint, out ISet<TreeItemRelation> relations) : this.m_parentRelations.TryGetValue(startingPoint, out relations))
                {
                    foreach (var relation in relations)
                    {
                        if (!resultRelations.Contains(relation))
                        {
                            // The relation is recorded before the neighbour's content is checked,
                            // so a relation can appear in the result even when its other end is
                            // filtered out by OS validity or rights.
                            resultRelations.Add(relation);

                            Guid? node = children ? relation.Child : relation.Parent;
                            if (node != null && node.HasValue) // (nullable) value check added only because of the cyvivex Client
                            {
                                AssembleDataRecursive(new HierarchyStartingPoint(node), depth - 1, resultContent, resultRelations, translatedContent, children, session, groupRightsEvaluator);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Agrees with Equals by hashing only the Context UID, so states for the same context land
        /// in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.Context == null)
            {
                return 0;
            }

            return this.Context.UID.GetHashCode();
        }

        /// <summary>
        /// Two states are equal when their contexts share a UID, regardless of what they have
        /// cached.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ViewCacheState result)
            {
                if (this.Context == null)
                {
                    return result.Context == null;
                }

                return this.Context.UID.Equals(result.Context.UID);
            }

            return false;
        }

        /// <summary>
        /// Called once per root object and once per infrastructure object during a load; virtual so
        /// a derived class can capture these records.
        /// </summary>
        public virtual void AddPreLoadInfo(ViewCacheInfoItem item)
        {
            this.m_preloadInfo.Add(item);
        }

        /// <summary>
        /// Returns a new list, so callers can change it without affecting the stored records; the
        /// record objects themselves are shared.
        /// </summary>
        public List<ViewCacheInfoItem> GetPreloadInfo()
        {
            var result = new List<ViewCacheInfoItem>();
            result.AddRange(this.m_preloadInfo);
            return result;
        }

        #region Server Only Feature:  ViewCacheRelevantClassificationData Calculation

        /// <summary>
        /// Throws on null content or null relations. For each V240 content object that has
        /// view-cache relevant classifications, it collects the object's direct children once and
        /// hands them to every one of those classifications. Content of other DTO types is skipped.
        /// </summary>
        public static void EnrichWithViewCacheRelevantClassificationData(Dictionary<Guid, CyvivexContent> serverContent, ISet<TreeItemRelation> serverRelations, IUBIKSession session)
        {
            if (serverContent == null)
            {
                throw new ArgumentNullException("Server Content must not be null!");
            }

            if (serverRelations == null)
            {
                throw new ArgumentNullException("Server Relations must not be null!");
            }

            foreach (var content in serverContent.Values.OfType<CYVIVEX.Service.DTO.V240.CyvivexContent>())
            {
                if (content.HasClassifications(out IViewCacheRelevantClassification[] relevantClassifications))
                {
                    var children = GetChildren(content.UID, serverContent, serverRelations);
                    foreach (IViewCacheRelevantClassification rc in relevantClassifications)
                    {
                        rc.SetAdditionalInformation(content, children.ToArray(), session);
                    }
                }
            }
        }

        /// <summary>
        /// Scans every relation on each call and keeps children that are present in serverContent
        /// and are V240 content; relations without a parent or without a child are ignored.
        /// </summary>
        private static List<CYVIVEX.Service.DTO.V240.CyvivexContent> GetChildren(Guid parent, Dictionary<Guid, CyvivexContent> serverContent, ISet<TreeItemRelation> serverRelations)
        {
            var result = new List<CYVIVEX.Service.DTO.V240.CyvivexContent>();

            foreach (var relation in serverRelations)
            {
                if (relation.Parent.HasValue)
                {
                    if (relation.Parent.Equals(parent))
                    {
                        if (relation.Child.HasValue && serverContent.TryGetValue(relation.Child.Value, out CyvivexContent child) && child is CYVIVEX.Service.DTO.V240.CyvivexContent)
                        {
                            result.Add((CYVIVEX.Service.DTO.V240.CyvivexContent)child);
                        }
                    }
                }
            }

            return result;
        }

        #endregion Server Only Feature:  ViewCacheRelevantClassificationData Calculation
    }
}
