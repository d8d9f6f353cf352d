/*
 * A content object that tracks its cache state, its uncommitted property changes and its parent
 * and child UID links. It forwards lifecycle events to attached classification processors. The
 * data provider and sync manager are looked up by SessionId through Kernel on every access, and
 * most operations do nothing when no provider is returned. After a commit, OnCommitFinished runs
 * OnUpdated: it replays uncommitted values onto the successor, notifies parents, moves the
 * children's parent links to the successor, then saves or deletes locally unless told to skip
 * database work. Equality is decided by UID alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
{
    public class WinXContent : Abstract.Content.Content, IWinXContent, IEquatable<WinXContent>
    {
        /// <summary>
        /// Serializes HasUncommittedChanges, SetCacheState and ClearCache, so a state check and the
        /// property eviction that depends on it cannot interleave.
        /// </summary>
        private object cacheLock = new object();

        /// <summary>
        /// Stays null until SetClassificationProcessors is first called, which is why every
        /// forwarder checks it first.
        /// </summary>
        private List<IClassificationProcessor> m_classificationProcessors;
        /// <summary>
        /// Holds the properties changed since the last commit started, at most one entry per
        /// property ID. Property_ValueChanged fills it, OnCommitStarted empties it, and
        /// MoveUncommittedProperties replays it onto a successor. The list object itself serves as
        /// its lock.
        /// </summary>
        private List<IProperty> m_uncommittedProperties;
        private bool m_val;

        public WinXContent(Guid uid) : this(uid, null)
        {
        }

        public WinXContent(Guid uid, string sessionId) : base(uid)
        {
            SessionId = sessionId;
            Init();
        }

        public WinXContent(Guid uid, int version, IMetaDefinition metaDefinition, string sessionId = null) : base(uid,
            version, metaDefinition)
        {
            SessionId = sessionId;
            Init();
        }

        public string SessionId { get; private set; }

        /// <summary>
        /// Resolved again on each access. Callers in this class treat a null result as "no
        /// provider" and skip loading or persistence.
        /// </summary>
        public virtual IDataProvider DataProvider
        {
            get { return Kernel.Kernel.GetDataProvider(SessionId); }
        }

        public ISyncManager SyncManager
        {
            get { return Kernel.Kernel.GetSyncManager(SessionId); }
        }

        /// <summary>
        /// New instances start with empty relation lists instead of null, and in the Cached state,
        /// so ClearCache can evict them right away.
        /// </summary>
        private void Init()
        {
            m_uncommittedProperties = new List<IProperty>();
            ParentUIDs = new List<Guid>();
            ChildUIDs = new List<Guid>();
            CacheState = CacheState.Cached;
        }


        #region IWinXElement

        /// <summary>
        ///     UIDs of the objects replaced by this element
        /// </summary>
        public IList<Guid> ParentUIDs { get; set; }

        public IList<Guid> ChildUIDs { get; set; }

        public bool IsNewInstance { get; set; }

        public bool IsDeletedLocally
        {
            get { return m_val; }
            set { m_val = value; }
        }

        public bool ExistsOnlyInRAMCache { get; set; }

        /// <summary>
        /// Reads RawProperties instead of Properties, so the check does not itself start the
        /// on-demand load that the Properties getter begins.
        /// </summary>
        private bool IsRawPropertyChanged()
        {
            foreach (var p in RawProperties)
                if (p.HasUncommittedChanges())
                    return true;

            return false;
        }

        /// <summary>
        /// One processor reporting true is enough; otherwise the base answer applies. ClearCache
        /// will not evict while this is true.
        /// </summary>
        public override bool HasPropertyRelatedHierarchy
        {
            get
            {
                if (m_classificationProcessors != null)
                    foreach (var p in m_classificationProcessors)
                        if (p.PropertyRelatedHierarchy())
                            return true;

                return base.HasPropertyRelatedHierarchy;
            }
        }

        /// <summary>
        /// A single blocking processor forbids the upload; with no processors attached, upload is
        /// allowed.
        /// </summary>
        public override bool UploadToServiceAllowed
        {
            get
            {
                if (m_classificationProcessors != null)
                    foreach (var p in m_classificationProcessors)
                        if (p.BlockUploadOfChangesToService())
                            return false;

                return true;
            }
        }

        /// <summary>
        /// Appends only processors not already present. Registration order is the order in which
        /// every forwarder below notifies them.
        /// </summary>
        public virtual void SetClassificationProcessors(IClassificationProcessor[] processors)
        {
            if (m_classificationProcessors == null) m_classificationProcessors = new List<IClassificationProcessor>();

            foreach (var p in processors)
                if (!m_classificationProcessors.Contains(p))
                    m_classificationProcessors.Add(p);
        }

        public virtual DateTime? LastOfflineSync { get; set; }

        public virtual void OnContentLoaded(bool initialLoading = false)
        {
            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnContentLoaded(initialLoading);
        }

        public virtual void OnContentChanged()
        {
            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnContentChanged();
        }

        public virtual void OnContentRelationChanged()
        {
            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnContentRelationChanged();
        }

        /// <summary>
        /// The flag is set before processors are notified, so they already see the content as
        /// deleted.
        /// </summary>
        public virtual void OnContentDeleted()
        {
            IsDeletedLocally = true;
            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnContentDeleted();
        }

        public virtual void OnFound()
        {
            // The link manager learns of this UID before any processor handles the event.
            Kernel.Kernel.ContentLinkManager.SetFoundTargetId(UID);
            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnFound();
        }


        public virtual void OnContentSaved()
        {
            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnContentSaved();
        }

        /// <summary>
        ///     Property shortcut accessor
        /// </summary>
        /// <param name="propertyId">ID of the property</param>
        /// <returns>Corresponding property</returns>
        public IProperty this[string propertyId]
        {
            // Goes through Properties, so each lookup starts an on-demand load when a provider
            // exists; returns null when no property has that ID.
            get { return Properties.FirstOrDefault(p=>p.ID.Equals(propertyId)); }
        }

        #endregion

        #region CacheManagement new & improved

        public CacheState CacheState { get; private set; }

        /// <summary>
        /// When not Cached, only the IsUncommitted flag set by Save counts. When Cached, a deleted
        /// object always counts as changed. Otherwise every property value is scanned for pending
        /// changes.
        /// </summary>
        public bool HasUncommittedChanges()
        {
            lock (cacheLock)
            {
                if (CacheState != CacheState.Cached)
                    return IsUncommitted;

                if (IsDeleted)
                    return true;

                var properties = PropertyValues();
                {
                    foreach (var property in properties)
                    {
                        if (((Property)property).HasUncommittedChanges())
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Returns true only when the state really changes. Cached to Caching is refused, so loaded
        /// content is never put back into loading. For example, NotCached to Caching returns true,
        /// while Caching to Caching returns false.
        /// </summary>
        public bool SetCacheState(CacheState newState)
        {
            lock (cacheLock)
            {
                if (CacheState == CacheState.Cached && newState == CacheState.Caching)
                    return false;

                if (CacheState != newState)
                {
                    CacheState = newState;
                    return true;
                }

                return false;
            }
        }

        public void ClearCache()
        {
            lock (cacheLock)
            {
                // Eviction runs only for fully cached content with no hierarchy-relevant
                // processor, no uncommitted flag, no changed raw property and no RAM-only status;
                // otherwise nothing happens.
                if (CacheState == CacheState.Cached && HasPropertyRelatedHierarchy == false && IsUncommitted == false && !IsRawPropertyChanged() && !ExistsOnlyInRAMCache)
                {
                    var propertiesToRemove = new List<IProperty>();
                    foreach (var property in RawProperties)
                    {
                        // Only properties explicitly marked as preload survive; a null or false
                        // marker means the property is removed.
                        if (property.IsPreloadProperty.HasValue)
                        {
                            if (property.IsPreloadProperty.Value)
                                continue;
                        }

                        propertiesToRemove.Add(property);
                    }

                    RemoveProperties(propertiesToRemove);
                    CacheState = CacheState.NotCached;
                }
            }
        }

        #endregion

        /// <summary>
        /// With a provider, this starts the asynchronous load and returns RawProperties without
        /// waiting for it. Without one, it falls back to PropertyValues.
        /// </summary>
        public override List<IProperty> Properties
        {
            get
            {
                var dp = DataProvider;
                if (dp != null)
                {
                    dp.LoadOnDemandPropertiesAsync(new IWinXContent[] { this });
                    return RawProperties;
                }
                return PropertyValues();
            }
        }

        protected override void Property_ValueChanged(IProperty sender, IValueChangedArgs e)
        {
            // The change is recorded before base handling and processor notification, so
            // processors reacting to OnContentChanged already find the property listed.
            AddToUncommittedProperties(sender);
            base.Property_ValueChanged(sender, e);
            OnContentChanged();
        }

        #region CacheManagement

        /// <summary>
        /// Write-public but read-private. Save sets it, and HasUncommittedChanges and ClearCache
        /// read it.
        /// </summary>
        public bool IsUncommitted { private get; set; }

        public override List<IProperty> PropertyValues()
        {
            var dp = DataProvider;
            if (dp != null)
            {
                // Loads synchronously, then polls every 50 ms while the state is Caching, blocking
                // the calling thread with no upper bound on the wait.
                dp.LoadOnDemandProperties(new IWinXContent[] { this });
                while (CacheState == CacheState.Caching)
                {
                    Task.Delay(50).Wait();
                }
            }
            return base.PropertyValues();
        }

        #endregion

        #region Database interaction

        /// <summary>
        ///     Called before transmitting to WinX
        /// </summary>
        public virtual void OnCommitStarted()
        {
            // Processors run before the list is cleared. Changes made after this point are
            // recorded for the next commit.
            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnCommitStarted();

            ClearUncommittedProperties();
        }

        public virtual void OnCommitFinished(IWinXContent successor)
        {
            // The object's own UID is passed as the start point reported to its parents.
            OnUpdated(successor, UID);
            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnCommitFinished(successor);
        }

        public virtual void OnUpdated(IWinXContent successor, Guid startPoint, bool withoutDatabaseInteraction = false, bool branchDownload = false, bool fileUpload = false)
        {
            // Steps run in this order: replay changes, notify processors, notify parents, then
            // handle the successor. A live successor receives copies of the relation lists and is
            // saved; the successor is linked to this object's deletion when its UID differs. A
            // deleted successor deletes this object, and a null successor saves it.
            // withoutDatabaseInteraction skips every save, delete and commit, but not the
            // in-memory updates.
            MoveUncommittedProperties(successor, withoutDatabaseInteraction);

            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnUpdated(successor, fileUpload);

            NotifyParentAboutChildUpdate(this, startPoint, branchDownload);

            if (successor != null)
            {
                if (!successor.IsDeleted)
                {
                    // New lists are created so that later edits on either object do not affect the
                    // other.
                    successor.ChildUIDs = new List<Guid>(ChildUIDs);
                    successor.ParentUIDs = new List<Guid>(ParentUIDs);
                    successor.UpdateDefaultDisplayStrings();

                    // Children are rewired only when the UID changed. For example, a child with
                    // parents [A], where A is replaced by B, ends up with [B]; a child with [A, B]
                    // also ends up with [B].
                    if ((successor.UID != UID) && (ChildUIDs != null && ChildUIDs.Count > 0))
                    {
                        foreach (var childGuid in ChildUIDs)
                        {
                            var child = DataProvider.GetLocalContentObject(childGuid);
                            if (child != null && child.ParentUIDs != null)
                            {
                                if (child.ParentUIDs.Contains(UID))
                                    child.ParentUIDs.Remove(UID);

                                if (!child.ParentUIDs.Contains(successor.UID))
                                    child.ParentUIDs.Add(successor.UID);

                                if (!withoutDatabaseInteraction)
                                    child.Save();
                            }
                        }
                    }

                    // Set even when the successor has the same UID, in which case the successor is
                    // saved but this object is not deleted.
                    IsDeletedLocally = true;

                    if (!withoutDatabaseInteraction)
                    {
                        successor.Save();

                        if (successor.UID != UID)
                        {
                            Delete(successor.UID);
                        }
                    }
                }
                else if (!withoutDatabaseInteraction)
                {
                    Delete();
                }
            }
            else if (!withoutDatabaseInteraction)
            {
                Save();
            }
        }

        public void OnChildUpdated(Guid startPoint, bool branchDownload = false)
        {
            if (m_classificationProcessors != null)
                foreach (var p in m_classificationProcessors)
                    if (p != null)
                        p.OnChildUpdated(startPoint, branchDownload);
        }

        /// <summary>
        /// Each parent is looked up in the local store and skipped if absent. This method does not
        /// recurse; any further propagation happens inside the parents' processors.
        /// </summary>
        private void NotifyParentAboutChildUpdate(IWinXContent child, Guid startPoint, bool branchDownload = false)
        {
            if (child != null && child.ParentUIDs != null && child.ParentUIDs.Count > 0)
            {
                foreach (var parentGuid in child.ParentUIDs)
                {
                    var parentContent = DataProvider.GetLocalContentObject(parentGuid);
                    if (parentContent != null)
                        parentContent.OnChildUpdated(startPoint, branchDownload);
                }
            }
        }

        public virtual void Delete(bool withEvent = true)
        {
            var dp = DataProvider;
            if (dp != null)
                dp.DeleteLocally(this, withEvent);
        }

        /// <summary>
        /// This overload always raises the delete event and passes the successor's ID along to the
        /// provider.
        /// </summary>
        public virtual void Delete(Guid successorId)
        {
            var dp = DataProvider;
            if (dp != null)
                dp.DeleteLocally(this, true, successorId);
        }

        public virtual void Revert()
        {
            var dp = DataProvider;
            if (dp != null)
                dp.RevertLocalChanges(this);
        }

        public virtual void Save(bool withEvent = true)
        {
            // IsUncommitted becomes true for a new instance or when any property has pending
            // changes. Reading Properties here also starts an on-demand load.
            var isUncommitted = IsNewInstance;
            foreach (var property in Properties)
            {
                if (property.HasUncommittedChanges())
                {
                    isUncommitted = true;
                }
            }
            IsUncommitted = isUncommitted;
            // Clearing this flag lets ClearCache evict the object later.
            ExistsOnlyInRAMCache = false;
            var dp = DataProvider;
            if (dp != null)
                dp.SaveLocally(this, withEvent);

            // A new instance adds its UID to each locally found parent's ChildUIDs and saves that
            // parent with the same withEvent. A parent that already lists it is not saved again.
            if (IsNewInstance && ParentUIDs != null && ParentUIDs.Count > 0)
            {
                foreach (var parentguid in ParentUIDs)
                {
                    var parent = DataProvider?.GetLocalContentObject(parentguid);
                    if (parent != null)
                    {
                        if (parent.ChildUIDs != null && !parent.ChildUIDs.Contains(UID))
                        {
                            parent.ChildUIDs.Add(UID);
                            parent.Save(withEvent);
                        }
                    }
                }
            }
        }

        private void AddToUncommittedProperties(IProperty p)
        {
            // Remove-then-add keeps one entry per ID, holding the latest instance. For example,
            // changing X, then Y, then X leaves [Y, X]. The nested lock in
            // RemoveFromUncommittedProperties is the same reentrant monitor.
            lock (m_uncommittedProperties)
            {
                RemoveFromUncommittedProperties(p);
                m_uncommittedProperties.Add(p);
            }
        }

        private void RemoveFromUncommittedProperties(IProperty p)
        {
            lock (m_uncommittedProperties)
            {
                m_uncommittedProperties.RemoveAll(o => o.ID == p.ID);
            }
        }

        private void ClearUncommittedProperties()
        {
            lock (m_uncommittedProperties)
            {
                m_uncommittedProperties.Clear();
            }
        }

        /// <summary>
        /// Matches successor properties by MetaUID, not ID, since the successor holds its own
        /// property instances. If anything was copied, the successor is saved and committed again
        /// while it still has changes, unless withoutDatabaseInteraction is set. A null successor
        /// copies nothing and saves nothing.
        /// </summary>
        private void MoveUncommittedProperties(IWinXContent successor, bool withoutDatabaseInteraction)
        {
            bool val = false;

            lock (m_uncommittedProperties)
            {
                foreach (var p in m_uncommittedProperties)
                {
                    // PropertyValues on the successor runs once per uncommitted property, and may
                    // load or wait on each call.
                    var p2 = successor?.PropertyValues().FirstOrDefault(o => o.MetaUID.Equals(p.MetaUID));
                    if (p2 != null)
                    {
                        // The validation timestamp is carried over only for properties that need
                        // validation, and before the value itself is copied.
                        if (p2.MetaProperty.NeedsValidation)
                            p2.ValidationTS = p.ValidationTS;

                        p2.CopyValueFrom(p);

                        // Only a WinXContent successor records the copied property as uncommitted,
                        // which lets its own commit and any later successor pick it up.
                        if (successor is WinXContent winxContent)
                            winxContent.AddToUncommittedProperties(p2);

                        val = true;
                    }
                }
            }

            if (val && !withoutDatabaseInteraction)
            {
                successor.Save();
                // The sync manager commits only if the successor still has changes after saving.
                if (successor.HasUncommittedChanges())
                    SyncManager.Commit(successor, false);
            }
        }

        #endregion

        #region DefaultDisplayStrings

        /// <summary>
        /// A null primary returns origin untouched. An empty origin, or one equal to the primary's
        /// original value, yields the primary's current value. An origin equal to the secondary's
        /// original value yields the secondary's current value. For example, origin "Pump", name
        /// originally "Pump", now "Pump 2", gives "Pump 2".
        /// </summary>
        private string ExtractCorrectDisplayString(string origin, Property<string> primaryProperty, Property<string> secondaryProperty)
        {
            if (primaryProperty != null)
            {
                if (string.IsNullOrEmpty(origin))
                    return primaryProperty.Value;

                if (origin == primaryProperty.OriginalValue)
                    return primaryProperty.Value;

                if (secondaryProperty != null && origin == secondaryProperty.OriginalValue)
                    return secondaryProperty.Value;
            }
            return origin;
        }

        /// <summary>
        /// Updates the default display strings for ui representation.
        /// </summary>
        public virtual void UpdateDefaultDisplayStrings()
        {
            // nameProp receives both the name and the description lookup; only Property<string>
            // results are used. Slot 0 prefers the name, slot 1 the description. With no
            // classification manager, both stay null and the strings are left unchanged.
            IProperty<string> nameProp = null;
            Property<string> localizedNameProp = null;
            Property<string> localizedDescProp = null;

            var namedObjClassification =
                Kernel.Kernel.GetClassificationManager(SessionId)?.GetNamedObjectClassification();
            if (namedObjClassification != null)
            {
                if (namedObjClassification.TryGetNameProperty(this, out nameProp) && nameProp is Property<string>)
                {
                    localizedNameProp = (Property<string>)nameProp;
                }
                if (namedObjClassification.TryGetDescriptionProperty(this, out nameProp) && nameProp is Property<string>)
                {
                    localizedDescProp = (Property<string>)nameProp;
                }
            }

            if (DisplayStrings != null && DisplayStrings.Length > 0)
            {
                DisplayStrings[0] = ExtractCorrectDisplayString(DisplayStrings[0], localizedNameProp, localizedDescProp);
                if (DisplayStrings.Length > 1)
                {
                    DisplayStrings[1] = ExtractCorrectDisplayString(DisplayStrings[1], localizedDescProp,
                        localizedNameProp);
                }
            }
        }

        #endregion

        #region Equality

        public override bool Equals(Object other)
        {
            // Any IWinXContent with the same UID counts as equal, whatever its concrete type.
            return other is IWinXContent content && this.Equals(content);
        }

        public bool Equals(WinXContent other)
        {
            return Equals((IWinXContent) other);
        }

        public bool Equals(IWinXContent other)
        {
            return other != null && UID.Equals(other.UID);
        }

        #endregion
    }
}
