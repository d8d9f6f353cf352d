using System;
using System.Collections.Generic;


using CYVIVEX.Content;

using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Base for queries that find objects by a scanned code. The set of scannable meta classes is
    /// cached under a lock and dropped whenever the search criteria are cleared.
    /// </summary>
    public abstract class ScanQuery : Query
    {
        /// <summary>
        /// Private lock object for thread save metaclass creation.
        /// </summary>
        private Object scannableMetaclassesLock = new object();

        /// <summary>
        /// Derived classes may overwrite <see cref="Query.EvaluateRowCollection()"/>, and use this method as a hook inside to
        /// allow the standard behaviour of a query to still take place.
        /// </summary>
        /// <returns>The result of a standard query evaluation <see cref="Query.EvaluateRowCollection()"/>.</returns>
        protected abstract CYVIVEXClassList<BaseClass> EvaluteMultiScanResult();

        /// <summary>
        /// Null means "not yet computed". It is only filled while metadata editing is disabled, or
        /// through SetScannableMetaClasses.
        /// </summary>
        private CYVIVEXClassList<MetaClass> m_scannableMetaClassesCache;

        /// <summary>
        /// Defines that multiple markers on an object should be supported.
        /// </summary>        
        public virtual bool SupportMultipleMarkers
        {
            get
            {
                BaseProperty prop;
                // If the query has no boolean SUPPORT_MULTI_MARKERS property, the getter reports
                // false and the setter does nothing.
                if (TryGetProperty("SUPPORT_MULTI_MARKERS", typeof(bool), out prop))
                {
                    return ((Property<bool>)prop).Value;
                }
                return false;
            }
            set
            {
                BaseProperty prop;
                if (TryGetProperty("SUPPORT_MULTI_MARKERS", typeof(bool), out prop))
                {
                    ((Property<bool>)prop).Value = value;
                }
            }
        }

        /// <summary>
        /// Returns an appropriate TagClassification instance.
        /// </summary>
        /// <returns>The TagClassification instance to query.</returns>
        protected abstract SystemClassification GetClassificationInstance();

        /// <summary>
        /// Returns a list of all derived meta classes that are classified as needed by <paramref name="neededClassification"/>.
        /// </summary>
        /// <param name="rootMetaClass">The meta class to evaluate.</param>
        /// <param name="neededClassification">The classification to search for.</param>
        /// <returns>List of classified meta classes. Never returns null.</returns>
        protected virtual CYVIVEXClassList<MetaClass> GetAllScanMetaClasses(MetaClass rootMetaClass, SystemClassification neededClassification)
        {
            var result = new CYVIVEXClassList<MetaClass>();
            // The search stops at the first classified class on each branch, so classified
            // subclasses below it are not listed separately.
            if(rootMetaClass.ImplementsInterface(neededClassification))
            {
                result.Add(rootMetaClass);
                return result;
            }
            foreach(var mc in rootMetaClass.Derivates())
            {
                var list = GetAllScanMetaClasses(mc, neededClassification);
                if(list != null && list.Count > 0)
                {
                    // AddRangeUnique keeps a class reached through several branches from appearing
                    // twice.
                    result.AddRangeUnique(list);
                }
            }
            return result;
        }

        internal void SetScannableMetaClasses(CYVIVEXClassList<MetaClass> metaClasses)
        {
            // A null argument is ignored and leaves any existing cache in place. The list is
            // copied, so later changes by the caller do not reach the cache.
            if (metaClasses != null)
            {
                lock (scannableMetaclassesLock)
                {
                    m_scannableMetaClassesCache = new CYVIVEXClassList<MetaClass>();
                    m_scannableMetaClassesCache.AddRange(metaClasses);
                }
            }
        }

        /// <summary>
        /// Clears all search criteria.
        /// </summary>
        public override void ClearSearchCriteria()
        {
            base.ClearSearchCriteria();

            lock (scannableMetaclassesLock)
            {
                // Clearing the cache makes the next ScannableMetaClasses call search again, so a
                // changed FilterClass takes effect.
                m_scannableMetaClassesCache = null;
            }
        }

        /// <summary>
        /// Returns a list of all known meta classes within <see cref="IObjectScanner"/> context.
        /// </summary>
        /// <returns>All known meta classes in context.</returns>        
        protected CYVIVEXClassList<MetaClass> ScannableMetaClasses()
        {
            var result = new CYVIVEXClassList<MetaClass>();
            lock (scannableMetaclassesLock)
            {
                // The search and the cache fill both happen inside the lock, so concurrent callers
                // never see a partly built cache.
                if(m_scannableMetaClassesCache == null)
                {
                    if (this.FilterClass != null)
                    {
                        result.AddRange(GetAllScanMetaClasses(this.FilterClass, GetClassificationInstance()));
                    }
                    else
                    {
                        result.AddRange(GetAllScanMetaClasses(Environment.GetSystemMetaClass(SystemObjects.BASECLASS), GetClassificationInstance()));
                    }
                    // While metadata can be edited, the class tree may change, so the result is
                    // recomputed on every call instead of being cached.
                    if (!Environment.MetaDataEditingEnabled())
                    {
                        m_scannableMetaClassesCache = new CYVIVEXClassList<MetaClass>();
                        m_scannableMetaClassesCache.AddRange(result);
                    }
                }
                else
                {
                    // Callers get a copy and may modify it without touching the cache.
                    result.AddRange(m_scannableMetaClassesCache);
                }
            }
            return result;
        }

        /// <summary>
        /// Performs a multi scan.
        /// </summary>
        /// <param name="type">The scan marker type to scan for.</param>
        /// <param name="code">The matching code.</param>
        /// <returns>The found object items.</returns>
        protected CYVIVEXClassList<BaseClass> PerformMultiScan(ScanMarkerType type, string code)
        {
            var scanResult = new CYVIVEXClassList<BaseClass>();
            CYVIVEXClassList<IdMarker> identMarkerList;
            // An empty or null code skips the marker lookup and gives an empty list.
            if (!String.IsNullOrEmpty(code) &&
                IdMarker.TryScanMarkers(Environment, type, code, out identMarkerList))
            {
                foreach (var iDMarker in identMarkerList)
                {
                    if (OfCorrectType(iDMarker.Owner))
                    {
                        // One owner may carry several matching markers, so it is added only once.
                        scanResult.AddUnique(iDMarker.Owner);
                    }
                }
            } //if
            return scanResult;
        }

        /// <summary>
        /// checks if given object is type queried..
        /// </summary>
        /// <param name="item">the object to test.</param>
        /// <returns>true when item is correctly typed</returns>

        protected Boolean OfCorrectType(BaseClass item)
        {
            // A null item, or an owner outside FilterClass, is rejected.
            return (item != null && item.MetaClass.IsDerivateOf(FilterClass));

        } //method
    }
}
