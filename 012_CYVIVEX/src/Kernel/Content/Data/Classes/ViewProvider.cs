using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CYVIVEX.Service;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V211;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Kernel.Content.Data.Classes
{
    /// <summary>
    /// Zur Bestimmung der Inhalte einer Sicht muss zuerst eine Instanz von View im Klassenmodell erzeugt, welcher bestimmt, welche Inhalte im View anzuzeigen sind. Um den Server nicht bei jedem Zugriff zu belasten, werden Sichten auf die Clients gecacht. Der ViewProvider ist verantwortlich für das vorhalten einer Instanz im Klassenmodell für jede Sicht und die Lieferung von Informationen über die Sicht. Er sorgt auch dafür, dass die Informationen einer Sicht auf dem aktuellsten Stand sind, wenn Änderungen stattgefunden haben. Zusätzlich wird dabei auch schon die ContentHierarchy initialisiert und so ebenfalls der aktuelle Stand des Baums vorgehalten.
    ///	</summary>
    public class ViewProvider
    {
        /// <summary>
        /// Whether the view caches are used (the service's setting; new providers start enabled).
        /// </summary>
        public bool Enabled { get; set; } = true;

        #region interfaces
        /// <summary>
        /// Creates the empty cache, the empty update queue and the three locks. The worker thread
        /// is only created by Start, and m_stop stays true until then.
        /// </summary>
        public ViewProvider()
        {
            this.m_cacheDictionary = new Dictionary<Context, ViewCacheState>();
            this.m_pendingUpdates = new List<CacheUpdateInformation>();
            this.m_cacheLock = new object();
            this.m_scheduleLock = new object();
            this.m_threadStateLock = new Object();
        }
        #endregion

        #region Starten/Beenden des Caching-Threads
        /// <summary>
        /// Prüft, ob der interne Worker-Thread verarbeitet.
        /// </summary>
        /// <returns></returns>
        protected bool IsThreadActive()
        {
            lock (this.m_threadStateLock)
            {
                return (this.m_workerThread != null) && this.m_workerThread.IsAlive;
            }
        }

        /// <summary>
        /// Startet das Caching der Ansichten.
        /// </summary>
        public void Start()
        {
            // m_stop is cleared before the thread is created, so a newly started worker does not
            // leave its loop at once.
            if (m_stop)
            {
                m_stop = false;
            }

            lock (this.m_threadStateLock)
            {
                // A Thread object that has already run cannot be started again. Stop sets the
                // field to null after joining, which lets a later Start create a fresh thread.
                if (this.m_workerThread == null)
                {
                    this.m_workerThread = new Thread(this.CacheLoadingProcess);
                }

                if (!this.m_workerThread.IsAlive)
                {
                    this.m_workerThread.Start();
                }
            }
        }

        /// <summary>
        /// Stoppt das Caching der Ansichten. Multithreadingfähig!.
        /// </summary>
        public void Stop()
        {
            if (!m_stop)
            {
                m_stop = true;
            }

            lock (this.m_threadStateLock)
            {
                if (this.m_workerThread != null)
                {
                    if (this.m_workerThread.IsAlive)
                    { 
                        // The join waits at most TIMEOUT (60000 ms). The loop sees m_stop only
                        // between sleeps, so a long LoadView can still be running when the field
                        // is cleared.
                        this.m_workerThread.Join(TIMEOUT);
                        this.m_workerThread = null;
                    }
                }
            }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Arbeitsprozess des Threads für das Caching.
        /// </summary>
        protected void CacheLoadingProcess()
        {
            // The loop takes at most one context per pass and then sleeps SLEEP (1000 ms). Ten
            // queued contexts therefore take at least about ten seconds to work through.
            while (!m_stop)
            {
                //fetch next update information
                CacheUpdateInformation nextUpdateTime;
                // PopNextScheduledUpdateContext takes the same lock itself. The monitor is
                // reentrant, so the nested lock does not deadlock.
                lock (this.m_scheduleLock)
                {
                    nextUpdateTime = this.PopNextScheduledUpdateContext();
                }

                if (null != nextUpdateTime)
                {
                    //invoke loading of context
                    ViewCacheState cache = CreateNewViewCacheState(nextUpdateTime.Context);
                    // The schedule and start timestamps are recorded on the new state. The old
                    // cache entry stays in use while LoadView runs, and it is only swapped in
                    // OnUpdateFinished.
                    cache.EvaluationScheduled = nextUpdateTime.ScheduledTS;
                    cache.EvaluationStarted = DateTime.Now;
                    cache.LoadView();
                    this.OnUpdateFinished(cache);
                }
                Thread.Sleep(SLEEP);
            }
        }

        /// <summary>
        /// Supports the creation of subclass specialized, initialized ViewCacheStates.
        /// </summary>
        /// <param name="viewContext"></param>
        /// <returns></returns>
        protected virtual ViewCacheState CreateNewViewCacheState(Context viewContext)
        {
            ViewCacheState result = new ViewCacheState(viewContext);
            return result;
        }

        #region Update management
        /// <summary>
        /// Returns the next scheduled update task, information is removed from the internal datastructure.
        /// </summary>
        /// <returns></returns>
        private CacheUpdateInformation PopNextScheduledUpdateContext()
        {
            CacheUpdateInformation result = null;

            lock (this.m_scheduleLock)
            {
                // The queue is first in, first out. On an empty queue, FirstOrDefault gives null,
                // and Remove(null) finds nothing to remove.
                result = this.m_pendingUpdates.FirstOrDefault();
                this.m_pendingUpdates.Remove(result);
            }

            return result;
        }

        /// <summary>
        /// Übernimmt den geladenen ViewCacheState für seinen Kontext in den Cache.
        /// </summary>
        /// <param name="cache"></param>
        private void OnUpdateFinished(ViewCacheState cache)
        {
            lock (this.m_cacheLock)
            {
                // An existing state for the same context is replaced, so there is never more than
                // one entry per context. OnlineSince is set while the lock is held.
                if (this.m_cacheDictionary.ContainsKey(cache.Context))
                {
                    this.m_cacheDictionary.Remove(cache.Context);
                }
                this.m_cacheDictionary.Add(cache.Context, cache);
                cache.OnlineSince = DateTime.Now;
            }
        }
        #endregion

        #region update scheduling
        /// <summary>
        /// Register context for cache update on the next possible time. Duplicate registration is filtered.
        /// </summary>
        /// <param name="context"></param>
        public virtual bool ScheduleViewCacheUpdate(Context context)
        {
            bool result = false;

            lock (this.m_scheduleLock)
            {
                bool contextScheduled = false;
                // Duplicate check by Context.Equals. A context already queued is not added a
                // second time, and the method then returns false.
                foreach (CacheUpdateInformation currentCacheUpdate in this.m_pendingUpdates)
                {
                    if ((null != currentCacheUpdate.Context) && currentCacheUpdate.Context.Equals(context))
                    {
                        contextScheduled = true;
                    }
                }

                if (!contextScheduled)
                {
                    CacheUpdateInformation newCacheUpdate = new CacheUpdateInformation();
                    newCacheUpdate.Context = context;
                    newCacheUpdate.ScheduledTS = DateTime.Now;
                    result = true;
                    this.m_pendingUpdates.Add(newCacheUpdate);
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Returns a thread copy of the current state of the ViewCacheStates dictionary.
        /// </summary>
        protected Dictionary<Context, ViewCacheState> AllCaches
        {
            get
            {
                Dictionary<Context, ViewCacheState> result = null;

                lock (this.m_cacheLock)
                {
                    // A shallow copy is taken under the lock. Callers can iterate it without
                    // holding m_cacheLock, but the ViewCacheState objects are shared.
                    result = new Dictionary<Context, ViewCacheState>(this.m_cacheDictionary);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the existing ViewCacheState for a specified context. 
        /// A synchronous scheduling of the update is done, if none exists. The return is blocked until the server has delivered the results.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public ViewCacheState ForceGetViewCache(Context context)
        {
            ViewCacheState result = this.GetViewCache(context);

            if (null == result)
            {
                // The loop below polls without sleeping and holds the cache lock on every call. It
                // ends when a state appears, when the provider is stopped, or when the worker
                // thread is no longer alive.
                this.ScheduleViewCacheUpdate(context);
                // m_workerThread is read here without m_threadStateLock. Stop can set it to null.
                while (!this.m_stop && this.m_workerThread.IsAlive && result == null)
                {
                    result = this.GetViewCache(context);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the current ViewCacheState for the view state referenced by ctx. 
        /// If no ViewCacheState for the ctx association is referenced, null is returned.
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public ViewCacheState GetViewCache(Context ctx)
        {
            ViewCacheState result = null;

            lock (this.m_cacheLock)
            {
                if (this.m_cacheDictionary.ContainsKey(ctx))
                {
                    result = this.m_cacheDictionary[ctx];
                }
                else
                {
                    result = null;
                }
            }

            return result;
        }
        #endregion

        #region Object changed
        /// <summary>
        /// Prüft den View-Cache auf Änderungen an den Inhalten. Wird benötigt, um den View-Cache ohne erneutes Laden vom Server aktuell zu halten.
        /// Details sollen von spezialisierenden Klassen ausimplementiert werden.
        /// </summary>
        /// <param name="content">ContentClass-Objekt welches sich geändert hat.</param>
        /// <param name="ctx"></param>
        public void OnObjectChanged(ContentClass content, Context ctx)
        {
            // The change is forwarded to every cached state while the cache lock is held. The ctx
            // argument is not used to select a cache.
            lock (this.m_cacheLock)
            {
                foreach (ViewCacheState currentCache in this.m_cacheDictionary.Values)
                {
                    if (null != currentCache)
                    {
                        currentCache.OnObjectChanged(content);
                    }
                }
            }
        }

        /// <summary>
        /// Prüft den View-Cache auf Änderungen an den Inhalten. Wird benötigt, um den View-Cache ohne erneutes Laden vom Server aktuell zu halten.
        /// Details sollen von spezialisierenden Klassen ausimplementiert werden.
        /// </summary>
        /// <param name="content">ContentClass-Objekt welches sich geändert hat.</param>
        /// <param name="parentGuid"></param>
        /// <param name="ctx"></param>
        public void OnObjectCreated(ContentClass content, Guid parentGuid, Context ctx)
        {
            lock (this.m_cacheLock)
            {
                foreach (ViewCacheState currentCache in this.m_cacheDictionary.Values)
                {
                    if (null != currentCache)
                    {
                        currentCache.OnObjectCreated(parentGuid, content);
                    }
                }
            }
        }
        #endregion

        #region Content Collection
        /// <summary>
        /// Collects content and relations for specified starting point according to given configuration from the contextspecific or the general domaintree.
        /// </summary>
        /// <param name="hierarchyStartingPoint">Starting object for collection. Root elements are determined if null.</param>
        /// <param name="queryContents">Specific contents to query if found while collection. "Descendants" are not required, instead, they are taken from domain tree or context tree respectively.</param>
        /// <param name="childrenDepth">Number of levels down from starting point to collect recursively.</param>
        /// <param name="parentDepth">Number of levels up from starting point to collect recursively.</param>
        /// <param name="ctx"></param>
        /// <param name="serverContent">Return value: Content dictionary.</param>
        /// <param name="serverRelations">Return value: Relation collection.</param>
        /// <param name="version">Target service version for evaluation.</param>
        /// <param name="session">An optional session instance for customized evaluation.</param>
        public void CollectServerContentAndRelations(HierarchyStartingPoint hierarchyStartingPoint, ISet<CyvivexContent> queryContents, int childrenDepth, int parentDepth, Context ctx, out Dictionary<Guid, CyvivexContent> serverContent, out ISet<TreeItemRelation> serverRelations, int version, CYVIVEXSession session)
        {
            serverContent = new Dictionary<Guid, CyvivexContent>();
            serverRelations = new HashSet<TreeItemRelation>();

            ISet<TreeItemRelation> parentRelations = new HashSet<TreeItemRelation>();
            ISet<TreeItemRelation> childrenRelations = new HashSet<TreeItemRelation>();

            if (null != session)
            {
                // Group rights are reloaded only when a session is given, because rights are
                // checked against that session's login.
                ctx.GetGroupRightsEvaluator().ReloadIfNecessary(false);
            }

            // Children
            this.CollectRecursive(hierarchyStartingPoint, queryContents, childrenDepth, true, ctx, serverContent, childrenRelations, version, null, session);
            // Parent
            this.CollectRecursive(hierarchyStartingPoint, queryContents, parentDepth, false, ctx, serverContent, parentRelations, version, null, session);
            serverRelations.UnionWith(childrenRelations);
            serverRelations.UnionWith(parentRelations);
        }

        private void CollectRootsRecursive(HierarchyRoot hierarchyStartingPoint, ISet<CyvivexContent> queryContents, int depth, bool down, Context ctx, Dictionary<Guid, CyvivexContent> serverContent, ISet<TreeItemRelation> serverRelations, int version, TreeItemRelation ownerRelation, CYVIVEXSession session)
        {
            // Roots and infrastructure exist only when walking downward. A depth of 0 or the
            // upward direction collects nothing from these synthetic starting points.
            if (depth == 0 || !down)
            {
                return;
            }

            CYVIVEXClassList<ContentClass> roots = ctx.RootObjects();
            if (roots != null)
            {
                foreach (ContentClass rootItem in roots)
                {
                    CYVIVEX.Service.DTO.V211.TreeItemRelation relation = new CYVIVEX.Service.DTO.V211.RootTreeItemRelation(rootItem.UID);
                    // A relation that is already present means that branch has been visited, which
                    // stops cycles and repeated work.
                    if (!serverRelations.Contains(relation))
                    {
                        this.CollectRecursive(new ViewProviderHierarchyStartingPoint(rootItem), queryContents, depth - 1, down, ctx, serverContent, serverRelations, version, relation, session);
                    }
                }
            }
        }

        private void CollectInfraRecursive(HierarchyInfrastructure hierarchyStartingPoint, ISet<CyvivexContent> queryContents, int depth, bool down, Context ctx, Dictionary<Guid, CyvivexContent> serverContent, ISet<TreeItemRelation> serverRelations, int version, TreeItemRelation ownerRelation, CYVIVEXSession session)
        {
            if (depth == 0 || !down)
            {
                return;
            }

            CYVIVEXClassList<ContentClass> infrastructure = ctx.Infrastructure(session);
            if (infrastructure != null)
            {
                foreach (ContentClass rootItem in infrastructure)
                {
                    CYVIVEX.Service.DTO.V211.TreeItemRelation relation = new CYVIVEX.Service.DTO.V211.InfrastructureTreeItemRelation(rootItem.UID);
                    if (!serverRelations.Contains(relation))
                    {
                        this.CollectRecursive(new ViewProviderHierarchyStartingPoint(rootItem), queryContents, depth - 1, down, ctx, serverContent, serverRelations, version, relation, session);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes a content specified by hierarchy starting point as CyvivexContent instance that meets restrictions.
        /// The determined item is also set as defined by serviceContent and contentObject return values.
        /// </summary>
        /// <param name="hierarchyStartingPoint"></param>
        /// <param name="down"></param>
        /// <param name="ctx"></param>
        /// <param name="serverContent"></param>
        /// <param name="serverRelations"></param>
        /// <param name="version"></param>
        /// <param name="ownerRelation"></param>
        /// <param name="session"></param>
        /// <param name="evaluateNextLevel"></param>
        /// <param name="serviceContent"></param>
        /// <param name="contentObject"></param>
        private bool SerializeContent(HierarchyStartingPoint hierarchyStartingPoint, bool down, Context ctx, Dictionary<Guid, CyvivexContent> serverContent, ISet<TreeItemRelation> serverRelations, int version, TreeItemRelation ownerRelation, bool evaluateNextLevel, CYVIVEXSession session, out CyvivexContent serviceContent, out ContentClass contentObject)
        {
            bool result = false;
            serviceContent = null;
            contentObject = null;

            // Content that is already serialized is reused. In that case contentObject stays null,
            // so the caller falls back to serviceContent when it looks for the next level.
            if (serverContent.TryGetValue(hierarchyStartingPoint.UID.Value, out serviceContent))
            {
                result = true;
            }
            else
            {
                if (hierarchyStartingPoint is ViewProviderHierarchyStartingPoint)
                {
                    contentObject = ((ViewProviderHierarchyStartingPoint)hierarchyStartingPoint).Content;
                }
                else
                {
                    contentObject = ctx.Environment.CYVIVEXDataFactory().ContentObject(hierarchyStartingPoint.UID.Value, true);
                }

                if (contentObject != null)
                {
                    // The fourth argument is true when no further level is evaluated or when
                    // walking upward, so the serialization can differ on those leaf or parent
                    // nodes.
                    serviceContent = ctx.SerializeContent(contentObject, DataEvaluator.ConvertToServiceVersion(version), !evaluateNextLevel || !down, session, false);
                    if (null != serviceContent)
                    {
                        // Content is added only if it is valid for the session's operating system
                        // and the user has a nonzero right on it. Rejected content gets no
                        // relation, so it is cut from the tree.
                        if (EvaluateOSValidity(serviceContent, session) && EvaluateUserRights(serviceContent, session, ctx.GetGroupRightsEvaluator()))
                        {
                            serverContent.Add(hierarchyStartingPoint.UID.Value, serviceContent);
                            result = true;
                        }
                    }
                }
            }

            // The owner relation is recorded only for content that is accepted. Walking up, this
            // is how a parent is linked to its child.
            if (result && (null != ownerRelation))
            {
                serverRelations.Add(ownerRelation);
            }

            return result;
        }

        internal static bool EvaluateUserRights(CyvivexContent serviceContent, CYVIVEXSession session, GroupRightsEvaluator groupRightsEvaluator)
        {
            bool result = serviceContent != null;
            // Content that does not implement IRightsRestrictable is always accepted. For content
            // that does, the evaluated right is written back onto the DTO as a side effect.
            if ((null != serviceContent) && (serviceContent is CYVIVEX.Service.DTO.V240.IRightsRestrictable))
            {
                UserRights evaluatedUserRight = groupRightsEvaluator.EvaluateRight((CYVIVEX.Service.DTO.V240.IRightsRestrictable)serviceContent, (null != session) ? session.Login : null);
                ((CYVIVEX.Service.DTO.V240.IRightsRestrictable)serviceContent).GroupRight = (int)evaluatedUserRight;
                // The right value 0 means no access. Property rights are evaluated only for
                // content that is accessible.
                result = evaluatedUserRight != UserRights.NoRight;
                if (result)
                {
                    EvaluateAndSetPropertyUserRights(serviceContent, session, groupRightsEvaluator);
                }
            }
            return result;
        }

        internal static bool EvaluateOSValidity(CyvivexContent serviceContent, CYVIVEXSession session)
        {
            bool result = serviceContent != null;
            if (serviceContent != null && serviceContent is CYVIVEX.Service.DTO.V260.CyvivexContent)
            {
                OSTypes[] OSTypeGroup = ((CYVIVEX.Service.DTO.V260.CyvivexContent)serviceContent).InternalOSTypes;
                // A null OS list, or one that contains NONE, means no restriction. Otherwise a
                // session is required, and the content is accepted only if the list contains that
                // session's OSType.
                if ((null != OSTypeGroup) && !OSTypeGroup.Contains(OSTypes.NONE))
                {
                    if (session != null)
                    {
                        result = OSTypeGroup.Contains(session.OSType);
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This evaluates the group right restriction of all serialized property values.
        /// 
        /// Live values with associated links will not be inherted from their "object level" right (if one exists) 
        /// but are considered from their associated link target.
        /// If there is no such link, the property will be protected against any kind of user access.
        /// </summary>
        /// <param name="serviceContent"></param>
        /// <param name="session"></param>
        /// <param name="groupRightsEvaluator"></param>
        private static void EvaluateAndSetPropertyUserRights(CyvivexContent serviceContent, CYVIVEXSession session, GroupRightsEvaluator groupRightsEvaluator)
        {
            if ((null != serviceContent) && (null != serviceContent.PropertyValues))
            {
                foreach (PropertyValue currentValue in serviceContent.PropertyValues)
                {
                    {
                        UserRights liveValueLinkUserRight;
                        // The live-value rule overrides the normal per-property evaluation only
                        // when ApplyyLiveValueRightsLogic returns true.
                        if (ApplyyLiveValueRightsLogic(serviceContent, currentValue,session, groupRightsEvaluator, out liveValueLinkUserRight))
                        {
                            currentValue.GroupRight = (int)liveValueLinkUserRight;
                        }
                        else
                        {
                            currentValue.GroupRight = (int)groupRightsEvaluator.EvaluateRight(currentValue, (null != session) ? session.Login : null);
                        }
                    }
                }
            }
        }

        private static bool ApplyyLiveValueRightsLogic(CyvivexContent serviceContent, PropertyValue propertyValue, CYVIVEXSession session, GroupRightsEvaluator groupRightsEvaluator, out UserRights right)
        {
            right = UserRights.NoRight; 
            if (propertyValue.MetaPropertyTag is Interface.LiveValues.LiveValueMetaProperty)
            {
                Interface.LiveValues.LiveValueMetaProperty liveValueProperty = (Interface.LiveValues.LiveValueMetaProperty)propertyValue.MetaPropertyTag;
                CYVIVEX.Service.DTO.V240.GroupRight[] propValueRights = propertyValue.InternalGroupRights;
                // The link rule applies only to live-value properties without their own group
                // rights. If rights are set on the property, the normal evaluator decides.
                if (propValueRights == null || propValueRights.Length == 0)
                {
                    CYVIVEX.Kernel.BaseClass content = (serviceContent.OriginContent as BaseClass);
                    if (content == null && session != null)
                    {
                        // Uses the session's data factory when the origin content is not a
                        // BaseClass. This path needs a non-null session.
                        content = session.Environment.CYVIVEXDataFactory().ContentObject(serviceContent.UID);
                    }

                    if (content != null)
                    {
                        //liveValueProperty has no right setting - the liveValueProperty doesnt know if this liveValueProperty is linked or if it is not accissible - which is also a right
                        BaseClass linkTarget = content.GetLinkedObject(liveValueProperty.Name);
                        // A live value with a link target gets the user's right on that target, and
                        // one without a link target gets NoRight.
                        right = linkTarget == null ? UserRights.NoRight : groupRightsEvaluator.EvaluateRight((linkTarget as ContentClass)?.CustomGroupRights(null)?.ToArray(), (null != session) ? session.Login : null);
                        return true;
                    }
                }
            }

            return false;
        }
        
        #region helper functions

        #region Serialization of Hierarchy content
        /// <summary>
        /// Determines a single content from starting point targtstructure information and other evaluation information.
        /// If the content is found and meets the selection restrictions it will be serialized as serviceContent.
        /// In case of no element is found for any reason, a serviceContent NULL value is returned and a ServerException may be thrown, if the cause could not be handled fail save.
        /// In case of any other error a InternalServerException is thrown.
        /// </summary>
        /// <remarks>
        /// Statements of fail reasons here lack due to some unclear situation (at least for me).
        /// In which case should no object be found? Is that sth initially bad or just a fail safe case of situational behavior?
        /// E.g. collecting of children requires the context specified child object.
        /// Any NULL result here should cause this object not being evaluated as child to a parent, so...
        /// Specific reason count informations should be stored for statistics.
        /// </remarks>
        private void CollectHierarchyRecursive(HierarchyStartingPoint hierarchyStartingPoint, ISet<CyvivexContent> queryContents, int depth, bool down, Context ctx, Dictionary<Guid, CyvivexContent> serverContent, ISet<TreeItemRelation> serverRelations, int version, TreeItemRelation ownerRelation, CYVIVEXSession session)
        {
            // Depth 0 stops the walk. A positive depth counts down by one per level, and a
            // negative depth is never decremented, so it walks without limit until every relation
            // has been seen.
            bool evaluateNextLevel = (depth != 0);
            CyvivexContent serviceContent = null;
            ContentClass contentObject = null;

            bool elementSuccessfullyEvaluated = this.SerializeContent(hierarchyStartingPoint, down, ctx, serverContent, serverRelations, version, ownerRelation, evaluateNextLevel, session, out serviceContent, out contentObject);

            if (queryContents != null && queryContents.Count > 0)
            {
                // A query content with the same UID replaces the serialized content.
                // serviceContent is null if SerializeContent failed, and then nothing is
                // replaced.
                var matchingQueryContent = queryContents.FirstOrDefault(item => item.UID == hierarchyStartingPoint.UID.Value);
                if (matchingQueryContent != null && serviceContent != null)
                {
                    matchingQueryContent.OriginContent = serviceContent.OriginContent;
                    // This replacement is never stored in serverContent. Only the local variable
                    // is changed, and the walk to the next level then uses the query content.
                    serviceContent = matchingQueryContent;
                }
            }

            if (evaluateNextLevel && elementSuccessfullyEvaluated)
            {
                IACMCyvivexContent currentObject = null;

                // Queries are not used as tree nodes for the next level. Their serialized form is
                // used instead, and only when the depth is zero or positive.
                if (contentObject != null && !(contentObject is Query))
                {
                    currentObject = contentObject;
                }
                // initial, not found root levels are represented by negative depth configurations, so any node != Query will match
                else if (depth >= 0)
                {
                    currentObject = serviceContent;
                }

                if (currentObject != null)
                {
                    ExtendedViewInformation extViewInfo = new ExtendedViewInformation();
                    extViewInfo.Session = session;
                    // NextContentLevel receives whether the depth is negative, which marks an
                    // initial root level that was not found.
                    CYVIVEXClassList<ContentClass> children = down ? ctx.NextContentLevel(currentObject, extViewInfo, (depth < 0)) : ctx.PreviousContentLevel(currentObject, extViewInfo);

                    if (children != null)
                    {
                        foreach (ContentClass childContent in children)
                        {
                            // The relation always points from parent to child. Walking down the
                            // current node is the parent, and walking up the found node is the
                            // parent.
                            CYVIVEX.Service.DTO.V211.TreeItemRelation relation = new CYVIVEX.Service.DTO.V211.TreeItemRelation(down ? hierarchyStartingPoint.UID.Value : childContent.UID, down ? childContent.UID : hierarchyStartingPoint.UID.Value);
                            if (!serverRelations.Contains(relation))
                            {
                                int nextDepth = (depth > 0 ? depth - 1 : depth);
                                CollectHierarchyRecursive(new ViewProviderHierarchyStartingPoint(childContent), queryContents, nextDepth, down, ctx, serverContent, serverRelations, version, relation, session);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Recursively collects serialized contents and corresponding relations for specified starting points as specified by depth as children or parents according to down argument.
        /// Starting point HierarchyStartingPoint instances are either root/infrastructure element collections or legacy starting point elements holding UID values.
        /// Symmetrically to HierarchyRoot or HierarchyInfrastructure evaluation recursive hierarchy traversal is further evaluated by ownerRelation content.
        /// On each level recursive calls are done for each relation of the current level content, so a corresponding dead end meets.
        /// </summary>
        protected virtual void CollectRecursive(HierarchyStartingPoint hierarchyStartingPoint, ISet<CyvivexContent> queryContents, int depth, bool down, Context ctx, Dictionary<Guid, CyvivexContent> serverContent, ISet<TreeItemRelation> serverRelations, int version, TreeItemRelation ownerRelation, CYVIVEXSession session)
        {
            if (hierarchyStartingPoint is HierarchyRoot)
            {
                this.CollectRootsRecursive(hierarchyStartingPoint as HierarchyRoot, queryContents, depth, down, ctx, serverContent, serverRelations, version, ownerRelation, session);
            }
            else if (hierarchyStartingPoint is HierarchyInfrastructure)
            {
                this.CollectInfraRecursive(hierarchyStartingPoint as HierarchyInfrastructure, queryContents, depth, down, ctx, serverContent, serverRelations, version, ownerRelation, session);
            }
            else if (hierarchyStartingPoint.UID.HasValue)
            {
                this.CollectHierarchyRecursive(hierarchyStartingPoint, queryContents, depth, down, ctx, serverContent, serverRelations, version, ownerRelation, session);
            }
            else
            {
                // Any starting point other than a root or infrastructure must carry a UID, because
                // the hierarchy walk looks up content by that value.
                throw new System.ArgumentNullException("The hierarchy starting point's UID mustn't be null if it is neither a HierarchyRoot nor a HierarchyInfrastructure starting point.");
            }
        }
        #endregion
        #endregion

        #region internal information
        private class CacheUpdateInformation
        {
            public Context Context
            {
                get;
                set;
            }

            public DateTime ScheduledTS
            {
                get;
                set;
            }

            public DateTime StartedTS
            {
                get;
                set;
            }
        }
        #endregion

        #region member
        private object m_cacheLock;

        private object m_scheduleLock;

        private object m_threadStateLock;

        private Thread m_workerThread;

        /// <summary>
        /// The flag is volatile so that the worker loop sees a Stop set from another thread without
        /// taking a lock. It is true until Start is called.
        /// </summary>
        private volatile bool m_stop = true;
        
        private const int TIMEOUT = 60000;
        
        private const int SLEEP = 1000;

        private List<CacheUpdateInformation> m_pendingUpdates;

        /// <summary>
        /// Vorhandene Cache für Sichten pro Viewcontext.
        /// </summary>
        private Dictionary<Context,ViewCacheState> m_cacheDictionary; 
        #endregion
    }


    internal class ViewProviderHierarchyStartingPoint : HierarchyStartingPoint
    {
        public ContentClass Content
        {
            get;
            set;
        }

        public ViewProviderHierarchyStartingPoint(ContentClass content)
            : base(content.UID)
        {
            // The base constructor is also given content.UID. The assignment here sets the same
            // value again. content must not be null.
            this.UID = content.UID;
            this.Content = content;
        }
    }
}
