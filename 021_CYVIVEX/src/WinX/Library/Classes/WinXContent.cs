/*
 * Client-side content that adds service parent and child UID lists, a new-instance flag, a cache
 * state with change tracking, and classification processors. Processors attached through
 * SetClassificationProcessors are consulted on hierarchy and upload decisions and notified of
 * content events. While Cached, change state is recomputed from raw properties; otherwise it
 * accumulates in IsChanged. Property access triggers on-demand loading through Kernel.DataProvider
 * when one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class WinXContent : CYVIVEX.Abstract.Content.Content, IWinXContent
    {
        public IList<IServiceGuid> ParentUIDs { get; set; }

        public IList<IServiceGuid> ChildUIDs { get; set; }

        bool m_isNewContentUI = false;
        public bool IsNewContentUI
        {
            get { return m_isNewContentUI; }
            set
            {
                // Setting true also marks IsNewInstance, but setting false leaves it alone, so
                // once true it stays true for this object.
                if (value) {
                    IsNewInstance = true;
                }
                m_isNewContentUI = value;
            }
        }

        public bool IsNewInstance { get; private set; }

        /// <summary>
        /// Null until the first SetClassificationProcessors call; every reader in this class checks
        /// for null first.
        /// </summary>
        List<Kernel.Classification.IClassificationProcessor> m_classificationProcessors = null;

        /// <summary>
        /// Returns false whenever a processor blocks upload. While cached, changes are computed
        /// from the properties; otherwise the IsChanged flag gathered during caching is used.
        /// </summary>
        public virtual bool Changed()
        {
            if (!UploadToServiceAllowed)
                return false;

            // The lock keeps the CacheState read and the choice of source consistent with
            // SetCacheState and OnContentChanged.
            lock (cacheLock)
            {
                if (this.CacheState == CacheState.Cached)
                    return IsRawPropertyChanged();
                return IsChanged;
            }
        }

        /// <summary>
        /// Reads RawProperties rather than Properties, so no on-demand loading starts; an empty
        /// list gives false.
        /// </summary>
        private bool IsRawPropertyChanged()
        {
            foreach (var p in RawProperties)
            {
                if (p.HasUncommittedChanges())
                    return true;
            }

            return false;
        }

        public override bool HasPropertyRelatedHierarchy
        {
            get
            {
                // One processor reporting a property-related hierarchy is enough; the base answer
                // is used only when none does.
                if (m_classificationProcessors != null)
                {
                    foreach (var p in m_classificationProcessors)
                    {
                        if (p.PropertyRelatedHierarchy())
                        {
                            return true;
                        }
                    }
                }
                return base.HasPropertyRelatedHierarchy;
            }
        }

        public override bool UploadToServiceAllowed
        {
            get
            {
                // A single blocking processor forbids uploads; with no processors, or none
                // blocking, the answer is true and the base class is not consulted.
                if (m_classificationProcessors != null)
                {
                    foreach (var p in m_classificationProcessors)
                    {
                        if (p.BlockUploadOfChangesToService())
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        public virtual void SetClassificationProcessors(Kernel.Classification.IClassificationProcessor[] processors)
        {
            if (m_classificationProcessors == null)
            {
                m_classificationProcessors = new List<Kernel.Classification.IClassificationProcessor>();
            }
            // Processors accumulate across calls and duplicates found by Contains are skipped.
            // None are removed here, and a null array throws when enumerated. Null entries are
            // accepted, and the event methods skip them.
            foreach (var p in processors)
            {
                if (!m_classificationProcessors.Contains(p))
                {
                    m_classificationProcessors.Add(p);
                }
            }
        }

        public virtual DateTime? LastOfflineSync { get; set; }

        public WinXContent(Guid uid)
            : base(uid)
        {
            Init();
        }
        public WinXContent(Guid uid, int version, IMetaDefinition metaDefinition)
            : base(uid, version, metaDefinition)
        {
            Init();
        }

        /// <summary>
        /// Both constructors run this, so every instance starts with empty UID lists, not new, and
        /// Cached.
        /// </summary>
        private void Init()
        {
            ParentUIDs = new ServiceGuidList();
            ChildUIDs = new ServiceGuidList();
            IsNewContentUI = false;
            CacheState = CacheState.Cached;
        }

        /// <summary>
        /// Passes initialLoading unchanged to each non-null processor in attach order.
        /// </summary>
        public void OnContentLoaded(bool initialLoading = false)
        {
            if (m_classificationProcessors != null)
            {
                foreach (var p in m_classificationProcessors)
                {
                    if (p != null)
                        p.OnContentLoaded(initialLoading);
                }
            }
        }
        public void OnContentChanged()
        {
            // While Cached, IsChanged is recomputed and can drop to false; in any other state it
            // is OR-ed. Example: a change seen during Caching sets it true, and a later call with
            // nothing uncommitted still leaves it true.
            lock (cacheLock)
            {
                if (this.CacheState == CacheState.Cached)
                    IsChanged = IsRawPropertyChanged();
                else IsChanged |= IsRawPropertyChanged();
            }
            // Processors are notified only after IsChanged is updated, so any that read it see the
            // new value.
            if (m_classificationProcessors != null)
            {
                foreach (var p in m_classificationProcessors)
                {
                    if (p != null)
                        p.OnContentChanged();
                }
            }
        }
        public void OnContentRelationChanged()
        {
            if (m_classificationProcessors != null)
            {
                foreach (var p in m_classificationProcessors)
                {
                    if (p != null)
                        p.OnContentRelationChanged();
                }
            }
        }

        public void OnContentDeleted()
        {
            if (m_classificationProcessors != null)
            {
                foreach (var p in m_classificationProcessors)
                {
                    if (p != null)
                        p.OnContentDeleted();
                }
            }
        }

        public void OnContentSyncStateChanged(bool outOfSync)
        {
            if (m_classificationProcessors != null)
            {
                foreach (var p in m_classificationProcessors)
                {
                    if (p != null)
                        p.OnContentSyncStateChanged(outOfSync);
                }
            }
        }

        /// <summary>
        /// Called after a content has been read because of a reference or has been found during a search or similar.
        /// </summary>
        public void OnFound()
        {
            // The link manager learns this UID before any processor runs.
            Kernel.Kernel.ContentLinkManager.SetFoundTargetId(this.UID);

            if (m_classificationProcessors != null)
            {
                foreach (var p in m_classificationProcessors)
                {
                    if (p != null)
                        p.OnFound();
                }
            }

        }

        /// <summary>
        /// Hides rather than overrides the base indexer. It searches Properties, which may start
        /// on-demand loading, and returns the first property whose ID matches, or null.
        /// </summary>
        public new IProperty this[string propertyId]
        {
            get
            {
                return Properties.FirstOrDefault(p => p.ID.Equals(propertyId));
            }
        }

        public CacheState CacheState { get; private set; }

        /// <summary>
        /// Guards CacheState transitions and the IsChanged updates made in this class.
        /// </summary>
        private object cacheLock = new object();

        public bool IsChanged { get; set; }

        /// <summary>
        /// Returns true only when the state actually changes, and never moves from Cached back to
        /// Caching. Cached to Caching gives false and stays Cached; Caching to Cached gives true;
        /// Cached to Cached gives false.
        /// </summary>
        public bool SetCacheState(CacheState newState)
        {
            lock (cacheLock)
            {
                if (this.CacheState == CacheState.Cached && newState == CacheState.Caching)
                    return false;

                if (CacheState != newState)
                {
                    this.CacheState = newState;
                    return true;
                }
                return false;
            }
        }

        public override List<IProperty> Properties
        {
            get
            {
                if (Kernel.Kernel.DataProvider != null) {
                    // Only starts an asynchronous load and returns RawProperties at once, without
                    // waiting for that load.
                    Kernel.Kernel.DataProvider.LoadOnDemandPropertiesAsync(new IWinXContent[] {this});

                    return RawProperties;
                }
                else
                {
                    // Without a provider, PropertyValues also skips loading and returns the base
                    // values.
                    return PropertyValues();
                }
            }
        }

        public override List<IProperty> PropertyValues()
        {
            if (Kernel.Kernel.DataProvider != null)
            {
                Kernel.Kernel.DataProvider.LoadOnDemandProperties(new IWinXContent[] { this });

                // After the synchronous load, this polls every 50 ms while CacheState is Caching,
                // blocking the calling thread until caching ends.
                while (this.CacheState == CacheState.Caching)
                {
                    System.Threading.Tasks.Task.Delay(50).Wait();
                }
            }
            return base.PropertyValues();
        }
    }
}
