/*
 * Builds and caches, per context scope, the description of meta properties and classifications
 * that a client sees for a meta class. Relation data from the scope-to-meta-property system
 * relationship is read once into a name-keyed cache holding priority, lock status, visibility,
 * order, compare mode, initial values and filter query, and autonomous meta properties from
 * autonomous classifications are appended to it. InternalInitMetaDefintion fills a meta
 * definition's header fields, classification IDs, child definitions and hash-relevant names, then
 * InternalInitMetaProperties adds and configures each cached meta property. Own relations are read
 * before those of the scope in the Inheritance link, so for a duplicate name the nearest scope
 * wins. Three lock objects guard the lazy caches, and ReloadTemporaryData drops the caches so the
 * next read rebuilds them. Explicit IContextScope members forward to the typed members; most
 * return false or zero for arguments of the wrong type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CYVIVEX.Content;
using static CYVIVEX.Format.TypeConverters;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content.Service;
using CYVIVEX.Service;
using CYVIVEX.Utility.Inheritance;
using V240 = CYVIVEX.Service.DTO.V240;
using V250 = CYVIVEX.Service.DTO.V250;
using Classification = CYVIVEX.Kernel.Classification;
using MetaProperty = CYVIVEX.Kernel.MetaProperty;

namespace CYVIVEX.Content.ACM
{
    /// <summary>
    /// Interface for ContextScopes that are used by CYVIVEX.
    /// A ContextScope is able to generate interface information for a ViewObject. 
    /// </summary>
    public abstract class ContextScope : ContentClass, IContextScope, IInherit<AbstractScope>
    {
        /// <summary>
        /// One cached entry per meta property name, built by CreateRelationDataCacheItem from the
        /// relation data between this scope and the property, or from a fallback when no relation
        /// data object exists. Autonomous properties without relation data get an entry with only
        /// MetaProperty set.
        /// </summary>
        internal class RelationDataCacheItem
        {
            /// <summary>
            /// Entries built only from an object initializer keep this compare mode, so such a
            /// property is never returned by GetMetaPropertiesToBeCompared for CompareValue.
            /// </summary>
            public RelationDataCacheItem()
            {
                CompareMode = ValueCompareModes.DoNotCompareValue;
            }

            /// <summary>
            /// Read from the PRIORITY relation value and handed to IACMMetaProperty.Priority; 0
            /// when the property has no entry.
            /// </summary>
            public Int32 Priority { get; set; }
            /// <summary>
            /// Unindexed INITIALVALUE from the relation data; note that InitialValueForProperty
            /// reads the meta property's own InitialValue instead of this field.
            /// </summary>
            public string InitValue { get; set; }
            /// <summary>
            /// Ten slots, one per index 0 to 9 of the INITIALVALUE relation value; null when built
            /// by the fallback path.
            /// </summary>
            public string[] InitValues { get; set; } 
            /// <summary>
            /// Decides both the LockStatus sent to clients and the result of WriteAccessOnProperty.
            /// </summary>
            public LockStatus LockStatus { get; set; }
            /// <summary>
            /// Integer form of the visibility; the fallback stores an ACMVisibility cast to int.
            /// </summary>
            public Int32 Visibility { get; set; }
            /// <summary>
            /// Passed to UpdateOrderId on V213 meta properties; 0 when no entry exists.
            /// </summary>
            public Int32 Order { get; set; }
            /// <summary>
            /// Selects whether the property takes part in value comparison; only values defined in
            /// ValueCompareModes are stored.
            /// </summary>
            public ValueCompareModes CompareMode { get; set; }
            /// <summary>
            /// The real meta property returned by GetRealMetaProperty, or the related one when no
            /// real property was given; this is the object handed out by
            /// GetMetaPropertiesToBeCompared.
            /// </summary>
            public MetaProperty MetaProperty { get; set; }
            /// <summary>
            /// UID of the query instance of the QueryScope linked as FILTER_QUERY, or null when no
            /// such link or instance exists.
            /// </summary>
            public Guid? FilterQuery { get; set; }
        }

        #region properties
        /// <summary>
        /// a unique ID for this context scope object at server package level.
        /// This id MUST be overidden for every ContextScope
        /// </summary>
        public abstract Guid ScopeID { get; }

        /// <summary>
        /// The scope this one inherits meta properties, classification interfaces and relation data
        /// from; read and written through the INHERIT link.
        /// </summary>
        public AbstractScope Inheritance
        {
            get
            {
                // Yields null both when no link exists and when the linked object is not an
                // AbstractScope.
                return GetLinkedObject(SystemStrings.INHERIT) as AbstractScope;
            }
            set
            {
                // A new validator is created for each assignment; it checks the hierarchy that
                // would result from linking this scope to the given value.
                InheritanceValidator<ContextScope, AbstractScope> validator = new InheritanceValidator<ContextScope, AbstractScope>();
                // When the validator rejects the value, the existing link stays unchanged and no
                // error is raised, so callers must read Inheritance back to see whether the
                // assignment took effect.
                if (validator.IsInheritanceHierarchyValid(this, value))
                {
                    SetLinkedObject(SystemStrings.INHERIT, value);
                }
            }
        }
        #endregion
        #region create scoped abstract objects
        /// <summary>
        /// create an instance of your custom ScopedContentAbstract that fits your scope implementation.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        protected abstract ScopedContentAbstract CreateContentAbstractInstance(ContentClass content, Context context);

        /// <summary>
        /// create an instance of your custom ScopedContentAbstractProperty that fits your scope implementation.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="context"></param>
        /// <param name="mProperty"></param>
        /// <returns></returns>
        protected abstract BaseProperty CreateAbstractProperty(ContentClass content, Context context, MetaProperty mProperty);
        #endregion

        #region abstract scope members
        /// <summary>
        /// checks if a given classification is supported by this scope
        /// </summary>
        /// <param name="classification"></param>
        /// <returns></returns>
        public abstract bool ImplementsInterface(MetaClass classification);

        /// <summary>
        /// initialize the given meta definition for the context
        /// </summary>
        /// <param name="metaDefinition"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public abstract bool InitializeMetaDefinition(IACMMetaDefintion metaDefinition, Context context);

        /// <summary>
        /// create a content abstract for a content object in a context
        /// </summary>
        /// <param name="content"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public abstract ScopedContentAbstract CreateContentAbstract(ContentClass content, Context context);

        /// <summary>
        /// create a content abstract for a content object using a meta definition
        /// </summary>
        /// <param name="content"></param>
        /// <param name="metaDefinition"></param>
        /// <returns></returns>
        public abstract IScopedContentAbstract CreateContentAbstract(IContentClass content, CYVIVEX.Service.MetaDefinition metaDefinition);

        /// <summary>
        /// do content object belong to this scope
        /// </summary>
        /// <param name="contentObject"></param>
        /// <returns></returns>
        public abstract int DefinedForContent(ContentClass contentObject);

        /// <summary>
        /// is this scope defined for the given meta class
        /// </summary>
        /// <param name="mc"></param>
        /// <returns></returns>
        public abstract int DefinedForMetaClass(IMetaClass mc);
        #endregion

        # region relations
        /// <summary>
        /// create relation data object for relation cache
        /// </summary>
        /// <param name="mProp"></param>
        /// <param name="realMetaProperty"></param>
        /// <returns></returns>
        private RelationDataCacheItem CreateRelationDataCacheItem(MetaProperty mProp, MetaProperty realMetaProperty)
        {
            // Returns null when the system relationship is missing; for scope-related properties
            // that means no cache entry at all, while autonomous ones still get a default entry.
            Relationship relationship = null;
            if (TryGetScopePropertyRelationShip(out relationship))
            {
                // Looks up the relation data by the name of the related property (mProp),
                // searching this scope and then the inherited chain, even though the entry is
                // later stored under the real property's name.
                RelationData rd = GetMetaPropertyRelationDataObject(relationship, mProp);
                if (rd != null)
                {
                    // Each relation value is read with TryGetValue; a value that is absent leaves
                    // whatever TryGetValue assigns to its out variable, and that value is stored
                    // as-is.
                    Boolean writeable;
                    Int32 locking, prio, order;
                    String initValue;
                    String[] initValues = new string[10];
                    Int32 visibilityAsInt, compareAsInt;
                    LockStatus locked = LockStatus.NotLocked;
                    Guid? filterQuery = default;
                    ValueCompareModes compareValueMode = ValueCompareModes.DoNotCompareValue;
                    rd.TryGetValue(SystemStrings.WRITEENABLED, out writeable);
                    rd.TryGetValue(SystemStrings.LOCKSTATUS, out locking);
                    rd.TryGetValue(SystemStrings.PRIORITY, out prio);
                    rd.TryGetValue(SystemStrings.INITIALVALUE, out initValue);
                    rd.TryGetValue(SystemStrings.ORDER, out order);
                    rd.TryGetValue(SystemStrings.ACM_VISIBILITY, out visibilityAsInt);
                    // The filter query is stored as the UID of the query instance, not as the
                    // scope object, so the cache keeps no reference to the QueryScope.
                    QueryScope fQuery = rd.GetLinkedObject("FILTER_QUERY") as QueryScope;
                    if ((fQuery != null) && (fQuery.QueryInstance != null))
                    {
                        filterQuery = fQuery.QueryInstance.UID;
                    }
                    // A stored compare value outside ValueCompareModes is ignored and the default
                    // DoNotCompareValue is kept; for example an integer that names no enum member
                    // still yields DoNotCompareValue.
                    if (rd.TryGetValue(SystemStrings.COMPARE_VALUE, out compareAsInt) && Enum.IsDefined(typeof(ValueCompareModes), compareAsInt))
                    {
                        compareValueMode = (ValueCompareModes)compareAsInt;
                    }
                    // Indexes 0 to 9 are always read, so InitValues always has ten elements, with
                    // null where TryGetValue finds nothing.
                    for (int i = 0; i < 10; i++)
                    {
                        rd.TryGetValue(SystemStrings.INITIALVALUE, i, out string indexedValue);
                        initValues[i] = indexedValue;
                    }
                    // The real meta property is preferred as the cached property; only when it is
                    // null does the related property stand in.
                    return new RelationDataCacheItem() { MetaProperty = realMetaProperty != null ? realMetaProperty : mProp, LockStatus = (LockStatus)locking, Priority = prio, InitValue = initValue, InitValues = initValues, Order = order, Visibility = visibilityAsInt, CompareMode = compareValueMode, FilterQuery = filterQuery };
                }
                else
                { 
                    //fallback to support old ACM meta definitions defined in design
                    ACMVisibility vis = ACMVisibility.Hidden;
                    // A property that is not a SystemDesignMetaProperty keeps lock status 0 and
                    // Hidden visibility.
                    LockStatus stat = 0;
                    // Maps the design-time system writability flag and predefined user rights to a
                    // lock status and visibility pair.
                    if (mProp is SystemDesignMetaProperty)
                    {
                        SystemDesignMetaProperty mp = (SystemDesignMetaProperty)mProp;
                        // Missing predefined values count as not system-writable and NoRight,
                        // which gives NotLocked and Hidden in the mapping below.
                        Boolean systemWritability = false;
                        UserRights userRights = UserRights.NoRight;
                        if (mp.PredefinedACMSystemWritability != null)
                        {
                            systemWritability = mp.PredefinedACMSystemWritability.Value;
                        }
                        if (mp.PredefinedACMUserRights != null)
                        {
                            userRights = mp.PredefinedACMUserRights.Value;
                        }
                        // With system writability set: NoRight gives WriteFinallyLocked and
                        // Hidden, Read gives WriteFinallyLocked and Visible, Write gives Locked
                        // and Visible. Any other rights value keeps the initial 0 and Hidden.
                        if (systemWritability)
                        {
                            if (userRights == UserRights.NoRight)
                            {
                                stat = LockStatus.WriteFinallyLocked;
                                vis = ACMVisibility.Hidden;
                            }
                            else if (userRights == UserRights.Read)
                            {
                                stat = LockStatus.WriteFinallyLocked;
                                vis = ACMVisibility.Visible;
                            }
                            else if (userRights == UserRights.Write)
                            {
                                stat = LockStatus.Locked;
                                vis = ACMVisibility.Visible;
                            }
                        }
                        else
                        {
                            // Without system writability: NoRight gives NotLocked and Hidden, Read
                            // gives NotLocked and Visible, Write gives Setable and Visible. For
                            // example a Write user on a non-system-writable property gets Setable,
                            // which WriteAccessOnProperty reports as writable.
                            if (userRights == UserRights.NoRight)
                            {
                                stat = LockStatus.NotLocked;
                                vis = ACMVisibility.Hidden;
                            }
                            else if (userRights == UserRights.Read)
                            {
                                stat = LockStatus.NotLocked;
                                vis = ACMVisibility.Visible;
                            }
                            else if (userRights == UserRights.Write)
                            {
                                stat = LockStatus.Setable;
                                vis = ACMVisibility.Visible;
                            }
                        }
                    }
                    // Fallback entries carry only lock status and visibility; priority, order and
                    // initial values stay at their defaults and InitValues stays null.
                    return new RelationDataCacheItem() { MetaProperty = realMetaProperty != null ? realMetaProperty : mProp, LockStatus = stat, Visibility = (Int32)vis };
                }
            }
            return null;
        }

        /// <summary>
        /// Get cached relevant information from relation
        /// </summary>
        /// <param name="mProp"></param>
        /// <returns></returns>
        internal virtual RelationDataCacheItem GetRelationInformation(MetaProperty mProp)
        {
            // The lock makes the first caller build the cache while concurrent callers wait;
            // EvaluateBaseMetaPropertyCollection takes the same lock again, which Monitor allows
            // on the same thread.
            lock (cacheLock)
            {
                if (m_detailDataCache == null)
                {
                    //fill cache
                    EvaluateBaseMetaPropertyCollection();
                }
                // The key is the name of the real meta property used when the cache was built, so
                // a property whose real counterpart has a different name will not be found under
                // its own name.
                if ((m_detailDataCache != null) && (m_detailDataCache.TryGetValue(mProp.Name, out RelationDataCacheItem value)))
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// try to get the scopeproperty relationship
        /// </summary>
        /// <param name="relationship"></param>
        /// <returns></returns>
        protected bool TryGetScopePropertyRelationShip(out Relationship relationship)
        {
            // Every scope looks up the same system relation through Environment, so the
            // relationship object is not specific to this instance.
            relationship = Environment.GetSystemRelation(SystemObjects.RELATION_SCOPE_METAPROPERTIES);
            return relationship != null;
        }

        /// <summary>
        /// get a relevant relation data object for a metaproperty by searchnig in the relational objects of this
        /// SelecitveContextScopeObject
        /// </summary>
        /// <param name="relationship"></param>
        /// <param name="metaProperty"></param>
        /// <returns></returns>
        private RelationData GetMetaPropertyRelationDataObject(Relationship relationship, MetaProperty metaProperty)
        {
            // Returns null for a null relationship or property, which CreateRelationDataCacheItem
            // treats as a missing relation data object and answers with the fallback.
            if (relationship != null && metaProperty != null)
            {
                // Only relational objects that are meta properties are considered, and they are
                // matched by non-empty, case-sensitive name equality; the first match wins.
                foreach (RelationalObject ro in RelatesTo(relationship))
                {
                    if (ro is MetaProperty)
                    {
                        if (!string.IsNullOrEmpty(ro.Name) && !string.IsNullOrEmpty(metaProperty.Name) && ro.Name.Equals(metaProperty.Name))
                        {
                            return GetRelationDataObject(relationship, ro);
                        }
                    }
                }
                // If no own relation names the property, the search continues in the inherited
                // scope, so the nearest scope in the chain that relates the property supplies its
                // data.
                if (Inheritance != null)
                {
                    return Inheritance.GetMetaPropertyRelationDataObject(relationship, metaProperty);
                }
            }
            return null;
        }
        #endregion
        #region MetaProperties

        /// <summary>
        /// make a collection of all metaproperties that belong to this scope (including predecessors!)
        /// </summary>
        /// <returns></returns>
        protected internal virtual CYVIVEXClassList<MetaProperty> AllMetaProperties()
        {
            // Own related meta properties come first in the list, so in the cache built from it
            // they win over inherited ones of the same name.
            CYVIVEXClassList<MetaProperty> propList = RelatesTo(SystemObjects.RELATION_SCOPE_METAPROPERTIES).ConvertToMetaProperties();
            // The hierarchy is checked on every call; the inherited properties are merged with
            // AddRangeUnique so the same property object is not added twice.
            InheritanceValidator<ContextScope, AbstractScope> validator = new InheritanceValidator<ContextScope, AbstractScope>();
            bool inheritanceHierarchyIsOk = validator.IsInheritanceHierarchyValid(this, Inheritance);
            if (Inheritance != null & inheritanceHierarchyIsOk)
            {
                propList.AddRangeUnique(Inheritance.AllMetaProperties());
            }
            // An invalid hierarchy makes the method return null instead of the own properties
            // alone.
            if (inheritanceHierarchyIsOk)
            {
                return propList;
            }
            return null;
        }

        /// <summary>
        /// create base meta property collect from base meta property relations
        /// </summary>
        /// <returns></returns>
        protected internal virtual CYVIVEXClassList<MetaProperty> EvaluateBaseMetaPropertyCollection()
        {
            // The build runs at most once until ReloadTemporaryData resets m_detailDataCache to
            // null; later calls only return the stored list.
            lock (cacheLock)
            {
                if (m_detailDataCache == null)
                {
                    // Both caches are created before filling, so a concurrent reader that finds a
                    // non-null m_detailDataCache may see it still being filled only if it reads
                    // outside cacheLock.
                    m_detailDataCache = new Dictionary<string, RelationDataCacheItem>();
                    m_metaProperties = new CYVIVEXClassList<MetaProperty>();
                    // First pass: scope-related properties, own before inherited; each is mapped
                    // to its real property and passed through FilterSingleMetaProperty.
                    foreach (MetaProperty mProp in AllMetaProperties())
                    {
                        MetaProperty targetMetaProperty = GetRealMetaProperty(mProp);
                        if (targetMetaProperty != null && !FilterSingleMetaProperty(targetMetaProperty))
                        {
                            String key = targetMetaProperty.Name;
                            // The first property with a given name wins, so a later one with a
                            // duplicate name, own or inherited, is skipped along with its relation
                            // data.
                            if (!m_detailDataCache.ContainsKey(key))
                            {
                                RelationDataCacheItem rdci = CreateRelationDataCacheItem(mProp, targetMetaProperty);
                                // Scope-related properties without a relation data item are left
                                // out of both the cache and the returned list.
                                if (rdci != null)
                                {
                                    m_detailDataCache.Add(key, rdci);
                                    m_metaProperties.Add(targetMetaProperty);
                                }
                            }
                        }
                    }
                    // Second pass: autonomous properties are added after all scope-related ones,
                    // so a scope-related property keeps its entry when an autonomous one has the
                    // same name.
                    CYVIVEXClassList<MetaProperty> autonomProperties = AutonomousMetaProperties();
                    if (autonomProperties != null)
                    {
                        foreach (MetaProperty mProp in autonomProperties)
                        {
                            MetaProperty targetMetaProperty = GetRealMetaProperty(mProp);
                            if (targetMetaProperty != null && !FilterSingleMetaProperty(targetMetaProperty))
                            {
                                String key = targetMetaProperty.Name;
                                if (!m_detailDataCache.ContainsKey(key))
                                {
                                    // The autonomous property is looked up in the scope's relation
                                    // data too, so a scope can still relate it and give it
                                    // priority, order or lock status.
                                    RelationDataCacheItem rdci = CreateRelationDataCacheItem(mProp, targetMetaProperty);
                                    if (rdci != null)
                                    {
                                        m_detailDataCache.Add(key, rdci);
                                    }
                                    else
                                    {
                                        // Without relation data an autonomous property still gets
                                        // an entry, holding only the property and default values,
                                        // so it is always listed.
                                        m_detailDataCache.Add(key, new RelationDataCacheItem() { MetaProperty = targetMetaProperty });
                                    }
                                    m_metaProperties.Add(targetMetaProperty);
                                }
                            }
                        }
                    }
                }
            }
            // Returns the cached list object itself, not a copy, so callers that change it change
            // the cache.
            return m_metaProperties;
        }

        /// <summary>
        /// method which is used for descending subclasses which dynamically traverse the 
        /// meta property relations
        /// </summary>
        /// <param name="mProp"></param>
        /// <returns></returns>
        protected virtual MetaProperty GetRealMetaProperty(MetaProperty mProp)
        {
            // The default maps each related property to itself; subclasses may return another
            // property or null, and a null result drops the property from the cache.
            return mProp;
        }
        #endregion

        #region Autonomous Properties
        /// <summary>
        /// evaluate all autonomous metaproperties which are provided by all classifications of this contextscope
        /// </summary>
        /// <returns></returns>
        public virtual CYVIVEXClassList<MetaProperty> AutonomousMetaProperties()
        {
            // A copy is returned so callers cannot change the cached list; the cache is filled
            // once under autonomPropertiesLock.
            CYVIVEXClassList<MetaProperty> result = new CYVIVEXClassList<MetaProperty>();
            lock (autonomPropertiesLock)
            {
                if (m_autonomousProperties == null)
                {
                    m_autonomousProperties = EvaluateAutonomousMetaProperties();
                }
                result.AddRange(m_autonomousProperties);
            }
            return result;
        }

        /// <summary>
        /// evaluate autonomous meta properties
        /// </summary>
        /// <returns></returns>
        protected virtual CYVIVEXClassList<MetaProperty> EvaluateAutonomousMetaProperties()
        {
            // Reads classifications through EvaluateAutonomousClassifications, not through the
            // cached AutonomousClassifications, so the classification cache is not filled here.
            CYVIVEXClassList<MetaProperty> result = new CYVIVEXClassList<MetaProperty>();
            CYVIVEXClassList<Classification.AutonomousClassification> classifications = EvaluateAutonomousClassifications();
            if (classifications != null)
            {
                foreach (Classification.AutonomousClassification ac in classifications)
                {
                    // Properties from every autonomous classification are appended without
                    // removing duplicates; duplicates by name are dropped later in
                    // EvaluateBaseMetaPropertyCollection.
                    result.AddRange(ac.AutonomousMetaProperties());
                }
            }
            return result;
        }

        /// <summary>
        /// setting additional property values from autonomous classification
        /// </summary>
        /// <param name="content"></param>
        /// <param name="context"></param>
        public virtual void SetAdditionalPropertyValues(V240.CyvivexContent content, Context context, bool branchSync, CYVIVEXSession session, Boolean avoidRecursion = false)
        {
            // A null content does nothing; otherwise each autonomous classification of this scope
            // is visited once.
            if (content != null)
            {
                foreach (Classification.AutonomousClassification ac in AutonomousClassifications())
                {
                    // Outside a branch sync every classification writes its additional
                    // information; during a branch sync classifications relevant to the view cache
                    // do not compute values and are only attached to the content as
                    // classifications.
                    if (!branchSync || !(ac is IViewCacheRelevantClassification))
                    {
                        ac.SetAdditionalInformation(content, context, session, avoidRecursion);
                    }
                    else
                    {
                        IViewCacheRelevantClassification vrc = ac as IViewCacheRelevantClassification;
                        if (vrc != null)
                        {
                            content.AddClassification(vrc);
                        }
                    }
                }
            }
        }
        #endregion
        #region meta definition

        /// <summary>
        /// this method gets invoked for every single candidate for a meta property according to
        /// all meta propertie relationships found in the context scope. It can be used to implement
        /// additional filter mechanisms for a more restricted selection of meta properties. 
        /// </summary>
        /// <param name="metaProeprty"></param>
        /// <returns>true if the given property should NOT be selected, false if property is ok</returns>
        protected virtual bool FilterSingleMetaProperty(MetaProperty metaProeprty)
        {
            // The base filter only rejects null; returning true from an override excludes the
            // property from both the cache and the meta property list.
            return metaProeprty == null;
        }

        /// <summary>
        /// returns the metaproperties that are defined by this contextscope
        /// </summary>
        /// <returns></returns>
        public virtual CYVIVEXClassList<MetaProperty> MetaProperties()
        {
            // The result is the shared cached list built by EvaluateBaseMetaPropertyCollection.
            return EvaluateBaseMetaPropertyCollection();
        }

        /// <summary>
        /// get the metaproperties that are contained by the scope and that has to be compared with id sync
        /// 'CompareMode' of the related data object of the metaproperties in this scope.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public virtual CYVIVEXClassList<MetaProperty> GetMetaPropertiesToBeCompared(ValueCompareModes mode)
        {
            CYVIVEXClassList<MetaProperty> result = new CYVIVEXClassList<MetaProperty>();
            // Only the cache build is locked; the entries are read afterwards, after the build has
            // completed.
            lock (cacheLock)
            {
                if (m_detailDataCache == null)
                {
                    //fill cache
                    EvaluateBaseMetaPropertyCollection();
                }
            }
            if (m_detailDataCache != null)
            {
                foreach (RelationDataCacheItem rdc in m_detailDataCache.Values)
                { 
                    // Matches the exact compare mode; entries created without relation data hold
                    // DoNotCompareValue.
                    if (rdc.CompareMode == mode)
                    {
                        result.Add(rdc.MetaProperty);
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// interface method for context scope
        /// </summary>
        /// <returns></returns>
        List<IMetaProperty> IContextScope.MetaProperties()
        {
            // Builds a new list for the interface caller and skips null entries.
            List<IMetaProperty> listOfMetaProperties = new List<IMetaProperty>();
            foreach (MetaProperty mProp in MetaProperties())
            {
                if (mProp != null)
                {
                    listOfMetaProperties.Add(mProp);
                }
            }
            return listOfMetaProperties;
        }

        /// <summary>
        /// internal init meta property
        /// </summary>
        /// <param name="metaProperty"></param>
        /// <param name="context"></param>
        /// <param name="targetMetaClass"></param>
        /// <param name="mProperty"></param>
        /// <returns></returns>
        protected virtual Boolean InternalInitMetaProperty(IACMMetaProperty metaProperty, Context context, MetaClass targetMetaClass, MetaProperty mProperty)
        {
            try
            {
                // Any missing input makes the property uninitialized and returns false, which
                // stops InternalInitMetaProperties.
                if (metaProperty == null || targetMetaClass == null || mProperty == null || context == null)
                {
                    return false;
                }
                // Priority and later lock status, visibility, order and filter query all come from
                // the cached relation entry; index count comes from the system object behind
                // metaProperty.ID.
                metaProperty.Priority = PriorityForProperty(mProperty);
                metaProperty.IndexCount = EvaluateIndexCount(metaProperty, context);
                String initialValue = InitialValueForProperty(mProperty);
                String[] initialIndexValues = InitialIndexValueForProperty(mProperty);
                // The initial value is set only when there is a non-empty plain value or at least
                // one non-empty indexed value; otherwise the meta property keeps whatever initial
                // value it already holds.
                if (!string.IsNullOrEmpty(initialValue) || (initialIndexValues != null))
                {
                    metaProperty.SetInitialValue(mProperty.PropertyType, initialValue, mProperty.SystemFormatString(), initialIndexValues);
                }
                // The context's format string for the property type wins; the property's system
                // format string is used only when the context returns null or empty.
                metaProperty.FormatString = context.FormatString(mProperty.PropertyType);
                if (string.IsNullOrEmpty(metaProperty.FormatString))
                {
                    metaProperty.FormatString = mProperty.SystemFormatString();
                }
                // Visibility, order, classifications, filter query and lock status are set only on
                // meta property objects implementing the matching versioned interface, so older
                // client types get the basic fields only.
                if (metaProperty is IACMMetaProperty_V213)
                {
                    ((IACMMetaProperty_V213)metaProperty).Visibility = VisibilityForProperty(mProperty);
                    ((IACMMetaProperty_V213)metaProperty).UpdateOrderId(OrderForProperty(mProperty));
                }
                if (metaProperty is IACMMetaProperty_V244)
                {
                    ((IACMMetaProperty_V244)metaProperty).Classifications = ClassificationUIDsForMetaProperty(mProperty);
                }
                if (metaProperty is IACMGuidMetaProperty_V262)
                {
                    ((IACMGuidMetaProperty_V262)metaProperty).FilterQuery = FilterQueryForMetaProperty(mProperty);
                }
                if (metaProperty is IACMMetaProperty_V262)
                {
                    // An autonomous system design meta property is always sent as NotLocked,
                    // whatever its relation data says.
                    if (metaProperty is SystemDesignMetaProperty && (metaProperty as SystemDesignMetaProperty).Autonomous)
                    {
                        ((IACMMetaProperty_V262)metaProperty).LockStatus = (int)LockStatus.NotLocked;
                    }
                    else
                    {
                        ((IACMMetaProperty_V262)metaProperty).LockStatus = GetLockStatusForMetaProperty(mProperty);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception is logged with code 3007 and reported as false instead of being
                // thrown.
                CYVIVEXKernel.LogException(3007, this, e);
            }
            return false;
        }

        /// <summary>
        /// try to get the index count for custom meta properties which are composites
        /// </summary>
        /// <param name="metaProperty"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        protected virtual int EvaluateIndexCount(IACMMetaProperty metaProperty, Context context)
        {
            // Looks the meta property up again by its ID in the data factory to find its system
            // object.
            BaseClass uo = Environment.CYVIVEXDataFactory().SystemObject(metaProperty.ID);
            if (uo is MetaProperty owner)
            { 
                // Only a custom meta property whose IsMinMaxProperty returns true reports its
                // IndexCount; every other property yields 0.
                if ((owner is CustomMetaProperty) && (owner as CustomMetaProperty).IsMinMaxProperty())
                {
                    return (owner as CustomMetaProperty).IndexCount;
                }
            }
            return 0;
        }

        /// <summary>
        /// get classifications ids for metaproperty
        /// </summary>
        /// <param name="mProperty"></param>
        /// <returns></returns>
        protected virtual Guid[] ClassificationUIDsForMetaProperty(MetaProperty mProperty)
        {
            if (mProperty != null)
            {
                // Each classification UID is followed by the UIDs of its full inheritance
                // hierarchy, keeping only the first occurrence; for example classification A whose
                // hierarchy yields B and C, then D whose hierarchy yields C, gives A, B, C, D.
                List<Guid> resultValues = new List<Guid>();
                CYVIVEXClassList<MetaClass> metaPropClassifications = mProperty.ClassificationInterfaces;
                if (metaPropClassifications != null && metaPropClassifications.Count > 0)
                {
                    foreach (MetaClass mClass in metaPropClassifications)
                    {
                        if (!resultValues.Contains(mClass.UID))
                        {
                            resultValues.Add(mClass.UID);
                        }
                        foreach (MetaClass mClass2 in mClass.FullInheritanceHierarchy())
                        {
                            if (!resultValues.Contains(mClass2.UID))
                            {
                                resultValues.Add(mClass2.UID);
                            }
                        }
                    }
                    return resultValues.ToArray();
                }
            }
            // Returns null instead of an empty array when the property is null or has no
            // classifications.
            return null;
        }

        /// <summary>
        /// filter query for metaproperty
        /// </summary>
        /// <param name="mProperty"></param>
        /// <returns></returns>
        protected internal virtual Guid? FilterQueryForMetaProperty(MetaProperty mProperty)
        {
            if (mProperty != null)
            {
                // Reading the cache triggers its build on first use.
                RelationDataCacheItem cacheItem = GetRelationInformation(mProperty);
                if (cacheItem != null)
                {
                    return cacheItem.FilterQuery;
                }
            }
            return null;
        }

        /// <summary>
        /// Lock status for metaproperty
        /// </summary>
        /// <param name="mProperty"></param>
        /// <returns></returns>
        protected internal virtual int? GetLockStatusForMetaProperty(MetaProperty mProperty)
        {
            if (mProperty != null)
            {
                RelationDataCacheItem cacheItem = GetRelationInformation(mProperty);
                if (cacheItem != null)
                {
                    // The enum is sent as its integer value; null means the property has no cache
                    // entry.
                    return (int)cacheItem.LockStatus;
                }
            }
            return null;
        }

        /// <summary>
        /// internal init meta properties
        /// </summary>
        /// <param name="metaDefinition"></param>
        /// <param name="context"></param>
        /// <param name="targetMetaClass"></param>
        /// <param name="metaProperties"></param>
        /// <returns></returns>
        protected virtual bool InternalInitMetaProperties(IACMMetaDefintion metaDefinition, Context context, MetaClass targetMetaClass, CYVIVEXClassList<MetaProperty> metaProperties)
        {
            try
            {
                // When any argument is null the loop is skipped and true is returned without
                // adding any property.
                if (metaDefinition != null && targetMetaClass != null && context != null && metaProperties != null)
                {
                    foreach (MetaProperty mProperty in metaProperties)
                    {
                        // Each property is added to the definition before it is initialized; on
                        // the first failure the loop stops and the properties already added remain
                        // in the definition.
                        IACMMetaProperty metaProperty = metaDefinition.AddMetaProperty(mProperty, targetMetaClass);
                        if (!InternalInitMetaProperty(metaProperty, context, targetMetaClass, mProperty))
                        {
                            return false;
                        }
                        // Selective lists are added to the definition only after the property
                        // itself was initialized successfully.
                        if (mProperty.SelectiveList != null)
                        {
                            metaDefinition.AddSelectiveList(mProperty.SelectiveList);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Exceptions are logged with code 3008 and reported as false.
                CYVIVEXKernel.LogException(3008, this, e);
            }
            return false;
        }

        /// <summary>
        /// evaluate hash releevent property names
        /// </summary>
        /// <param name="targetMetaClass"></param>
        /// <param name="metaProperties"></param>
        /// <returns></returns>
        protected virtual string[] EvaluateHashreleventPropertyNames(MetaClass targetMetaClass, CYVIVEXClassList<MetaProperty> metaProperties)
        {
            HashSet<string> names = new HashSet<string>();
            // The result is the intersection of the names of properties marked CompareValue and
            // the names in the given list; for example list names A, B, C with CompareValue
            // properties B and D yield only B.
            CYVIVEXClassList<MetaProperty> hashrelevantMProps = GetMetaPropertiesToBeCompared(ValueCompareModes.CompareValue);
            HashSet<string> metaPropertyNames = new HashSet<string>();
            foreach (MetaProperty mProp in metaProperties)
            {
                if (!metaPropertyNames.Contains(mProp.Name))
                {
                    metaPropertyNames.Add(mProp.Name);
                }
            }
            foreach (MetaProperty mProp in hashrelevantMProps)
            {
                string mPropName = mProp.Name;
                if (!string.IsNullOrEmpty(mPropName) && !names.Contains(mPropName) && metaPropertyNames.Contains(mPropName))
                {
                    names.Add(mPropName);
                }
            }
            // The array is taken from a HashSet, so its order follows the set's enumeration, not
            // the order of the properties.
            return names.ToArray();
        }

        /// <summary>
        /// try to get priority from relation data
        /// </summary>
        /// <param name="mProp"></param>
        /// <returns></returns>
        protected virtual int PriorityForProperty(MetaProperty mProp)
        {
            if (mProp != null)
            {
                // A property without a cache entry gets priority 0.
                RelationDataCacheItem cacheItem = GetRelationInformation(mProp);
                if (cacheItem != null)
                {
                    return cacheItem.Priority;
                }
            }
            return 0;
        }

        /// <summary>
        /// try to get initial value from relation data
        /// </summary>
        /// <param name="mProp"></param>
        /// <returns></returns>
        protected virtual String InitialValueForProperty(MetaProperty mProp)
        {
            if (mProp != null)
            {
                // Reads the meta property's own InitialValue, not the InitValue stored in the
                // relation cache.
                return mProp.InitialValue;
            }
            return "";
        }

        /// <summary>
        /// get initial values for composite parts from metaproperty
        /// </summary>
        /// <param name="mProp"></param>
        /// <returns></returns>
        protected virtual String[] InitialIndexValueForProperty(MetaProperty mProp)
        {
            if ((mProp != null) && (mProp.InitialIndexValues != null))
            {
                Boolean hasContent = false;
                // All entries are inspected; one non-empty entry is enough, for example an array
                // of an empty string, null and a non-empty string is returned, while one holding
                // only empty strings or nulls gives null.
                foreach (String value in mProp.InitialIndexValues)
                {
                    hasContent |= !string.IsNullOrEmpty(value);
                }
                if (hasContent)
                {
                    return mProp.InitialIndexValues;
                }
            }
            return null;
        }

        /// <summary>
        /// try to get visibility information from relation data object.
        /// </summary>
        /// <param name="metaProperty"></param>
        /// <returns></returns>
        protected virtual int VisibilityForProperty(MetaProperty metaProperty)
        {
            Int32 vis = 0;
            if (metaProperty != null)
            {
                // Autonomous system design properties are always given -1 and never consult
                // relation data.
                if (metaProperty is SystemDesignMetaProperty && (metaProperty as SystemDesignMetaProperty).Autonomous)
                {
                    vis = -1; // autonomous is always hidden for uis 
                }
                else
                {
                    // Otherwise the cached visibility is used; 0 when the property has no entry.
                    RelationDataCacheItem cacheItem = GetRelationInformation(metaProperty);
                    if (cacheItem != null)
                    {
                        vis = cacheItem.Visibility;
                    }
                }
            }
            return vis;
        }

        /// <summary>
        /// try to get order information from relation data of the metaproperty
        /// </summary>
        /// <param name="metaProperty"></param>
        /// <returns></returns>
        protected virtual int OrderForProperty(MetaProperty metaProperty)
        {
            if (metaProperty != null)
            {
                // 0 when the property has no cache entry.
                RelationDataCacheItem cacheItem = GetRelationInformation(metaProperty);
                if (cacheItem != null)
                {
                    return cacheItem.Order;
                }
            }
            return 0;
        }

        /// <summary>
        /// if property is locked somehow -> it is not writeable
        /// </summary>
        /// <param name="mProp"></param>
        /// <returns></returns>
        public virtual Boolean WriteAccessOnProperty(MetaProperty mProp)
        {
            if (mProp != null)
            {
                RelationDataCacheItem cacheItem = GetRelationInformation(mProp);
                if (cacheItem != null)
                {
                    // Returns true for Setable, WriteFinallyLocked and Locked, and false for
                    // NotLocked, any other value, a missing entry or a null property.
                    if (cacheItem.LockStatus == LockStatus.Setable ||
                        cacheItem.LockStatus == LockStatus.WriteFinallyLocked ||
                        cacheItem.LockStatus == LockStatus.Locked )
                    {
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// interface method for context scope
        /// </summary>
        /// <param name="mprop"></param>
        /// <returns></returns>
        Boolean IContextScope.WriteAccessOnProperty(IMetaProperty mprop)
        {
            Boolean result = false;
            // A property that is not a MetaProperty is reported as having no write access.
            if ((mprop != null) && (mprop is MetaProperty))
            {
                result = WriteAccessOnProperty(mprop as MetaProperty);
            }
            return result;
        }
        #endregion

        #region classification interfaces
        /// <summary>
        /// all classification wich provide autonomous metaproperties
        /// </summary>
        /// <returns></returns>
        public virtual CYVIVEXClassList<Classification.AutonomousClassification> AutonomousClassifications()
        {
            // Returns a copy of the cached list; the cache is filled on the first call under
            // autonomClassificationLock.
            CYVIVEXClassList<Classification.AutonomousClassification> list = new CYVIVEXClassList<Classification.AutonomousClassification>();
            lock (autonomClassificationLock)
            {
                if (m_autonomousClassifications == null)
                {
                    m_autonomousClassifications = EvaluateAutonomousClassifications();
                }
                list.AddRange(m_autonomousClassifications);
            }
            return list;
        }

        /// <summary>
        /// evaluate the classifications which supports autonomous metaproperties
        /// </summary>
        /// <returns></returns>
        protected virtual CYVIVEXClassList<Classification.AutonomousClassification> EvaluateAutonomousClassifications()
        {
            CYVIVEXClassList<Classification.AutonomousClassification> result = new CYVIVEXClassList<CYVIVEX.Kernel.Classification.AutonomousClassification>();
            // ClassificationInterfaces is null when the inheritance hierarchy is invalid, which
            // yields an empty list here.
            CYVIVEXClassList<MetaClass> cInterfaces = ClassificationInterfaces;
            if (cInterfaces != null)
            {
                foreach (MetaClass mClass in cInterfaces)
                {
                    // Only classification interfaces that are autonomous classifications are kept;
                    // others are skipped silently.
                    if (mClass is Classification.AutonomousClassification)
                    {
                        result.Add(mClass as Classification.AutonomousClassification);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// calculate classification ids. 
        /// first, children are collected, second parents are added. if identical classification interface is found ->
        /// 'continue'
        /// </summary>
        /// <param name="targetMetaClass"></param>
        /// <returns></returns>
        protected virtual Guid[] CalculateClassificationIDs(MetaClass targetMetaClass)
        {
            // Returns null for a null meta class and also when no accepted classification produced
            // an ID.
            if (targetMetaClass != null)
            {
                List<Guid> classificationIDs = new List<Guid>();
                // evaluate complete hierarchy for all classifications
                CYVIVEXClassList<MetaClass> totalClassifications = new CYVIVEXClassList<MetaClass>();
                // Combines the target meta class's classification interfaces with those of this
                // scope, without repeating the same object.
                if (targetMetaClass.AllClassificationInterfaces != null)
                {
                    totalClassifications.AddRangeUnique(targetMetaClass.AllClassificationInterfaces);
                }
                if (ClassificationInterfaces != null)
                {
                    totalClassifications.AddRangeUnique(ClassificationInterfaces);
                }
                //now we have the total classification for this meta class. LETS evaluate the inheritance hierachy!
                foreach (MetaClass m in totalClassifications)
                {
                    // Only classifications accepted by ImplementsInterface contribute IDs; each
                    // contributes its full inheritance hierarchy, or itself when the hierarchy is
                    // null.
                    if (ImplementsInterface(m))
                    {
                        CYVIVEXClassList<MetaClass> hierarchy = m.FullInheritanceHierarchy();
                        if (hierarchy != null)
                        {
                            foreach (MetaClass currentClassification in hierarchy)
                            {
                                // IDs are kept in first-seen order with duplicates removed, so a
                                // classification reachable from several interfaces appears once.
                                if (!classificationIDs.Contains(currentClassification.UID))
                                {
                                    classificationIDs.Add(currentClassification.UID);
                                }
                            }
                        }
                        else
                        {
                            if (!classificationIDs.Contains(m.UID))
                            {
                                classificationIDs.Add(m.UID);
                            }
                        }
                    }
                }
                if (classificationIDs.Count > 0)
                {
                    return classificationIDs.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// delivers classification interfaces that are provided by this contextscope
        /// </summary>
        /// <returns></returns>
        [TypeConverter(typeof(ClassificationInterfaceListConverter))]
        public virtual CYVIVEXClassList<MetaClass> ClassificationInterfaces
        {
            get
            {
                // Own related classifications come first, then the inherited ones not already
                // present.
                CYVIVEXClassList<MetaClass> cInterfaces = RelatesTo(SystemObjects.RELATION_SCOPE_CLASSIFICATION).ConvertToMetaClasses();
                InheritanceValidator<ContextScope, AbstractScope> validator = new InheritanceValidator<ContextScope, AbstractScope>();
                // The hierarchy is validated on every read, so the property is rebuilt and checked
                // each time it is accessed.
                bool isInheritanceHierarchyOk = validator.IsInheritanceHierarchyValid(this, Inheritance);
                if (Inheritance != null && isInheritanceHierarchyOk)
                {
                    cInterfaces.AddRangeUnique(Inheritance.ClassificationInterfaces);
                }
                if (isInheritanceHierarchyOk)
                {
                    return cInterfaces;
                }
                // An invalid hierarchy gives null rather than the scope's own classifications.
                return null;
            }
        }

        /// <summary>
        /// delping clients to ask if a given meta class is supported by the
        /// interfaces. 
        /// </summary>
        /// <param name="classification"></param>
        /// <returns></returns>
        bool IContextScope.ImplementsInterface(IMetaClass classification)
        {
            Boolean result = false;
            // A classification that is not a MetaClass is reported as not implemented.
            if (classification != null && classification is MetaClass)
            {
                result = ImplementsInterface(classification as MetaClass);
            }
            return result;
        }
        #endregion
        #region init meta def methods

        /// <summary>
        /// try to create an image array for the meta class
        /// </summary>
        /// <param name="targetMetaClass"></param>
        /// <returns></returns>
        protected virtual Byte[] GetImageInformationFromMetaClass(MetaClass targetMetaClass)
        {
            // Without display data no image is created and the definition's Image stays null.
            if (targetMetaClass != null && targetMetaClass.DisplayData != null)
            {
                IconManager iManager = new IconManager(targetMetaClass);
                return iManager.ImageArray;
            }
            return null;
        }

        /// <summary>
        /// internal init meta definition
        /// </summary>
        /// <param name="metaDefinition"></param>
        /// <param name="context"></param>
        /// <param name="targetMetaClass"></param>
        /// <returns></returns>
        protected virtual Boolean InternalInitMetaDefintion(IACMMetaDefintion metaDefinition, Context context, MetaClass targetMetaClass)
        {
            try
            {
                // Any missing input returns false before the definition is touched.
                if (metaDefinition == null || targetMetaClass == null || context == null)
                {
                    return false;
                }
                // Header fields are filled first; classification IDs, child definitions and
                // hash-relevant names may be null depending on their helpers.
                metaDefinition.ID = targetMetaClass.UID;
                metaDefinition.DisplayString = EvaluateMetaDefDisplayString(targetMetaClass);
                metaDefinition.ClassType = Convert.ToInt32(targetMetaClass.ClassType);
                metaDefinition.SystemIdentifier = Convert.ToInt32(targetMetaClass.SystemObjectID);
                metaDefinition.Image = GetImageInformationFromMetaClass(targetMetaClass);
                metaDefinition.Classifications = CalculateClassificationIDs(targetMetaClass);
                metaDefinition.ChildDefinitions = GetChildDefinitions(context, targetMetaClass);
                metaDefinition.SetInternationalDescriptions(targetMetaClass.InternationalDescriptions);
                // MetaProperties returns the cached list, so the three calls in this method share
                // one list built at most once.
                metaDefinition.SetValidityBorderInformation(EvaluateValidityBorderItem(targetMetaClass, MetaProperties()));
                metaDefinition.SetHashRelevantPropertyNames(EvaluateHashreleventPropertyNames(targetMetaClass, MetaProperties()));
                // The delete setting is sent only to definitions of the V250 type, as the integer
                // value of DeleteConfiguration.
                if (metaDefinition is V250.MetaDefinition)
                {
                    ((V250.MetaDefinition)metaDefinition).DeleteInfo = (int)DeleteConfiguration;
                }
                // The definition counts as initialized only when every meta property was added and
                // initialized.
                if (InternalInitMetaProperties(metaDefinition, context, targetMetaClass, MetaProperties()))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with code 3001 and reported as false; fields already
                // written stay in the definition.
                CYVIVEXKernel.LogException(3001, this, e);
            }
            return false;
        }

        /// <summary>
        /// evaluate display string for meta definition
        /// </summary>
        /// <param name="targetMetaClass"></param>
        /// <returns></returns>
        protected virtual String EvaluateMetaDefDisplayString(MetaClass targetMetaClass)
        {
            if (targetMetaClass != null)
            {
                // The description is preferred; the name is used when the description is null or
                // empty.
                if (string.IsNullOrEmpty(targetMetaClass.Description))
                {
                    return targetMetaClass.Name;
                }
                return targetMetaClass.Description;
            }
            return "";
        }

        /// <summary>
        /// implementation of interface method"InitializeMetaDefinition"
        /// </summary>
        /// <param name="metaDefinition"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        Boolean IContextScope.InitializeMetaDefinition(IACMMetaDefintion metaDefinition, IContext context)
        {
            Boolean result = false;
            // A context of another IContext type is rejected with false and the typed method is
            // not called.
            if ((context != null) && (context is Context))
            {
                result = InitializeMetaDefinition(metaDefinition, context as Context);
            }
            return result;
        }

        /// <summary>
        /// try to set meta definition for children
        /// </summary>
        /// <param name="context"></param>
        /// <param name="targetMetaClass"></param>
        /// <returns></returns>
        protected virtual Guid[] GetChildDefinitions(Context context, MetaClass targetMetaClass)
        {
            // Returns null without a context, meta class or view; with a view but no allowed
            // creation the result is an empty array.
            if (context != null && targetMetaClass != null && context.View != null)
            {
                IView view = context.View;
                List<Guid> children = new List<Guid>();
                foreach (MetaClass childMetaClass in view.PossibleChildMetaClasses(targetMetaClass))
                {
                    MetaClass createMetaClass = null;
                    // The UID stored is that of the meta class the context says to create, which
                    // may differ from the candidate child class; duplicates are dropped.
                    if (context.CreationAllowed(targetMetaClass, childMetaClass, out createMetaClass))
                    {
                        if (createMetaClass != null)
                        {
                            if (!children.Contains(createMetaClass.UID))
                            {
                                children.Add(createMetaClass.UID);
                            }
                        }
                    }
                }
                return children.ToArray();
            }
            return null;
        }

        /// <summary>
        /// try to evaluate center -> L2 or L3 border
        /// </summary>
        /// <param name="targetMetaClass"></param>
        /// <param name="metaProperties"></param>
        /// <returns></returns>
        protected virtual MetaDefsValidityBorderItem[] EvaluateValidityBorderItem(MetaClass targetMetaClass, CYVIVEXClassList<MetaProperty> metaProperties)
        {
            // default implementation returns null
            return null;
        }

        /// <summary>
        /// create content abstract
        /// </summary>
        /// <param name="content"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        IScopedContentAbstract IContextScope.CreateContentAbstract(IContentClass content, IContext context)
        {
            // Casts directly, so an argument of another type raises InvalidCastException instead
            // of returning null.
            return CreateContentAbstract((ContentClass)content, (Context)context);
        }

        /// <summary>
        /// create content abstract for a sorted view entry (the abstract takes group and order from its own properties)
        /// </summary>
        IScopedContentAbstract IContextScope.CreateContentAbstract(ViewSortInformation content, IContext context)
        {
            // Uses the entry's content object; a content object that is not a ContentClass is
            // passed on as null.
            return content == null ? null : CreateContentAbstract(content.ContentObject as ContentClass, (Context)context);
        }

        /// <summary>
        /// create content abstract of a sorted view entry for a meta definition
        /// </summary>
        IScopedContentAbstract IContextScope.CreateContentAbstract(ViewSortInformation content, CYVIVEX.Service.MetaDefinition metaDefinition)
        {
            // A null sort entry gives null; otherwise the entry's content object is passed to the
            // meta-definition overload.
            return content == null ? null : CreateContentAbstract(content.ContentObject as IContentClass, metaDefinition);
        }
        #endregion

        /// <summary>
        /// interface method : do content object belong to this scope
        /// </summary>
        /// <param name="contentObject"></param>
        /// <returns></returns>
        Int32 IContextScope.DefinedForContent(IContentClass contentObject)
        {
            // Content of another type or null counts as not belonging to the scope and yields 0.
            if ((contentObject != null) && (contentObject is ContentClass))
            {
                return DefinedForContent(contentObject as ContentClass);
            }
            return 0;
        }

        /// <summary>
        /// copy values for customized temp values that are part of the props list.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="fingerPrint"></param>
        protected void CopyCustomizedValues(ContentClass content, BaseProperty fingerPrint)
        {
            // Nothing happens when either argument is null or the content has no value under the
            // fingerprint's name.
            object value;
            if (content != null && fingerPrint != null && content.TryGetValue(fingerPrint.Name, out value))
            {
                // A null content value clears the fingerprint only if it currently holds a value.
                if (value == null)
                {
                    if (!fingerPrint.IsNull())
                    {
                        fingerPrint.SetValue(value);
                    }
                }
                else
                {
                    // If the fingerprint is null, a non-null content value is copied only when it
                    // differs from the default value for the property type, so a default value
                    // does not turn a null fingerprint into a set one.
                    if (fingerPrint.IsNull())
                    {
                        if (!value.Equals(MetaProperty.DefaultValueForPropertyType(fingerPrint.PropertyType)))
                        {
                            fingerPrint.SetValue(value);
                        }
                    }
                    else
                    {
                        // When both hold values the content value always replaces the
                        // fingerprint's.
                        fingerPrint.SetValue(value);
                    }
                }
            }
        }

        #region delete functionality
        /// <summary>
        /// Delete Configuration represents the setting if and how an object within this scope can be deleted
        /// </summary>
        public virtual Int32 DELETE_CONFIG
        {
            get
            {
                // Stored as an integer property; 0 when the property is absent or cannot be read
                // as an integer.
                if (TryGetPropertyValue(SystemStrings.ACM_DELETE_CONFIGURATION, out int config))
                {
                    return config;
                }
                return 0;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.ACM_DELETE_CONFIGURATION, value);
            }
        }

        public virtual ACMDeleteConfiguration DeleteConfiguration
        {
            get
            {
                // An integer that is not a defined ACMDeleteConfiguration value is reported as
                // NotDeleteable rather than cast.
                Int32 deleteConfig = DELETE_CONFIG;
                if (Enum.IsDefined(typeof(ACMDeleteConfiguration), deleteConfig))
                {
                    return (ACMDeleteConfiguration)deleteConfig;
                }
                return ACMDeleteConfiguration.NotDeleteable;
            }
            set
            {
                // The enum is stored as its integer value through DELETE_CONFIG.
                DELETE_CONFIG = (Int32)value;
            }
        }
        #endregion

        /// <summary>
        /// reload temporary data of this object on server start product or test. most temporary data
        /// is restored at the end of this method.
        /// </summary>
        protected override void ReloadTemporaryData()
        {
            // The base class reloads first, then all four caches are cleared and set to null so
            // the next access rebuilds them from current relations.
            base.ReloadTemporaryData();
            // All four caches are reset under cacheLock only, not under the two autonomous locks.
            lock (cacheLock)
            {
                if (m_detailDataCache != null)
                {
                    m_detailDataCache.Clear();
                    m_detailDataCache = null;
                }
                if (m_metaProperties != null)
                {
                    m_metaProperties.Clear();
                    m_metaProperties = null;
                }
                if (m_autonomousClassifications != null)
                {
                    m_autonomousClassifications.Clear();
                    m_autonomousClassifications = null;
                }
                if (m_autonomousProperties != null)
                {
                    m_autonomousProperties.Clear();
                    m_autonomousProperties = null;
                }
            }
        }

        /// <summary>
        /// this interface method can be implemented in order to force a preload of the meta definition cache
        /// </summary>
        internal virtual void Preload()
        {
            //hook if implemented
        }

        #region variables
        /// <summary>
        /// Protected so subclasses can read or preset the cached autonomous classifications; null
        /// means not yet evaluated.
        /// </summary>
        protected CYVIVEXClassList<Classification.AutonomousClassification> m_autonomousClassifications;
        /// <summary>
        /// Cached result of EvaluateAutonomousMetaProperties; null until first requested.
        /// </summary>
        private CYVIVEXClassList<MetaProperty> m_autonomousProperties;
        /// <summary>
        /// Name-keyed relation data cache; null means not built, which is the signal for the lazy
        /// build.
        /// </summary>
        private Dictionary<string, RelationDataCacheItem> m_detailDataCache;
        /// <summary>
        /// Real meta properties in the order they were accepted into the cache.
        /// </summary>
        private CYVIVEXClassList<MetaProperty> m_metaProperties;

        /// <summary>
        /// Guards only the lazy fill of m_autonomousProperties.
        /// </summary>
        private object autonomPropertiesLock = new object();
        /// <summary>
        /// Guards only the lazy fill of m_autonomousClassifications.
        /// </summary>
        private object autonomClassificationLock = new object();
        /// <summary>
        /// Guards building and resetting the relation cache and meta property list.
        /// </summary>
        private object cacheLock = new object();
        #endregion
    }
}
