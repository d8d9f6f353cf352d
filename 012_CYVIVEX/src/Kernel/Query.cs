/*
 * A Query selects objects of one filter class, which it keeps as a linked object, by a set of
 * search criteria keyed by Guid. The criteria are built lazily on first use from the related
 * QueryItems, together with any stored primary criteria, and more can be added through the
 * AddSearchCriterion family. Setting FilterClass throws the built set away.
 * PropertySearchDescritors turns each criterion into one or more descriptor objects according to
 * its type, and Evaluate hands the query to the environment's data factory before passing each
 * returned row through overridable validation hooks. CreateWorkingInstance makes a temporary copy
 * whose criteria are clones of this query's criteria.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
    public class Query : ContentClass, IQuery
    {
        #region MetaClass

        /// <summary>
        /// Returns null when the environment is null, because of the null-conditional call.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment?.GetSystemMetaClass(SystemObjects.QUERY);
        }

        #endregion

        #region create, init     

        /// <summary>
        /// Returns null when no system meta class exists or when the created instance is not a
        /// Query. The filter class is assigned only if it is non-null and allows loading instances;
        /// otherwise the query comes back without one, and every method that requires FilterClass
        /// will then throw or assert on it.
        /// </summary>
        public static Query CreateTemporaryInstance(CYVIVEXEnvironment environment, MetaClass filterClass)
        {
            MetaClass systemClass = SystemMetaClass(environment);
            if (systemClass != null)
            {
                BaseClass newInstance = systemClass.CreateTemporaryInstance();
                if (newInstance is Query)
                {
                    // Going through the FilterClass setter also clears the criteria, which on a
                    // fresh instance only resets the not-yet-built state.
                    if ((filterClass != null) && filterClass.LoadInstancesAllowed())
                    {
                        ((Query)newInstance).FilterClass = filterClass;
                    }
                    return (Query)newInstance;
                }
            }
            return null;
        }

        #endregion

        #region MetaClass

        /// <summary>
        /// A linked object of any type other than MetaClass is logged as a warning and treated as
        /// null, so callers only ever see a MetaClass or null.
        /// </summary>
        public virtual MetaClass FilterClass
        {
            get
            {
                BaseClass result = GetLinkedObject(SystemStrings.FILTERMETACLASS);
                if ((result != null) && (result is MetaClass))
                {
                    return (MetaClass)result;
                }
                else
                {
                    if (result != null)
                    {
                        CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22004, this, "FilterClass is wrong type");
                    }
                    return null;
                }
            }
            set
            {
                // The filter class is stored first and the cache cleared second, so the next
                // criteria access rebuilds from the QueryItems against the new class.
                InternalSetFilterClass(value);
                ClearSearchCriteria();
            }
        }

        /// <summary>
        /// Unlike the property setter, this stores the class without clearing the cached criteria.
        /// </summary>
        internal virtual void InternalSetFilterClass(MetaClass filterClass)
        {
            SetLinkedObject(SystemStrings.FILTERMETACLASS, filterClass);
        }

        #endregion

        #region Search-Criteria

        /// <summary>
        /// Guards both criterion dictionaries; every read and write of them happens under this
        /// lock.
        /// </summary>
        private object searchCriteriaLock = new object();
        /// <summary>
        /// Null means the criteria have not been built yet. InitSearchCriteria only builds when it
        /// is null, and ClearSearchCriteria sets it back to null.
        /// </summary>
        private Dictionary<Guid, QuerySearchCriterion> m_searchCriteria;
        /// <summary>
        /// Primary criteria handed in from outside are kept here as well, so that they survive
        /// ClearSearchCriteria and are merged back in on the next rebuild.
        /// </summary>
        private Dictionary<Guid, QuerySearchCriterion> m_externalPrimarySearchCriteria = new Dictionary<Guid, QuerySearchCriterion>();
        /// <summary>
        /// Builds the cache once. If FilterClass is null the dictionary stays empty but non-null,
        /// so no rebuild happens until the cache is cleared again.
        /// </summary>
        protected virtual void InitSearchCriteria()
        {
            lock (searchCriteriaLock)
            {
                if (m_searchCriteria == null)
                {
                    m_searchCriteria = new Dictionary<Guid, QuerySearchCriterion>();
                    if (FilterClass != null)
                    {
                        CYVIVEXClassList<QueryItem> queryItems = QueryItems();
                        if (queryItems != null)
                        {
                            foreach (QueryItem queryItem in queryItems)
                            {
                                // Query items whose name has no meta property on the filter class
                                // are skipped without a warning.
                                MetaProperty metaProperty =
                                    FilterClass.GetMetaProperty(queryItem.Name);
                                if (metaProperty != null)
                                {
                                    // A missing filter value is passed on as a null string, and
                                    // PropertyTypeUtility decides what that yields. A null
                                    // criterion skips the item.
                                    string sSearchValue = null;
                                    if (queryItem.FilterValue != null)
                                    {
                                        sSearchValue = queryItem.FilterValue.ToString();
                                    }
                                    QuerySearchCriterion criterion =
                                        PropertyTypeUtility.CreateQuerySearchCriterion(metaProperty.PropertyType,
                                            sSearchValue);
                                    if (criterion != null)
                                    {
                                        criterion.LogicalAnd = queryItem.LogicalAnd;
                                        criterion.Index = queryItem.Index;
                                        criterion.PropertyName = queryItem.Name;
                                        criterion.Operator =
                                            ConvertToCriteriaOperator(queryItem.Operator, queryItem.LikeComparison, queryItem.IsNull);
                                        // Criteria built from items are marked primary, which
                                        // makes them travel as primary when cloned into a working
                                        // instance.
                                        criterion.PrimaryCriterion = true;
                                        // Keyed by the item's UID, so the same item always maps to
                                        // the same criterion id across rebuilds.
                                        m_searchCriteria.Add(queryItem.UID, criterion);
                                    }
                                }
                            }
                        }
                        // External criteria are added only under keys that are not already taken,
                        // so a criterion built from an item wins over an external one with the
                        // same key.
                        if (m_externalPrimarySearchCriteria != null && m_externalPrimarySearchCriteria.Count > 0)
                        {
                            foreach (KeyValuePair<Guid, QuerySearchCriterion> criterion in m_externalPrimarySearchCriteria)
                            {
                                if (!m_searchCriteria.ContainsKey(criterion.Key))
                                    m_searchCriteria.Add(criterion.Key, criterion.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creating the dictionary here means a later InitSearchCriteria sees it as already built
        /// and does not read this query's items. Dictionary.Add throws on a duplicate uid.
        /// </summary>
        internal virtual void InitialAddSearchCriterion(Guid uid, QuerySearchCriterion criterion)
        {
            lock (searchCriteriaLock)
            {
                if (m_searchCriteria == null)
                {
                    m_searchCriteria =
                        new Dictionary<Guid, QuerySearchCriterion>();
                }
                m_searchCriteria.Add(uid, criterion);
                // Recording a primary criterion here keeps it through ClearSearchCriteria;
                // non-primary ones are lost on a clear.
                if (criterion.PrimaryCriterion && !m_externalPrimarySearchCriteria.ContainsKey(uid))
                    m_externalPrimarySearchCriteria.Add(uid, criterion);
            }
        }

        /// <summary>
        /// IsNull takes precedence over a like comparison, and both take precedence over the
        /// operator text; for example ("&lt;", true, false) yields Like. An unknown, empty or null
        /// operator falls back to Equals.
        /// </summary>
        private QuerySearchItemOperator ConvertToCriteriaOperator(string operatorValue, bool likeComparison, bool isNull)
        {
            if (isNull)
            {
                return QuerySearchItemOperator.IsNull;
            }
            if (likeComparison)
            {
                return QuerySearchItemOperator.Like;
            }
            switch (operatorValue)
            {
                case "=":
                    return QuerySearchItemOperator.Equals;
                case "!=":
                    return QuerySearchItemOperator.NotEqual;
                case ">":
                    return QuerySearchItemOperator.GreaterThan;
                case ">=":
                    return QuerySearchItemOperator.GreaterAndEqualThan;
                case "<":
                    return QuerySearchItemOperator.LowerThan;
                case "<=":
                    return QuerySearchItemOperator.LowerAndEqualThan;
            }
            return QuerySearchItemOperator.Equals;
        }

        /// <summary>
        /// Returns a new list, so callers can iterate it outside the lock, but the criterion
        /// objects in it are the stored ones and changes to them affect this query.
        /// </summary>
        internal virtual List<QuerySearchCriterion> SearchCriteria()
        {
            InitSearchCriteria();
            lock (searchCriteriaLock)
            {
                return m_searchCriteria.Values.ToList();
            }

        }

        /// <summary>
        /// A null criterion is ignored here; InternalAddSearchCriterion then throws on it.
        /// </summary>
        private void InitSearchCriterion(QuerySearchCriterion criterion, string propertyName, int index, QuerySearchItemOperator searchOperator, bool logicalAnd)
        {
            if (criterion != null)
            {
                criterion.PropertyName = propertyName;
                criterion.Index = index;
                criterion.Operator = searchOperator;
                criterion.LogicalAnd = logicalAnd;
            }
        }

        /// <summary>
        /// The criteria are built before adding, so the dictionary is non-null and the item-based
        /// criteria are not skipped by a later lazy build. The new criterion is not primary and is
        /// dropped by ClearSearchCriteria. The returned Guid is the id used by SetSearchCriterion.
        /// </summary>
        internal virtual Guid InternalAddSearchCriterion(QuerySearchCriterion criterion)
        {
            if (criterion != null)
            {
                Guid result = System.Guid.NewGuid();
                InitSearchCriteria();
                lock (searchCriteriaLock)
                {
                    m_searchCriteria.Add(result, criterion);
                }
                return result;
            }
            else
            {
                throw new NullReferenceException("QuerySearchCriterion is null exception.");
            }
        }

        /// <summary>
        /// Requires a filter class. GeoInformation values are only accepted with a negative index.
        /// IsIn and IsNotIn with an enumerable value produce a list criterion; a single BaseClass
        /// value is stored as its UID in a Guid criterion, and anything else is stored as T.
        /// </summary>
        public virtual Guid AddSearchCriterion<T>(string propertyName, int index, T value, QuerySearchItemOperator searchOperator, bool logicalAnd = true)
        {
            if (FilterClass == null)
            {
                throw new Exception("FilterClass is null");
            }
            //Index für Geo nicht erlaubt
            if (value is GeoInformation && index >= 0)
            {
                throw new IndexOutOfRangeException("Indexsearch for GeoInformation not supported");
            }
            QuerySearchCriterion criteria = null;
            if ((searchOperator == QuerySearchItemOperator.IsIn || searchOperator == QuerySearchItemOperator.IsNotIn) && value is System.Collections.IEnumerable)
            {
                ListQuerySearchCriterion<object> listCriteria = new ListQuerySearchCriterion<object>();
                List<object> tmpValues = new List<object>();
                System.Collections.IEnumerable enumerable = value as System.Collections.IEnumerable;
                // Each BaseClass element is replaced by its UID and null elements are dropped; for
                // example [objA, 5, null] becomes [objA.UID, 5].
                foreach (var item in enumerable)
                {
                    if (item is BaseClass)
                        tmpValues.Add(((BaseClass)item).UID);
                    else if (item != null)
                        tmpValues.Add(item);
                }
                listCriteria.SearchValue = tmpValues;
                criteria = listCriteria;
            }
            else
            {
                if (value is BaseClass)
                {
                    TypedQuerySearchCriterion<Guid> classCriteria = new TypedQuerySearchCriterion<Guid>();
                    classCriteria.SearchValue = (value as BaseClass).UID;
                    criteria = classCriteria;
                }
                else
                {
                    TypedQuerySearchCriterion<T> typedCriteria = new TypedQuerySearchCriterion<T>();
                    typedCriteria.SearchValue = value;
                    criteria = typedCriteria;
                }
            }
            InitSearchCriterion(criteria, propertyName, index, searchOperator, logicalAnd);
            return InternalAddSearchCriterion(criteria);
        }

        public virtual Guid AddSearchCriterionForMetaID(Guid value, QuerySearchItemOperator searchOperator, bool logicalAnd)
        {
            // Differs from AddSearchCriterionForID only by passing true for queryOverMetaID.
            return InternalAddSearchCriterionForID(value, searchOperator, logicalAnd, true);
        }

        public virtual Guid AddSearchCriterionForID(Guid value, QuerySearchItemOperator searchOperator, bool logicalAnd)
        {
            return InternalAddSearchCriterionForID(value, searchOperator, logicalAnd);
        }

        /// <summary>
        /// Requires a filter class. No property name or index is set, which is why the lookup by
        /// property name in SetSearchCriterion checks for a null name.
        /// </summary>
        private Guid InternalAddSearchCriterionForID(Guid value, QuerySearchItemOperator searchOperator, bool logicalAnd, bool queryOverMetaID = false)
        {
            if (FilterClass == null)
            {
                throw new Exception("FilterClass is null");
            }
            IDQuerySearchCriteria criteria = new IDQuerySearchCriteria(value, queryOverMetaID);
            criteria.Operator = searchOperator;
            criteria.LogicalAnd = logicalAnd;
            return InternalAddSearchCriterion(criteria);
        }

        /// <summary>
        /// Compares one property of the filter class against another, given by comparePropertyName
        /// and comparePropertyIndex, instead of against a value. IsNull and IsNotNull are rejected
        /// with NotSupportedException.
        /// </summary>
        public virtual Guid AddLogicalSearchCriterion(string propertyName, int index, string comparePropertyName, int comparePropertyIndex, QuerySearchItemOperator searchOperator, bool logicalAnd)
        {
            if (FilterClass == null)
            {
                throw new Exception("FilterClass is null");
            }
            if (searchOperator == QuerySearchItemOperator.IsNotNull ||
                searchOperator == QuerySearchItemOperator.IsNull)
            {
                throw new NotSupportedException("Invalid Search Operator");
            }

            LogicQuerySearchCriterion criterion = new LogicQuerySearchCriterion();
            InitSearchCriterion(criterion, propertyName, index, searchOperator, logicalAnd);
            criterion.CompareProperty =
                new BaseQueryCriterion(comparePropertyName, comparePropertyIndex);
            return InternalAddSearchCriterion(criterion);
        }

        /// <summary>
        /// Changes the value only when the stored criterion is a TypedQuerySearchCriterion of
        /// exactly the given T. For example, a criterion added with an int is not changed by a call
        /// with a long, and one added for a BaseClass value holds a Guid. An unknown id also
        /// returns false.
        /// </summary>
        public virtual bool SetSearchCriterion<T>(Guid criterionId, T value)
        {
            if (FilterClass == null)
            {
                throw new Exception("FilterClass is null");
            }
            InitSearchCriteria();
            lock (searchCriteriaLock)
            {
                QuerySearchCriterion criterion;
                if (m_searchCriteria.TryGetValue(criterionId, out criterion))
                {
                    if (criterion is TypedQuerySearchCriterion<T>)
                    {
                        ((TypedQuerySearchCriterion<T>)criterion).SearchValue = value;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Updates the first criterion, in dictionary enumeration order, that has the given name
        /// and a matching T; criteria with the same name but another value type are passed over.
        /// criterionId stays Guid.Empty whenever false is returned.
        /// </summary>
        public virtual bool SetSearchCriterion<T>(string propertyName, T value, out Guid criterionId)
        {
            if (FilterClass == null)
            {
                throw new Exception("FilterClass is null");
            }
            criterionId = Guid.Empty;

            InitSearchCriteria();
            lock (searchCriteriaLock)
            {
                foreach (KeyValuePair<Guid, QuerySearchCriterion> criterion in m_searchCriteria)
                {
                    // Id criteria may have no property name; they are skipped here.
                    if (criterion.Value.PropertyName != null && criterion.Value.PropertyName.Equals(propertyName))
                    {
                        if (criterion.Value is TypedQuerySearchCriterion<T>)
                        {
                            ((TypedQuerySearchCriterion<T>)criterion.Value).SearchValue = value;
                            criterionId = criterion.Key;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The next access rebuilds from the QueryItems plus the stored external primary criteria,
        /// so criteria added through AddSearchCriterion are lost and their ids become unknown.
        /// </summary>
        public virtual void ClearSearchCriteria()
        {
            lock (searchCriteriaLock)
            {
                m_searchCriteria = null;
            }
        }

        public void AddOrderBy(QueryOrderBy orderBy)
        {
            // The list object itself serves as the lock for the order-by entries.
            lock (m_orderBy)
            {
                m_orderBy.Add(orderBy);
            }
        }

        public void ClearOrderByList()
        {
            lock (m_orderBy)
            {
                m_orderBy.Clear();
            }
        }

        private List<QueryOrderBy> m_orderBy = new List<QueryOrderBy>();
        /// <summary>
        /// Returns a copy taken under the lock, so changing the returned list does not change the
        /// query.
        /// </summary>
        public List<QueryOrderBy> OrderBy
        {
            get
            {
                lock (m_orderBy)
                {
                    return new List<QueryOrderBy>(m_orderBy);
                }
            }
        }

        public int? Limit { get; set; }
        #endregion

        #region Query-Items
        /// <summary>
        /// Reads the related items anew on each call; nothing is cached here.
        /// </summary>
        public virtual CYVIVEXClassList<QueryItem> QueryItems()
        {
            return RelatesTo(SystemObjects.RELATION_QUERY_ITEM).ConvertToQueryItems();
        }
        #endregion

        #region Translate to query
        /// <summary>
        /// Returns null when the compare value is not a Guid, and PropertySearchDescritors then
        /// drops the criterion.
        /// </summary>
        internal virtual IDPropertyDescriptor CreateIDPropertyDescriptors(IDQuerySearchCriteria criterion)
        {
            if (criterion != null)
            {
                if (criterion.CompareValue is Guid)
                {
                    return new IDPropertyDescriptor(criterion.PropertyName, (Guid)criterion.CompareValue, criterion.Operator, criterion.LogicalAnd);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the property name has no meta property on the filter class, which
        /// silently drops the criterion.
        /// </summary>
        internal virtual QueryPropertyDescriptor CreateQueryPropertyDescriptor(ValueQuerySearchCriterion criterion, MetaProperty metaProperty)
        {
            if (criterion != null && metaProperty != null)
            {
                return new QueryPropertyDescriptor(criterion.PropertyName, criterion.Index, criterion.ExtraOrdinaryProperty, criterion.CompareValue,
                    metaProperty.PropertyType, criterion.Operator, criterion.LogicalAnd);
            }
            return null;
        }

        /// <summary>
        /// Only used for baseClass properties. When a search object is set, its UID replaces
        /// CompareValue; otherwise CompareValue is used as it is.
        /// </summary>
        internal virtual QueryPropertyDescriptor CreateQueryBaseClassPropertyDescriptor(TypedQuerySearchCriterion<BaseClass> criterion, MetaProperty metaProperty)
        {
            if (criterion != null && metaProperty != null)
            {
                if (metaProperty.PropertyType == PropertyTypes.baseClass)
                {
                    object value = criterion.CompareValue;
                    BaseClass tmpValue = criterion.SearchValue;
                    if (tmpValue != null)
                    {
                        value = tmpValue.UID;
                    }
                    return new QueryPropertyDescriptor(criterion.PropertyName, criterion.Index, criterion.ExtraOrdinaryProperty, value,
                        metaProperty.PropertyType, criterion.Operator, criterion.LogicalAnd);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the property is of geoInformation type. Each coordinate becomes a
        /// separate double condition on the same property name, so one criterion can yield zero to
        /// three descriptors.
        /// </summary>
        internal virtual List<QueryPropertyDescriptor> CreateQueryGeoPropertyDescriptor(TypedQuerySearchCriterion<GeoInformation> criteria, MetaProperty metaProperty)
        {
            if (criteria != null && metaProperty != null)
            {
                if (metaProperty.PropertyType == PropertyTypes.geoInformation)
                {
                    List<QueryPropertyDescriptor> resultList = new List<QueryPropertyDescriptor>();
                    // Only coordinates other than zero are used, so a zero latitude, longitude or
                    // altitude adds no condition; e.g. (47.1, 0, 500) gives indexes 0 and 2.
                    if (criteria.SearchValue.Latitude != 0)
                    {
                        resultList.Add(new QueryPropertyDescriptor(criteria.PropertyName,
                            0, criteria.ExtraOrdinaryProperty, criteria.SearchValue.Latitude,
                            PropertyTypes.doubleType, criteria.Operator, criteria.LogicalAnd));
                    }
                    if (criteria.SearchValue.Longitude != 0)
                    {
                        resultList.Add(new QueryPropertyDescriptor(criteria.PropertyName,
                            1, criteria.ExtraOrdinaryProperty, criteria.SearchValue.Longitude,
                            PropertyTypes.doubleType, criteria.Operator, criteria.LogicalAnd));
                    }
                    if (criteria.SearchValue.Altitude != 0)
                    {
                        resultList.Add(new QueryPropertyDescriptor(criteria.PropertyName,
                            2, criteria.ExtraOrdinaryProperty, criteria.SearchValue.Altitude,
                            PropertyTypes.doubleType, criteria.Operator, criteria.LogicalAnd));
                    }
                    return resultList;
                }
            }
            return null;
        }

        internal virtual LogicAnalysisDescriptor CreateLogicalAnalysisPropertyDescriptors(LogicQuerySearchCriterion criterion)
        {
            if (criterion != null)
            {
                return new LogicAnalysisDescriptor(criterion.PropertyName, criterion.Index, criterion.ExtraOrdinaryProperty, criterion.CompareProperty, criterion.Operator, criterion.LogicalAnd);
            }
            return null;
        }

        /// <summary>
        /// Carries the joined Query across to the descriptor through SingleJoin.
        /// </summary>
        internal virtual SingleJoinDescriptor CreateSingleJoinDescriptorDescriptors(QuerySingleJoinCriterion criterion)
        {
            if (criterion != null)
            {
                return new SingleJoinDescriptor(criterion.PropertyName, criterion.Index, criterion.ExtraOrdinaryProperty, criterion.CompareProperty, criterion.Operator,
                    criterion.LogicalAnd) { SingleJoin = criterion.SingleJoin };
            }
            return null;
        }


        /// <summary>
        /// Asserts and returns an empty list when there is no filter class. Otherwise it maps every
        /// criterion from SearchCriteria to descriptors in that order, and any criterion whose
        /// factory returns null leaves nothing behind.
        /// </summary>
        internal virtual List<IQueryPropertyDescriptor> PropertySearchDescritors()
        {
            if (FilterClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 12005, this);
                return new List<IQueryPropertyDescriptor>();
            }
            List<IQueryPropertyDescriptor> result = new List<IQueryPropertyDescriptor>();
            foreach (QuerySearchCriterion criterion in SearchCriteria())
            {
                if (criterion is IDQuerySearchCriteria)
                {
                    IDPropertyDescriptor pd = CreateIDPropertyDescriptors((IDQuerySearchCriteria)criterion);
                    if (pd != null)
                    {
                        result.Add(pd);
                    }
                }
                // The join check must come before the logic check, because
                // QuerySingleJoinCriterion derives from LogicQuerySearchCriterion and would
                // otherwise be turned into a plain logic descriptor without its join.
                if (criterion is QuerySingleJoinCriterion)
                {
                    SingleJoinDescriptor descriptor = CreateSingleJoinDescriptorDescriptors((QuerySingleJoinCriterion)criterion);
                    if (descriptor != null)
                    {
                        result.Add(descriptor);
                    }
                }
                else if (criterion is LogicQuerySearchCriterion)
                {
                    LogicAnalysisDescriptor descriptor = CreateLogicalAnalysisPropertyDescriptors((LogicQuerySearchCriterion)criterion);
                    if (descriptor != null)
                    {
                        result.Add(descriptor);
                    }
                }

                if (criterion is ValueQuerySearchCriterion)
                {
                    MetaProperty metaProperty = FilterClass.GetMetaProperty(criterion.PropertyName);
                    // Geo criteria are checked first because they expand into several descriptors,
                    // while every other value criterion yields at most one.
                    if (criterion is TypedQuerySearchCriterion<GeoInformation>)
                    {
                        List<QueryPropertyDescriptor> qpdList = CreateQueryGeoPropertyDescriptor((TypedQuerySearchCriterion<GeoInformation>)criterion, metaProperty);
                        if (qpdList != null)
                        {
                            result.AddRange(qpdList);
                        }
                    }
                    else
                    {
                        QueryPropertyDescriptor qpd = null;
                        if (criterion is TypedQuerySearchCriterion<BaseClass>)
                        {
                            qpd = CreateQueryBaseClassPropertyDescriptor((TypedQuerySearchCriterion<BaseClass>)criterion, metaProperty);
                        }
                        else
                        {
                            qpd = CreateQueryPropertyDescriptor((ValueQuerySearchCriterion)criterion, metaProperty);
                        }
                        if (qpd != null)
                        {
                            result.Add(qpd);
                        }
                    }
                }
            }
            return result;
        }
        #endregion


        #region Filter priper


        /// <summary>
        /// add query item
        /// </summary>
        /// <param name="item">query item</param>
        public virtual void AddQueryItem(QueryItem item)
        {
            if (item == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 12007, this);
                return;
            }
            // Nothing is added when the relation is not found. The cached criteria are not
            // cleared, so an item added after they were built is only seen after
            // ClearSearchCriteria or after FilterClass is set.
            Relationship relation = Environment.GetSystemRelation(SystemObjects.RELATION_QUERY_ITEM);
            if (relation != null)
            {
                AddRelation(relation, item);
            }
        }

        /// <summary>
        /// add property filter
        /// </summary>
        /// <param name="logicalAND">logicalAnd</param>
        /// <param name="propertyName">property name</param>
        /// <param name="propertyValue">property value</param>
        /// <param name="isNull">IsNull</param>
        /// <param name="sOperator">operator</param>
        /// <param name="likeComparison">likeComparison</param>
        /// <returns>filter successful</returns>
        public virtual bool AddPropertyFilter(bool logicalAND, string propertyName, object propertyValue, bool isNull = false, string sOperator = "=", bool likeComparison = false)
        {
            // Forwards with index -1; the other parameters are passed on unchanged.
            return AddPropertyFilter(logicalAND, propertyName, -1, propertyValue, isNull, sOperator, likeComparison);
        }

        /// <summary>
        /// Converts the value with Convert to the type of the property and adds a typed criterion.
        /// It returns true only when a criterion was added; conversion errors are logged and return
        /// false, as do property types not listed in the switch. A missing filter class raises an
        /// assertion and then NullReferenceException.
        /// </summary>
        public virtual bool AddPropertyFilter(bool logicalAND, string propertyName, int index, object propertyValue, bool isNull = false, string sOperator = "=", bool likeComparison = false)
        {
            if (FilterClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 12002, this);
                throw new NullReferenceException();
            }
            MetaProperty sproperty = FilterClass.GetMetaProperty(propertyName);
            if (sproperty != null)
            {
                Guid uID_Filter = Guid.Empty;
                QuerySearchItemOperator searchOperator = ConvertToCriteriaOperator(sOperator, likeComparison, isNull);
                switch (sproperty.PropertyType)
                {
                    case (PropertyTypes.boolType):
                        {
                            try
                            {
                                // A value that cannot be converted, such as the text "yes", throws
                                // FormatException, which is logged below and ends in false.
                                bool tmpValue = Convert.ToBoolean(propertyValue);
                                uID_Filter =
                                    AddSearchCriterion<bool>(propertyName, index, tmpValue, searchOperator, logicalAND);
                            }
                            catch (Exception e)
                            {
                                CYVIVEXKernel.LogException(143, this, e);
                            }
                            break;
                        }
                    case (PropertyTypes.stringType):
                    case (PropertyTypes.stringList):
                        {
                            try
                            {
                                string tmpValue = Convert.ToString(propertyValue);
                                uID_Filter =
                                    AddSearchCriterion<string>(propertyName, index, tmpValue, searchOperator, logicalAND);
                            }
                            catch (Exception e)
                            {
                                CYVIVEXKernel.LogException(144, this, e);
                            }
                            break;
                        }
                    case (PropertyTypes.intType):
                        {
                            try
                            {
                                // As with Convert in general, a null value becomes 0 rather than
                                // failing, so a null filter on an int property compares against 0.
                                int tmpValue = Convert.ToInt32(propertyValue);
                                uID_Filter =
                                    AddSearchCriterion<int>(propertyName, index, tmpValue, searchOperator, logicalAND);
                            }
                            catch (Exception e)
                            {
                                CYVIVEXKernel.LogException(145, this, e);
                            }
                            break;
                        }
                    case (PropertyTypes.longType):
                        {
                            try
                            {
                                long tmpValue = Convert.ToInt64(propertyValue);
                                uID_Filter =
                                    AddSearchCriterion<long>(propertyName, index, tmpValue, searchOperator, logicalAND);
                            }
                            catch (Exception e)
                            {
                                CYVIVEXKernel.LogException(145, this, e);
                            }
                            break;
                        }
                    case (PropertyTypes.doubleType):
                    // A geoInformation property takes one double value here, not a GeoInformation.
                    case (PropertyTypes.geoInformation):
                        {
                            try
                            {
                                double tmpValue = Convert.ToDouble(propertyValue);
                                uID_Filter =
                                    AddSearchCriterion<double>(propertyName, index, tmpValue, searchOperator, logicalAND);
                            }
                            catch (Exception e)
                            {
                                CYVIVEXKernel.LogException(146, this, e);
                            }
                            break;
                        }
                    case (PropertyTypes.dateTime):
                        {
                            try
                            {
                                DateTime tmpValue = Convert.ToDateTime(propertyValue);
                                uID_Filter =
                                    AddSearchCriterion<DateTime>(propertyName, index, tmpValue, searchOperator, logicalAND);
                            }
                            catch (Exception e)
                            {
                                CYVIVEXKernel.LogException(147, this, e);
                            }
                            break;
                        }
                    case (PropertyTypes.baseClass):
                        {
                            try
                            {
                                // Accepts either a Guid or a string that parses as one. Any other
                                // value, an unparsable string or Guid.Empty adds nothing and
                                // returns false.
                                Guid tmpValue = Guid.Empty;
                                if (propertyValue is string)
                                {
                                    Guid.TryParse((string)propertyValue, out tmpValue);
                                }

                                if (propertyValue is Guid)
                                {
                                    tmpValue = (Guid)propertyValue;
                                }

                                if (tmpValue != Guid.Empty)
                                {
                                    uID_Filter =
                                        AddSearchCriterion<Guid>(propertyName, index, tmpValue, searchOperator, logicalAND);
                                }
                            }
                            catch (Exception e)
                            {
                                CYVIVEXKernel.LogException(148, this, e);
                            }
                            break;
                        }
                }
                // Guid.Empty is only left when no criterion was added, since the criterion ids are
                // new random Guids.
                return uID_Filter != Guid.Empty;
            }
            // The property name is not found on the filter class, so a warning is logged and
            // nothing is added.
            CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20002, this, $"propertyname={propertyName}, no MetaProperty found");
            return false;
        }
        #endregion

        #region Query peripher

        /// <summary>
        /// run the query
        /// </summary>
        /// <returns>found business objects</returns>
        public virtual CYVIVEXClassList<BaseClass> Evaluate()
        {
            return Evaluate(null);
        }

        /// <summary>
        /// Returns an empty list when the row collection is null. Each row is kept only if
        /// ValidateSingleRowResultExt accepts it, so subclasses can narrow the data-factory result
        /// without touching the query.
        /// </summary>
        public virtual CYVIVEXClassList<BaseClass> Evaluate(IExtendedViewInformation viewInformation)
        {
            CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();

            CYVIVEXClassList<BaseClass> returnRows = EvaluateRowCollectionExt(viewInformation);
            if (returnRows != null)
            {
                foreach (BaseClass baseClass in returnRows)
                {
                    if (ValidateSingleRowResultExt(baseClass, viewInformation))
                    {
                        result.Add(baseClass);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// returns the the number of business objects returned by the query
        /// </summary>
        /// <returns>number</returns>
        public virtual int RecordCount()
        {
            // Returns -1 when there is no environment or data factory; otherwise the count is
            // computed by the data factory for this query.
            if (Environment != null && Environment.CYVIVEXDataFactory() != null)
                return Environment.CYVIVEXDataFactory().EvaluateRecordCount(this);
            else
                return -1;
        }

        [MethodCustomizing(true)]
        protected virtual CYVIVEXClassList<BaseClass> EvaluateRowCollection()
        {
            // Asserts and returns an empty list when there is no filter class, so the data factory
            // is never called without one.
            if (FilterClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 12003, this);
                return new CYVIVEXClassList<BaseClass>();
            }
            return Environment.CYVIVEXDataFactory().ExecuteContentQuery(this);
        }

        [MethodCustomizing(true)]
        protected virtual CYVIVEXClassList<BaseClass> EvaluateRowCollectionExt(IExtendedViewInformation viewInformation)
        {
            // The default ignores the view information and falls back to EvaluateRowCollection.
            return EvaluateRowCollection();
        }

        [MethodCustomizing(true)]
        protected virtual bool ValidateSingleRowResult(BaseClass singleRowItem)
        {
            //Ueberschreiben um rowresult zusätzlich auf gültigkeit zu prüfen
            return true;
        }

        [MethodCustomizing(true)]
        protected virtual bool ValidateSingleRowResultExt(BaseClass singleRowItem, IExtendedViewInformation viewInformation)
        {
            //Ueberschreiben um rowresult zusätzlich auf gültigkeit zu prüfen
            return ValidateSingleRowResult(singleRowItem);
        }

        #endregion

        #region query clone
        /// <summary>
        /// Uses the defaults: a new instance comes from DeliverNewWorkingInstance, and nothing is
        /// returned when there is no filter class.
        /// </summary>
        public virtual Query CreateWorkingInstance()
        {
            return InternalCreateWorkingInstance();
        }

        /// <summary>
        /// Each criterion is cloned and added under the same key with InitialAddSearchCriterion, so
        /// the ids stay valid on the copy and primary clones also survive a clear there. Order-by
        /// entries, Limit and ignored properties are not copied here. Without a filter class the
        /// result is null unless forceQueryInstance is set and a fallback class is given.
        /// </summary>
        protected virtual Query InternalCreateWorkingInstance(bool forceQueryInstance = false, MetaClass fallBackFilterClass = null)
        {
            Query filter = null;
            if (FilterClass != null)
            {
                if (forceQueryInstance)
                {
                    filter = Query.CreateTemporaryInstance(Environment, FilterClass);
                }
                else
                {
                    filter = DeliverNewWorkingInstance();
                }
                // Builds the cache first so that criteria from the query items are included in the
                // copy.
                InitSearchCriteria();
                lock (searchCriteriaLock)
                {
                    if ((m_searchCriteria != null) && (filter != null))
                    {
                        foreach (KeyValuePair<Guid, QuerySearchCriterion> criteria in m_searchCriteria)
                        {
                            filter.InitialAddSearchCriterion(criteria.Key, criteria.Value.Clone());
                        }
                    }
                }
            }
            else
            {
                if (forceQueryInstance && fallBackFilterClass != null)
                {
                    filter = Query.CreateTemporaryInstance(Environment, fallBackFilterClass);
                }
            }
            return filter;
        }

        /// <summary>
        /// An override point that lets subclasses return their own query type; the base creates a
        /// plain temporary Query with the same filter class.
        /// </summary>
        protected virtual Query DeliverNewWorkingInstance()
        {
            return CreateTemporaryInstance(Environment, FilterClass);
        }

        /// <summary>
        /// Stays null until IgnoreProperty is first called, so IgnoredProperties returns null until
        /// then. Duplicate names are kept.
        /// </summary>
        private List<string> m_ignoredProperties;
        /// <summary>
        /// Die Auflistung der Eigenschaften die man bei Queries ignorieren will
        /// </summary>
        public List<string> IgnoredProperties
        {
            get { return m_ignoredProperties; }
        }

        /// <summary>
        /// Setzt eine Eigenschaft als Ignoriert für den Query
        /// </summary>
        /// <param name="propertyName"></param>
        public void IgnoreProperty(string propertyName)
        {
            (m_ignoredProperties ?? (m_ignoredProperties = new List<string>())).Add(propertyName);
        }

        #endregion
    }
}
