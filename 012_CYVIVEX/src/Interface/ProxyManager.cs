/*
 * Links external records, held as proxies, to content targets, and keeps the two in step. It finds
 * or creates proxies by their external primary keys, finds proxies that reference another proxy,
 * and locates or creates a proxy's target. Import runs through UpdateProxyToCyvivex, which
 * resolves the target, copies values per property type and stamps an import status. Export runs
 * through UpdateCyvivexToProxy, which copies values back, can write reference keys and stamps an
 * export status. Lookups build temporary queries and can also scan unsaved pool items. A
 * per-meta-proxy cache of referring meta properties is shared under a lock, and the Queue methods
 * set the statuses the update methods require.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ubikl = CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public partial class ProxyManager
    {
        #region Inner Types

        /// <summary>
        /// Result record of a referencing-proxy search: the proxies found through one reference
        /// import property, together with that property's import information.
        /// InternalLoadReferencingProxies builds these records, and
        /// MakeReferencingProxyInformationListUnique merges them per meta property UID.
        /// </summary>
        internal class ReferencingProxyInformation
        {
            #region -- Properties --

            /// <summary>
            /// Proxies found for ImportInformation. Unsaved pool items may be appended to this list
            /// after the query result has been stored.
            /// </summary>
            public Ubikl.CYVIVEXClassList<Proxy> Proxies { get; set; }

            /// <summary>
            /// The reference import property through which every proxy in Proxies was matched.
            /// </summary>
            public ProxyPropertyImportInformation ImportInformation { get; set; }

            #endregion
        }

        /// <summary>
        /// One cached pair stating that MetaProxy uses MetaProperty to reference some other meta
        /// proxy. EvaluateReferencesToMetaProxy stores lists of these per referenced meta proxy
        /// UID.
        /// </summary>
        private class RefItem
        {
            #region constructor

            /// <summary>
            /// Stores both parts as given. Neither argument is checked for null.
            /// </summary>
            public RefItem(Ubikl.MetaProperty mProperty, MetaProxy mProxy)
            {
                MetaProperty = mProperty;
                MetaProxy = mProxy;
            }

            #endregion

            #region Properties            

            /// <summary>
            /// The referencing meta property found among the users of a reference to the cached
            /// meta proxy.
            /// </summary>
            public Ubikl.MetaProperty MetaProperty { get; set; }

            /// <summary>
            /// A meta proxy whose meta class uses MetaProperty; only MetaProxy users are turned
            /// into RefItems.
            /// </summary>
            public MetaProxy MetaProxy { get; set; }

            #endregion
        }

        #endregion

        /// <summary>
        /// Backing value for the write-only EnableUpdateImportToExportValue property.
        /// </summary>
        private bool enableDelegateImportToExport;
        /// <summary>
        /// Supplies the data factory, the system strings and the query context for every lookup
        /// here. Terminate sets it to null, so lookups that use it need a live environment.
        /// </summary>
        protected Ubikl.CYVIVEXEnvironment Environment { get; set; }

        /// <summary>
        /// Maps a referenced meta proxy's UID to the RefItems that point at it. Each UID gets its
        /// entry the first time EvaluateReferencesToMetaProxy sees it, and Terminate empties the
        /// map.
        /// </summary>
        private Dictionary<Guid, List<RefItem>> m_refsForMetaProxyCache = new Dictionary<Guid, List<RefItem>>();

        /// <summary>
        /// Guards m_refsForMetaProxyCache both while an entry is computed and added and while
        /// Terminate clears the map.
        /// </summary>
        private object m_cacheLock = new Object();

        #region ctor

        /// <summary>
        /// The environment is stored as given, without a null check.
        /// </summary>
        public ProxyManager(Ubikl.CYVIVEXEnvironment environment)
        {
            Environment = environment;
        }

        #endregion

        /// <summary>
        /// Write-only switch; the value is kept in enableDelegateImportToExport.
        /// </summary>
        public bool EnableUpdateImportToExportValue
        {
            set { enableDelegateImportToExport = value; }
        }

        /// <summary>
        /// Drops the environment first, then clears the cached reference lists under the same lock
        /// that EvaluateReferencesToMetaProxy uses. This keeps a clear from overlapping an entry
        /// that is being filled.
        /// </summary>
        internal void Terminate()
        {
            Environment = null;
            lock (m_cacheLock)
            {
                if(m_refsForMetaProxyCache != null)
                {
                    m_refsForMetaProxyCache.Clear();
                }
            }
        }
        /// <summary>
        /// Builds the external keys from the target's values through the meta proxy, then passes
        /// the target on. A proxy created in that call is therefore linked to the target straight
        /// away. Throws ArgumentNullException when either argument is null.
        /// </summary>
        public virtual Proxy FindOrPrepareProxyForTarget(MetaProxy metaProxy,  Content.ContentClass target)
        {
            if (metaProxy == null)
            {
                throw new ArgumentNullException(nameof(metaProxy));
            }
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            var externalKeys = metaProxy.CreatePrimaryKeysFromTarget(target);

            // ToArray copies the key collection into the array form that the shared lookup
            // expects.
            return FindOrPrepareProxy(metaProxy, externalKeys.ToArray(), target);
        }

        /// <summary>
        /// Key-only variant. A proxy created here has no target until one is found or assigned
        /// later, for example by UpdateProxyToCyvivex.
        /// </summary>
        public virtual Proxy FindOrPrepareProxy(MetaProxy metaProxy, IExternalPrimaryKey[] primaryKeys)
        {
            return FindOrPrepareProxy(metaProxy, primaryKeys, null);
        }

        /// <summary>
        /// Looks for exactly one proxy with these keys, counting unsaved pool items. If the lookup
        /// is ambiguous or finds nothing, it creates, saves and stamps a new proxy. Example: if two
        /// saved proxies share the keys, the single-match lookup fails and a third proxy is
        /// created.
        /// </summary>
        private Proxy FindOrPrepareProxy(MetaProxy metaProxy, IExternalPrimaryKey[] primaryKeys,  Content.ContentClass target)
        {            
            if (TryLoadProxyExt(metaProxy, primaryKeys, true, out var proxy))
            {
                // A match of another meta class is converted into an instance of the requested
                // meta proxy, but only when the found proxy allows the type change. Otherwise it
                // is returned under its own meta class.
                if(!proxy.MetaClass.Equals(metaProxy) && proxy.AllowTypeChage(metaProxy))
                {
                    proxy = metaProxy.CloneSpecializedInstance(proxy) as Proxy;
                }
            }
            else
            {
                // A new instance gets a copy of the caller's keys, so later changes to the array
                // do not reach the proxy.
                proxy = metaProxy.CreateNewInstance() as Proxy;
                var keys = new List<IExternalPrimaryKey>();
                keys.AddRange(primaryKeys);
                proxy.SetPrimaryKeys(keys);
                // The target is set only on the target-based path; the key-only path leaves it
                // empty.
                if (target != null)
                {
                    proxy.Target = target;
                }
                // Saved first and then stamped, so the new proxy carries an update time from the
                // moment it exists.
                proxy.Save();
                proxy.StampUpdateTime();
            }
            return proxy;
        }

        /// <summary>
        /// Loads the object through the data factory by UID. It succeeds only when that object is a
        /// Proxy; any other content type gives false and a null proxy.
        /// </summary>
        public virtual bool TryLoadProxy(Guid uid,  out Proxy proxy)
        {
            proxy = null;
            var instance = this.Environment.CYVIVEXDataFactory().ContentObject(uid);
            if (instance != null && instance is Proxy)
            {
                proxy = (Proxy)instance;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Wraps a single key in an array for the multi-key lookup, which includes unsaved items. A
        /// null key returns false without running a query.
        /// </summary>
        public virtual bool TryLoadProxy(MetaProxy metaProxy, IExternalPrimaryKey primaryKey, out Proxy proxy)
        {
            proxy = null;
            if (primaryKey != null)
            {
                return TryLoadProxy(metaProxy, new IExternalPrimaryKey[] { primaryKey }, out proxy);
            }
            return false;
        }

        /// <summary>
        /// Pass-through that returns every match, or exactly one when mustBeSingleMatch is set. The
        /// out list is never null.
        /// </summary>
        public virtual bool TryLoadProxyExt(MetaProxy metaProxy,IExternalPrimaryKey[] primaryKeys,  bool includeUnsavedItems, bool mustBeSingleMatch, out List<Proxy> proxies)
        {
            return TryInternalLoadProxy(metaProxy, primaryKeys, includeUnsavedItems, mustBeSingleMatch, out proxies);
        }

        /// <summary>
        /// Single-match variant. The proxy is set only when the internal lookup reports exactly one
        /// result.
        /// </summary>
        public virtual bool TryLoadProxyExt(MetaProxy metaProxy, IExternalPrimaryKey[] primaryKeys, bool includeUnsavedItems, out Proxy proxy)
        {
            proxy = null;
            if(TryInternalLoadProxy(metaProxy, primaryKeys, includeUnsavedItems, true, out var result))
            {
                if (result.Count > 0)
                {
                    proxy = result[0];
                }
            }
            return proxy != null;

        }

        /// <summary>
        /// Queries the provider meta proxy with one import-property filter for each key that names
        /// a primary-key meta property. When asked, it then adds unsaved pool items of metaProxy
        /// whose keys match. A null meta proxy or key array, no key meta properties, an empty key
        /// array or a null query gives false with an empty list.
        /// </summary>
        protected virtual bool TryInternalLoadProxy(MetaProxy metaProxy, IExternalPrimaryKey[] primaryKeys, bool includeUnsavedItems, bool mustBeSingleMatch, out List<Proxy> proxies)
        {
            proxies = new List<Proxy>();
            if (metaProxy != null && primaryKeys != null)
            {
                // The key definitions can come from a provider meta proxy, and the query runs
                // against that provider rather than against metaProxy itself.
                var metaProperties = metaProxy.ExternalPrimaryKeysExt(out var providerMetaProxy);
                if (metaProperties != null && metaProperties.Count > 0 && primaryKeys.Length > 0)
                {
                    var query = Ubikl.Query.CreateTemporaryInstance(Environment, providerMetaProxy);
                    if (query != null)
                    {
                        // Keys that are null, have no name, or name no primary-key meta property
                        // add no filter. Example: key No=42 against key properties {No, Site}
                        // filters only on the import name of No.
                        foreach (var key in primaryKeys)
                        {
                            if (key != null && !String.IsNullOrEmpty(key.Name))
                            {
                                foreach (var item in metaProperties)
                                {
                                    // string.Equals here is ordinal and case-sensitive, so "no"
                                    // does not match a meta property named "No".
                                    if (item.Name.Equals(key.Name))
                                    {
                                        query.AddPropertyFilter(true, Ubikl.ProxyPropertyDescriptor.CreateImportPropertyName(item.Name), key.Value);
                                    }
                                }
                            }
                        }
                        var result = query.Evaluate();
                        if (result != null)
                        {
                            // In single-match mode a saved result is used only when the query
                            // returns exactly one Proxy, and then the method returns at once
                            // without looking at unsaved items. Two or more saved hits are all
                            // dropped, and the outcome then rests only on the unsaved items.
                            if (mustBeSingleMatch)
                            {
                                if (result.Count == 1 && result[0] is Proxy)
                                {
                                    proxies.Add((Proxy)result[0]);
                                    return true;
                                }
                            }
                            else
                            {
                                // In multi-match mode every Proxy in the result is kept, and other
                                // object types are skipped.
                                foreach (var item in result.OfType<Proxy>())
                                {
                                    proxies.Add(item);
                                }
                            }
                        }
                        // Unsaved items come from metaProxy's pool, not the provider's. They are
                        // tested against the full key list with HasExernalPrimaryKeys rather than
                        // with a query.
                        if (includeUnsavedItems)
                        {
                            var list = this.Environment.CYVIVEXDataFactory().UnsavedItemsInPool(metaProxy);
                            var externalKeys = new List<IExternalPrimaryKey>();
                            externalKeys.AddRange(primaryKeys);
                            foreach (var item in list)
                            {
                                if (item != null && item is Proxy && ((Proxy)item).HasExernalPrimaryKeys(externalKeys))
                                {
                                    proxies.Add((Proxy)item);
                                }
                            }
                        }
                        // Example: single mode, query finds 2 and pool adds 1 gives one kept proxy
                        // and true. Multi mode, query finds 0 and pool adds 0 gives false.
                        return mustBeSingleMatch ? proxies.Count.Equals(1) : proxies.Count > 0;
                    }
                }
            }

            return false;
        }



        /// <summary>
        /// Finds a proxy by one property value, using the import or the export column name for the
        /// key. It succeeds only when the query returns exactly one result and that result is a
        /// Proxy. Zero or several matches give false.
        /// </summary>
        public virtual bool TryGetProxyByPropertyValue(MetaProxy mp, string key, object value,out Proxy proxy, bool import = true)
        {
            proxy = null;
            var query = Ubikl.Query.CreateTemporaryInstance(this.Environment, mp);
            if (query != null)
            {
                query.AddPropertyFilter(true, import ? Ubikl.ProxyPropertyDescriptor.CreateImportPropertyName(key) : Ubikl.ProxyPropertyDescriptor.CreateExportPropertyName(key), value);
            }
            var result = query.Evaluate();
            if (result != null && result.Count == 1 && result[0] is Proxy)
            {
                proxy = (Proxy)result[0];
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Convenience overload that always includes unsaved pool items and requires a single
        /// match.
        /// </summary>
        public virtual bool TryLoadProxy(MetaProxy metaProxy, IExternalPrimaryKey[] primaryKeys, out Proxy proxy)
        {
            return TryLoadProxyExt(metaProxy, primaryKeys, true, out proxy);
        }
        
        /// <summary>
        /// Finds the proxy whose import-target property holds the content's UID. That property name
        /// is looked up through the PROXY_IMPORT_TARGET system string, and when the string is
        /// missing the method returns false.
        /// </summary>
        public virtual bool TryLoadProxy(MetaProxy metaProxy, Content.ContentClass referencedTargetInstance, out Proxy proxy)
        {
            proxy = null;
            if (referencedTargetInstance != null && metaProxy != null)
            {
                if(Environment.TryGetSystemString(Ubikl.SystemStrings.PROXY_IMPORT_TARGET, out var tmp))
                {
                    var query = Ubikl.Query.CreateTemporaryInstance(Environment, metaProxy);
                    // Exact Guid match against the target UID, with index -1 passed as the query
                    // expects.
                    query.AddSearchCriterion<Guid>(tmp, -1, referencedTargetInstance.UID, Ubikl.QuerySearchItemOperator.Equals);
                    var result = query.Evaluate();
                    // With several matches, the first result is returned if it is a Proxy. Later
                    // results are not checked.
                    if (result != null && result.Count > 0 && result[0] is Proxy )
                    {
                        proxy = (Proxy)result[0];
                        return true;
                    }
                }

            }
            return false;
        }
        #region simple referenced
        /// <summary>
        /// Finds metaProxy instances that reference referencedProxy, grouped by reference import
        /// property. A property qualifies when it imports as a reference and its reference target
        /// class is one the referenced proxy derives from. The match is on the referenced proxy's
        /// first external key value or, when it has no keys, on its UID.
        /// </summary>
        internal virtual List<ReferencingProxyInformation> InternalLoadReferencingProxies(MetaProxy metaProxy, Proxy referencedProxy, bool importReferences)
        {
            var result = new List<ReferencingProxyInformation>();
            if (metaProxy != null && referencedProxy != null)
            {
                // Only reference import properties are kept. Plain value imports never make a
                // proxy count as referencing.
                var importInfos = metaProxy.ProxyImportInformation();
                var refInfos = new List<ProxyPropertyImportInformation>();
                foreach (var item in importInfos)
                {
                    if (item.ImportAsReference)
                    {
                        if (item.MetaProperty.MetaReference != null && item.MetaProperty.MetaReference.TargetMetaClass != null)
                        {
                            if (referencedProxy.MetaClass.IsDerivateOf(item.MetaProperty.MetaReference.TargetMetaClass))
                            {
                                refInfos.Add(item);
                            }
                        }
                    }
                }
                // Whether the referenced proxy has external keys decides the matching path taken
                // further down.
                var externalPkeys = referencedProxy.ExternalPrimaryKeys();
                if (externalPkeys != null && externalPkeys.Count > 0)
                {
                    // With keys but no qualifying reference properties, the result stays empty.
                    if(refInfos.Count > 0)
                    {
                        // Runs only when the number of reference properties is a multiple of the
                        // key count. Example: 2 properties with 1 key runs, while 1 property with
                        // 2 keys returns nothing. Every filter uses only the first key's value.
                        if(refInfos.Count % externalPkeys.Count == 0)
                        {
                            //queries
                            foreach (var item in refInfos)
                            {
                                // Each reference property gets its own temporary query, so proxies
                                // can appear under more than one property.
                                var query = Ubikl.Query.CreateTemporaryInstance(this.Environment, metaProxy);
                                
                                // importReferences chooses whether the filter looks at the import
                                // or the export column of the reference property.
                                var name = Ubikl.ProxyPropertyDescriptor.AssemblePropertyName(item.MetaProperty.Name, importReferences);
                                query.AddPropertyFilter(true, name, externalPkeys[0].Value);
                                // Properties whose query finds no proxy add no entry. This matters
                                // below, because unsaved items are only appended to existing
                                // entries.
                                var r = new ReferencingProxyInformation() { Proxies = query.Evaluate().ConvertToProxies(),ImportInformation = item };
                                if (r.Proxies.Count > 0)
                                {
                                    result.Add(r);
                                }
                            }
                            //unsaved items
                            var unsavedItems = this.Environment.CYVIVEXDataFactory().UnsavedItemsInPool(metaProxy);
                            // Unsaved pool items are compared in memory against the same first key
                            // value. isMatch and hasValue carry over from one reference property
                            // to the next, so after one mismatch no later property adds the item.
                            foreach(var unsavedItem in unsavedItems)
                            {
                                if(unsavedItem is Proxy)
                                {
                                    var isMatch = true;
                                    var hasValue = false;
                                    foreach (var item in refInfos)
                                    {
                                        //check referenced property                                        
                                        if (unsavedItem.TryGetProperty(item.MetaProperty.Name, out var tmp))
                                        {
                                            hasValue = true;
                                            // Matching calls Equals on the stored value, so the
                                            // property value must have the same runtime type as
                                            // the key value. A null value never matches.
                                            isMatch &= tmp.GetValue() != null && tmp.GetValue().Equals(externalPkeys[0].Value);
                                        }
                                        if (isMatch && hasValue)
                                        {
                                            // The unsaved proxy is appended only to result entries
                                            // whose meta property equals the current reference
                                            // property.
                                            foreach (var res in result)
                                            {
                                                if (res.ImportInformation.MetaProperty.Equals(item.MetaProperty))
                                                {
                                                    res.Proxies.Add(((Proxy)unsavedItem));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }                        
                    }
                }
                else
                {
                    //old version
                    foreach(var item in refInfos)
                    {
                        // Key-less path. The referenced proxy is identified by its UID stored in
                        // the reference column, and unsaved pool items are not searched.
                        var query = Ubikl.Query.CreateTemporaryInstance(this.Environment, metaProxy);

                        var name = Ubikl.ProxyPropertyDescriptor.AssemblePropertyName(item.MetaProperty.Name, importReferences);
                        // Filters on the UID itself instead of an external key value.
                        query.AddPropertyFilter(true, name, referencedProxy.UID);
                        var r = new ReferencingProxyInformation() { Proxies = query.Evaluate().ConvertToProxies(), ImportInformation = item };
                        if (r.Proxies.Count > 0)
                        {
                            result.Add(r);
                        }
                    }
                    
                }
            }
            return result;
        }


        /// <summary>
        /// Loads all others Proxies which references the given Proxy
        /// </summary>
        /// <param name="metaProxy"></param>
        /// <param name="referencedProxy"></param>
        /// <param name="importReferences"></param>
        /// <returns></returns>
        public virtual Ubikl.CYVIVEXClassList<Proxy> LoadReferencingProxies(MetaProxy metaProxy, Proxy referencedProxy, bool importReferences)
        {
            // Flattens the per-property groups from InternalLoadReferencingProxies. AddRangeUnique
            // keeps one copy of a proxy that references through several properties.
            var result = new Ubikl.CYVIVEXClassList<Proxy>();       
            var referencingProxies = InternalLoadReferencingProxies(metaProxy, referencedProxy, importReferences);
            if(referencingProxies != null)
            {
                foreach(var item in referencingProxies)
                {
                    result.AddRangeUnique(item.Proxies);
                }
            }
            return result;
        }
        #endregion


        /// <summary>
        /// Returns the proxy's own target when one is set. Otherwise the search depends on the
        /// target meta class: relation-data targets are matched through their two referenced ends,
        /// and all other targets through the external keys. A found target is only returned and is
        /// not assigned to the proxy.
        /// </summary>
        public virtual bool TryFindProxyTarget(Proxy proxy, out Ubikl.BaseClass target)
        {
            bool isFound = false;
            target = null;

            if (proxy != null)
            {
                target = proxy.Target;
                isFound = target != null;
                // A proxy without a MetaProxy meta class or without a target type cannot be
                // searched, and the method returns false.
                if (!isFound && proxy.MetaClass != null && proxy.MetaClass is MetaProxy && ((MetaProxy)proxy.MetaClass).TargetType != null)
                {
                    var targetMetaClass = ((MetaProxy)proxy.MetaClass).TargetType;
                    if (targetMetaClass.ClassType == Ubikl.MetaClassTypes.RelationData)
                    {
                        return TryFindRelationDataProxyTarget(proxy, targetMetaClass, out target);
                    }
                    return TryFindStandardProxyTarget(proxy, targetMetaClass, out target);

                }
            }
            return isFound;
        }

        /// <summary>
        /// Queries the target meta class with one filter per external key. Each filter maps the key
        /// onto the target property named in its import information, and onto an indexed slot when
        /// TargetIndex is 0 or more. Keys without import information add no filter.
        /// </summary>
        protected virtual bool TryFindStandardProxyTarget(Proxy proxy, Ubikl.MetaClass targetMetaClass, out Ubikl.BaseClass target)
        {
            target = null;

            if (proxy != null && targetMetaClass != null)
            {
                var pKeys = proxy.ExternalPrimaryKeys();
                if (pKeys != null && pKeys.Count > 0)
                {
                    var query = Ubikl.Query.CreateTemporaryInstance(Environment, targetMetaClass);

                    foreach (var item in pKeys)
                    {
                        var propertyInfo = proxy.GetPropertyImportInformation(item.Name);
                        if (propertyInfo != null)
                        {
                            // A negative TargetIndex means the target property is filtered as a
                            // whole value instead of by index.
                            if (propertyInfo.TargetIndex >= 0)
                            {
                                query.AddPropertyFilter(true, propertyInfo.TargetPropertyname, propertyInfo.TargetIndex, item.Value);
                            }
                            else
                            {
                                query.AddPropertyFilter(true, propertyInfo.TargetPropertyname, item.Value);
                            }
                        }
                    }
                    // The first result that is not deleted becomes the target.
                    return EvalQuery(query, out target);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first result in query order that is not deleted. A null result, an empty
        /// result, or a result with only deleted items gives false.
        /// </summary>
        protected bool EvalQuery(Ubikl.Query query, out Ubikl.BaseClass target)
        {
            target = null;
            var queryresult = query.Evaluate();
            if (queryresult != null)
            {
                foreach (var item in queryresult)
                {
                    if (!item.IsDeleted)
                    {
                        target = item;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds a relation-data target by the two objects it links. It resolves the proxies
        /// referenced through the RELLEFTUID and RELRIGHTUID import properties to their targets,
        /// then searches for a relation whose left and right UIDs equal those targets' UIDs.
        /// </summary>
        protected virtual bool TryFindRelationDataProxyTarget(Proxy proxy, Ubikl.MetaClass targetMetaClass, out Ubikl.BaseClass target)
        {
            target = null;
            if (proxy != null && targetMetaClass != null && proxy.MetaClass != null && proxy.MetaClass is MetaProxy)
            {
                var imports = ((MetaProxy)proxy.MetaClass).ProxyImportInformation();
                // Both system strings must exist, because they name the target properties and also
                // serve as the query columns.
                if (imports != null && Environment.TryGetSystemString(Ubikl.SystemStrings.RELLEFTUID, out var strLeftUID) && Environment.TryGetSystemString(Ubikl.SystemStrings.RELRIGHTUID, out var strRightUID))
                {
                    ProxyPropertyImportInformation impLeft = null, impRight = null;
                    // If several reference imports map to the same side, the last one in the list
                    // is used.
                    foreach (var item in imports)
                    {
                        if (item.ImportAsReference)
                        {
                            if (item.TargetPropertyname == strLeftUID)
                            {
                                impLeft = item;
                            }
                            if (item.TargetPropertyname == strRightUID)
                            {
                                impRight = item;
                            }
                        }
                    }
                    // Both sides must resolve to a referenced proxy that has a target. If either
                    // side fails, no query is run and the method returns false.
                    if (impLeft != null && impRight != null && TryGetReferenceProxyInternal(proxy, impLeft,out var refLeftTarget) && TryGetReferenceProxyInternal(proxy, impRight, out var refRightTarget))
                    {
                        var query = Ubikl.Query.CreateTemporaryInstance(this.Environment, targetMetaClass);

                        query.AddSearchCriterion<Guid>(strLeftUID, -1, refLeftTarget.UID, Ubikl.QuerySearchItemOperator.Equals);
                        query.AddSearchCriterion<Guid>(strRightUID, -1, refRightTarget.UID, Ubikl.QuerySearchItemOperator.Equals);
                        return EvalQuery(query, out target);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the proxy referenced through importInfo's property and returns that proxy's
        /// target. When the stored reference succeeds but yields no proxy, the proxy is looked up
        /// from the imported key value instead. If the stored-reference call itself fails, there is
        /// no fallback.
        /// </summary>
        private bool TryGetReferenceProxyInternal(Proxy proxy, ProxyPropertyImportInformation importInfo,out Ubikl.BaseClass target)
        {

            Proxy referenceProxy = null;
            target = null;
            if (proxy != null && importInfo != null && importInfo.MetaProperty != null && proxy.TryGetReferencedProxy(importInfo.MetaProperty.Name, true, out referenceProxy, out var _, true))
            {
                if (referenceProxy == null)
                {
                    referenceProxy = InternalFindReferencedProxy(proxy, importInfo);
                }
                if (referenceProxy != null)
                {
                    target = referenceProxy.Target;
                }
                // A referenced proxy that has no target still counts as a failure.
                return target != null;
            }
            return false;

        }
                                
        /// <summary>
        /// Decides for time-based conflict handling whether a target value counts as changed since
        /// the interface's last timestamp. Without support for that handling it returns false.
        /// Proxy.Target must not be null, because it is read directly.
        /// </summary>
        protected virtual bool IsBidirictionalOutDated(Proxy proxy, ProxyPropertyImportInformation importInfo, DateTime? interfaceTimeStamp,  bool biDirectionalOutdated, Ubikl.BaseProperty ubikleProperty)
        {
            if (!proxy.SupportTimeBasedConflictManagement())
            {
                return false;
            }
            //wenn das Zielitem existiert und es aktualisiert werden darf
            if (proxy.Target.IsNewInstance == false)
            {
                // Only the two bidirectional update modes are checked against time. Any other mode
                // returns the incoming flag unchanged.
                if (importInfo.UpdateMode == ProxyUpdateModes.BiDirectional || importInfo.UpdateMode == ProxyUpdateModes.BiDirectional_MasterInCaseOfConflict)
                {
                //Wert in Ubikle in diesem Fall nur updaten, wenn das Feld nach dem letzten Import des Proxys geändert wurde                                        
                if (ubikleProperty != null)
                        {
                        // Example: the interface timestamp is 10:00 and the property UTS is 10:05,
                        // so the result is true. With no interface timestamp the result is also
                        // true.
                        biDirectionalOutdated = (!interfaceTimeStamp.HasValue) || ubikleProperty.UTS > interfaceTimeStamp;                            
                }
            }
            }
            return biDirectionalOutdated;
        }


        /// <summary>
        /// Synchronizes the proxies value and ubikles value
        /// It is checked if the value shall updated dependig on value update configuration AND stamping           
        /// </summary>
        /// <param name="proxy">The synchronized proxy</param>
        /// <param name="importInfo">within referencing info</param>
        /// <param name="updateProxyToCyvivex"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        private bool SyncProxyAndTargetValue<TProxy,TCyvivex>(Proxy proxy, ProxyPropertyImportInformation importInfo, bool updateProxyToCyvivex, out ProxyValueErrorCode errorCode)
        {
            // Starting with UnknownProxyObject means each early return below reports that code.
            // TProxy is the proxy-side value type and TCyvivex the target-side type; the sync
            // methods receive both.
            errorCode = ProxyValueErrorCode.UnknownProxyObject;

            if (proxy == null)
            {
                return false;
            }

            if (proxy.Target == null)
            {
                return false;
            }

            if (importInfo == null)
            {
                return false;
            }


            // The direction flag chooses between copying proxy to target and target to proxy.
            // SyncProxyToTargetValue and SyncTargetValueToProxy set the final error code.
            if (updateProxyToCyvivex)
            {

                return SyncProxyToTargetValue<TProxy, TCyvivex>(proxy, importInfo, out errorCode);                
            }
            else
            {

                return SyncTargetValueToProxy<TProxy, TCyvivex>(proxy, importInfo, out errorCode);                
            }
        }

        private bool SyncProxyAndTargetValue<T>(Proxy proxy, ProxyPropertyImportInformation importInfo, bool updateProxyToCyvivex, out ProxyValueErrorCode errorCode)
        {
            // Second dispatch step, by the proxy meta property's type; the caller has already
            // fixed T from the target property type. IID, String and Url all use string, and Guid
            // uses the nullable Guid? so that an empty value can be held.
            switch (importInfo.MetaProperty.PropertyType)
            {
                case Ubikl.PropertyTypes.Boolean:
                    return SyncProxyAndTargetValue<bool, T>(proxy, importInfo, updateProxyToCyvivex, out errorCode);

                case Ubikl.PropertyTypes.IID:
                case Ubikl.PropertyTypes.String:
                case Ubikl.PropertyTypes.Url:
                    return SyncProxyAndTargetValue<string, T>(proxy, importInfo, updateProxyToCyvivex, out errorCode);                    
                case Ubikl.PropertyTypes.Integer:
                    return SyncProxyAndTargetValue<int, T>(proxy, importInfo, updateProxyToCyvivex, out errorCode);                    
                case Ubikl.PropertyTypes.Double:
                    return SyncProxyAndTargetValue<double, T>(proxy, importInfo, updateProxyToCyvivex, out errorCode);                    
                case Ubikl.PropertyTypes.DateTime:
                    return SyncProxyAndTargetValue<DateTime, T>(proxy, importInfo, updateProxyToCyvivex, out errorCode);
                case Ubikl.PropertyTypes.Guid:
                    return SyncProxyAndTargetValue<Guid?, T>(proxy, importInfo, updateProxyToCyvivex, out errorCode);
                case Ubikl.PropertyTypes.GeoInformation:
                    return SyncProxyAndTargetValue<Ubikl.GeoInformation, T>(proxy, importInfo, updateProxyToCyvivex, out errorCode);
                case Ubikl.PropertyTypes.Schema:
                case Ubikl.PropertyTypes.Undefined:
                // Proxy-side types without a mapping, including Text, return true with
                // NotSupportedPropertyType. They are reported per property but never make the
                // overall sync fail.
                default:
                    errorCode = ProxyValueErrorCode.NotSupportedPropertyType;
                    return true;

            }
       }

        protected virtual bool SyncProxyAndTargetData(Proxy proxy, MetaProxy metaProxy, bool updateProxyToCyvivex, out IEnumerable<ProxySyncValueInformation> valueInformation)
        {
            // Copies every import property in the given direction and records one result entry per
            // property, including skipped ones. The return value is true only when every
            // dispatched copy succeeded. A missing proxy, target, target meta class or meta proxy
            // gives false and an empty list.
            valueInformation = new List<ProxySyncValueInformation>();
            if (proxy != null && proxy.Target != null && proxy.Target.MetaClass != null && metaProxy != null)
            {
                bool successfull = true;
                var importInfos = metaProxy.ProxyImportInformation();

                if (importInfos != null)
                {
                    foreach (var item in importInfos)
                    {
                        var syncInformation = new ProxySyncValueInformation(item);
                        var valueError = ProxyValueErrorCode.NoError;
                        // UpdateAllowed decides per property and direction; refused properties are
                        // recorded with UpdateNotAllowed instead of being copied.
                        if (item.UpdateAllowed(updateProxyToCyvivex))
                        {
                            // Set before the switch so that target types without a branch keep
                            // NotSupportedPropertyType. Those types do not change the overall
                            // result.
                            valueError = ProxyValueErrorCode.NotSupportedPropertyType;                            
                            // Dispatch on the target-side type. Text is accepted here as string,
                            // but on the proxy side it falls to the unsupported branch of the
                            // inner dispatch.
                            switch (item.TargetPropertyType)
                            {
                                case Ubikl.PropertyTypes.Boolean:
                                    successfull &= SyncProxyAndTargetValue<bool>(proxy, item, updateProxyToCyvivex, out valueError);
                                    break;                                
                                case Ubikl.PropertyTypes.IID:
                                case Ubikl.PropertyTypes.String:
                                case Ubikl.PropertyTypes.Url:                                    
                                case Ubikl.PropertyTypes.Text:
                                    successfull &= SyncProxyAndTargetValue<string>(proxy, item, updateProxyToCyvivex, out valueError);
                                    break;
                                case Ubikl.PropertyTypes.Integer:
                                    successfull &= SyncProxyAndTargetValue<int>(proxy, item, updateProxyToCyvivex, out valueError);
                                    break;
                                case Ubikl.PropertyTypes.Double:
                                    successfull &= SyncProxyAndTargetValue<double>(proxy, item, updateProxyToCyvivex, out valueError);
                                    break;
                                case Ubikl.PropertyTypes.DateTime:
                                    successfull &= SyncProxyAndTargetValue<DateTime>(proxy, item, updateProxyToCyvivex, out valueError);
                                    break;
                                case Ubikl.PropertyTypes.Guid:
                                    successfull &= SyncProxyAndTargetValue<Guid?>(proxy, item, updateProxyToCyvivex, out valueError);
                                    break;
                                case Ubikl.PropertyTypes.GeoInformation:
                                    successfull &= SyncProxyAndTargetValue< Ubikl.GeoInformation>(proxy, item, updateProxyToCyvivex, out valueError);
                                    break;
                                case Ubikl.PropertyTypes.Schema:
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            valueError = ProxyValueErrorCode.UpdateNotAllowed;
                        }
                        // valueInformation was created as a List just above, so the cast used to
                        // append is valid.
                        syncInformation.ErrorCode = valueError;
                        ((List<ProxySyncValueInformation>)valueInformation).Add(syncInformation);
                    }
                }
                // With no import information at all, the method returns true and an empty list.
                return successfull;
            }

            return false;
        }



        /// <summary>
        /// Takes care of file synchronization
        /// </summary>
        /// <param name="docProxy"></param>
        /// <param name="updateProxyToCyvivex"></param>
        /// <returns></returns>
        protected virtual bool SyncProxyAndTargetDocument(DocumentProxy docProxy, bool updateProxyToCyvivex)
        {
            // Import direction: the document target is pointed at the proxy's import copy and
            // marked local, and the result is true whenever the target is a DocumentClass. Export
            // direction: the local file is hashed, and its content is copied to the export
            // location only when the hash changed. Example: stored hash 17 and current hash 17
            // gives true and no copy.
            if(docProxy != null)
            {
                // A proxy whose target is not a DocumentClass gives false in both directions.
                var docTarget = docProxy.Target as Document.DocumentClass;
                if (docTarget != null)
                {
                    if (updateProxyToCyvivex)
                    {
                        docTarget.FullPath = docProxy.GetPathToImportCopy();
                        docTarget.IsLocalDoc = true;
                        return true;
                    }
                    else
                    {
                        // Export uses the target's local full path. An empty path is logged as a
                        // warning and gives false.
                        string absoluteLocalDocPath = docTarget.LocalFullPath;
                        if (!String.IsNullOrEmpty(absoluteLocalDocPath))
                        {
                            try
                            {
                                var fileInfo = new System.IO.FileInfo(absoluteLocalDocPath);
                                // A missing file gives false and logs nothing.
                                if (fileInfo.Exists)
                                {                                    
                                    //update to proxy
                                    var fileCode = 0;
                                    
                                    // The stream is closed before copying, so the same file is not
                                    // held open during the copy.
                                    using (var stream = System.IO.File.OpenRead(absoluteLocalDocPath))
                                    {
                                        fileCode = DocumentProxy.GetFileHashcode(stream);
                                    }
                                    //copy only if content has changed
                                    if (fileCode != docProxy.ExportFileHashcode)
                                    {
                                        // The export copy is named after the new hash, so the hash
                                        // is set first; an existing copy is overwritten, and the old
                                        // hash comes back when the copy fails. Copy errors are
                                        // caught and logged, and the method returns false.
                                        var oldFileCode = docProxy.ExportFileHashcode;
                                        docProxy.ExportFileHashcode = fileCode;
                                        var copied = false;
                                        try
                                        {
                                            copied = fileInfo.CopyTo(docProxy.GetPathToExportCopy(), true).Exists;
                                        }
                                        finally
                                        {
                                            if (!copied)
                                            {
                                                docProxy.ExportFileHashcode = oldFileCode;
                                            }
                                        }
                                        return copied;
                                    }
                                    //hash didn't change
                                    return true;                                    
                                }

                            }
                            catch (Exception e)
                            {
                                // Errors while hashing or copying are logged under code 6204, and
                                // the method returns false.
                                Ubikl.CYVIVEXKernel.LogException(6204, this, e);
                            }

                        }
                        else
                        {
                                // Reports both the target UID and the proxy UID so the missing
                                // local document can be traced.
                                Ubikl.CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22044, this, $"LOCALDOC could not be found for Target ({docProxy.Target.UID}) of proxy with uid: {docProxy.UID}");
                        }                        
                    }                    
                }
                
                
                
            }
            return false;
        }

        

        #region reference data handling

        /// <summary>
        /// Direct lookup used for Guid references. The imported value of the reference property is
        /// read as the referenced proxy's own UID and loaded by that UID. Other target property
        /// types, a missing value or an unknown UID give null.
        /// </summary>
        private Proxy FindDirectReferencedProxy(Proxy sourceProxy, ProxyPropertyImportInformation referenceInfo)
        {
            if (referenceInfo.TargetPropertyType == Ubikl.PropertyTypes.Guid)
            {
                if(sourceProxy.TryGetImportValue<Guid?>(referenceInfo.MetaProperty.Name, out var guid, out _) && guid.HasValue && TryLoadProxy(guid.Value, out var proxy))
                {
                    return proxy;
                }
            }
            return null;
        }


        /// <summary>
        /// Finds a referenced proxy from an imported key value. It reads the reference property's
        /// import value as T and builds a key named after the referenced meta proxy's first
        /// external key, then looks up exactly one matching proxy, unsaved ones included. Example:
        /// keys [Code, Region] and value "A7" search Code = "A7".
        /// </summary>
        private Proxy FindReferencedProxy<T>(Proxy sourceProxy, ProxyPropertyImportInformation referenceInfo)
        {
            Proxy refProxy = null;
            if(sourceProxy != null && referenceInfo != null)
            {
                var reference = referenceInfo.MetaProperty.MetaReference;
                // Only references whose target class is a MetaProxy can be resolved this way;
                // other targets give null.
                if (reference != null && reference.TargetMetaClass != null && reference.TargetMetaClass is MetaProxy)
                {
                    var refMp = (MetaProxy)reference.TargetMetaClass;
                    var referencedTargetExternalPKeys = refMp.ExternalPrimaryKeys();
                    if (referencedTargetExternalPKeys != null && referencedTargetExternalPKeys.Count > 0)
                    {
                        if (sourceProxy.TryGetImportValue<T>(referenceInfo.MetaProperty.Name, out var value, out _))
                        {
                            // Only the first external key is used, so a referenced meta proxy with
                            // composite keys is matched on its first key alone.
                            IExternalPrimaryKey pKey = new ExternalPrimaryKey<T>(referencedTargetExternalPKeys[0].Name, value);
                            
                            // The single-key overload includes unsaved items and needs exactly one
                            // match; an ambiguous match leaves the result null.
                            if (!TryLoadProxy(refMp, pKey, out refProxy))
                            {
                                refProxy = null;
                            }
                        }
                    }
                }
            }
            return refProxy;
        }

        /// <summary>
        /// Chooses the key type for the value lookup from the reference property's type. Guid first
        /// tries the value as a proxy UID, then as a key value. IID, Url, Schema and Undefined
        /// references are not resolved and give null.
        /// </summary>
        private Proxy InternalFindReferencedProxy(Proxy proxy, ProxyPropertyImportInformation importInfo)
        {
            Proxy refProxy = null;

            if (importInfo != null && importInfo.MetaProperty != null && proxy != null)
            {
                switch (importInfo.MetaProperty.PropertyType)
                {
                    case Ubikl.PropertyTypes.Boolean:
                        refProxy = FindReferencedProxy<bool>(proxy, importInfo);
                        break;
                    case Ubikl.PropertyTypes.String:
                        refProxy = FindReferencedProxy<string>(proxy, importInfo);
                        break;
                    case Ubikl.PropertyTypes.Integer:
                        refProxy = FindReferencedProxy<int>(proxy, importInfo);
                        break;
                    case Ubikl.PropertyTypes.Double:
                        refProxy = FindReferencedProxy<double>(proxy, importInfo);
                        break;
                    case Ubikl.PropertyTypes.DateTime:
                        refProxy = FindReferencedProxy<DateTime>(proxy, importInfo);
                        break;
                    // The direct UID lookup goes first, so a Guid that is both a proxy UID and a
                    // key value resolves to the proxy with that UID.
                    case Ubikl.PropertyTypes.Guid:
                        refProxy = FindDirectReferencedProxy(proxy, importInfo);
                        if (refProxy == null)
                        {
                            refProxy = FindReferencedProxy<Guid>(proxy, importInfo);
                        }
                        break;
                    case Ubikl.PropertyTypes.GeoInformation:
                        refProxy = FindReferencedProxy<Ubikl.GeoInformation>(proxy, importInfo);
                        break;
                    case Ubikl.PropertyTypes.IID:
                    case Ubikl.PropertyTypes.Url:
                    case Ubikl.PropertyTypes.Schema:
                    case Ubikl.PropertyTypes.Undefined:
                    default:
                        break;
                }
            }

            return refProxy;            
        }

        /// <summary>
        /// External value is written based on meta definition
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="importInfoItem"></param>
        /// <param name="cyvivexTarget"></param>
        private bool ExtractAndSetExternalPrimaryKeyValue<T>(Proxy proxy, ProxyPropertyImportInformation importInfoItem, Content.ContentClass cyvivexTarget, Proxy targetProxy, MetaProxy targetMetaproxy)
        {
            // Writes the referenced object's key value into the proxy's export column for the
            // reference property, stamped with the current time. It takes the value from the
            // referenced proxy's keys or, when there is no such proxy, from the target content as
            // the meta definition describes. Returns false when nothing was written.
            if(proxy != null && cyvivexTarget != null && importInfoItem != null)
            {
                if(targetProxy != null)
                {
                    //extension Proxy available => extension proxy contains the external primary keys
                    var externaPks = targetProxy.ExternalPrimaryKeys();
                    if(externaPks != null)
                    {
                        // The first key whose value is of type T is written, and keys of other
                        // types are skipped. Example: keys [Id=5 (int), Code="x"] with T=string
                        // write "x".
                        foreach (var item in externaPks)
                        {
                            if (item.Value is T)
                            {
                                return proxy.TrySetExportValue<T>(importInfoItem.MetaProperty.Name, (T)item.Value, DateTime.Now);
                            }
                            else if (item.Value == null)
                            {
                                T val = default(T);
                                // A null key value is written only when T can hold null. Example:
                                // T=string writes null, while T=int skips the key and tries the
                                // next one.
                                if (val == null)
                                {
                                    return proxy.TrySetExportValue<T>(importInfoItem.MetaProperty.Name, val, DateTime.Now);
                                }                                    
                            }
                        }
                    }
                }
                else
                {
                    //extension proxy is not available => use the information from the meta definition                
                    var externaPks = targetMetaproxy.ExternalPrimaryKeys();
                    if(externaPks != null)
                    {
                        foreach(var pkInfo in externaPks)
                        {
                            // The import information list is fetched again for every key, and the
                            // first key whose target value reads as T is the one written.
                            var proxyImportInfos = targetMetaproxy.ProxyImportInformation();
                            if(proxyImportInfos != null)
                            {
                                foreach (var internaPkInfo in proxyImportInfos)
                                {
                                    if(internaPkInfo.MetaProperty.Name == pkInfo.Name)
                                    {
                                        //try get external value
                                        if(cyvivexTarget.TryGetValue<T>(internaPkInfo.TargetPropertyname, internaPkInfo.TargetIndex, out var extValue))
                                        {
                                            // The value read from the referenced content at the
                                            // mapped property and index goes to the export column
                                            // with the current time.
                                            return proxy.TrySetExportValue<T>(importInfoItem.MetaProperty.Name, extValue, DateTime.Now);
                                        }
                                        
                                    }
                                }
                            } 
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        public virtual bool WriteCyvivexReferencesToProxy(Proxy proxy, MetaProxy metaProxy)
        {
            // The flag is reset to true for every reference that resolves to content, and the
            // returned value combines the results of all such references.
            bool isSream = true;
            // Collects the results of earlier references; the final return also combines the last
            // reference's flag.
            bool allReferencesSet = true;

            // Without a target there is nothing to read links from, so the method returns true and
            // changes nothing.
            if (proxy != null && metaProxy != null && proxy.Target != null)
            {
                foreach (var referencingInfo in metaProxy.ProxyImportInformation())
                {
                    //not nessesary for simple data proxies
                    if (referencingInfo.ImportAsReference && referencingInfo.MetaProperty != null && referencingInfo.MetaProperty.MetaReference != null && referencingInfo.MetaProperty.MetaReference.TargetMetaClass != null)
                    {
                        // Reads the object linked to the target through the reference's target
                        // property. Only content objects whose reference points to a MetaProxy are
                        // processed.
                        var cyvivexTargetValue = proxy.Target.GetLinkedObject(referencingInfo.TargetPropertyname);
                        if (cyvivexTargetValue != null && cyvivexTargetValue is Content.ContentClass && referencingInfo.MetaProperty.MetaReference.TargetMetaClass is MetaProxy)
                        {
                            var metaProxyTargetType = (MetaProxy)referencingInfo.MetaProperty.MetaReference.TargetMetaClass;
                            //try to load corresponding proxyRepresentation
                            allReferencesSet &= isSream;
                            // Example: reference A fails and reference B succeeds. When B starts,
                            // allReferencesSet becomes false, so the result is false.
                            isSream = true;
                            Proxy refProxy = null;
                            // The proxy for the linked content is found through its import-target
                            // UID. When none exists, no reference is set and the key value is
                            // still written from the meta definition below.
                            if(TryLoadProxy(metaProxyTargetType, (Content.ContentClass)cyvivexTargetValue, out refProxy))
                            {
                                //set reference
                                isSream = proxy.TrySetReferencedProxy(referencingInfo.MetaProperty.Name, false, refProxy);
                            }

                            //set value of proxies pkey
                            if (isSream)
                            {
                                // Key values are written only for the listed simple types. Other
                                // types, Text among them, leave the flag as the reference step set
                                // it.
                                switch (referencingInfo.MetaProperty.PropertyType)
                                {
                                    //just supported for simple referenced meta properties
                                    case Ubikl.PropertyTypes.Boolean:
                                        isSream &= ExtractAndSetExternalPrimaryKeyValue<bool>(proxy, referencingInfo, (Content.ContentClass)cyvivexTargetValue, refProxy, metaProxyTargetType);
                                        break;
                                    case Ubikl.PropertyTypes.String:
                                        isSream &= ExtractAndSetExternalPrimaryKeyValue<string>(proxy, referencingInfo, (Content.ContentClass)cyvivexTargetValue,refProxy, metaProxyTargetType);
                                        break;
                                    case Ubikl.PropertyTypes.Integer:                                        
                                        isSream &= ExtractAndSetExternalPrimaryKeyValue<int>(proxy, referencingInfo, (Content.ContentClass)cyvivexTargetValue, refProxy, metaProxyTargetType);
                                        break;
                                    case Ubikl.PropertyTypes.Double:                                        
                                        isSream &= ExtractAndSetExternalPrimaryKeyValue<double>(proxy, referencingInfo, (Content.ContentClass)cyvivexTargetValue, refProxy, metaProxyTargetType);
                                        break;
                                    case Ubikl.PropertyTypes.DateTime:                                        
                                        isSream &= ExtractAndSetExternalPrimaryKeyValue<DateTime>(proxy, referencingInfo, (Content.ContentClass)cyvivexTargetValue, refProxy, metaProxyTargetType);
                                        break;
                                    case Ubikl.PropertyTypes.Guid:                                        
                                        isSream &= ExtractAndSetExternalPrimaryKeyValue<Guid?>(proxy, referencingInfo, (Content.ContentClass)cyvivexTargetValue, refProxy, metaProxyTargetType);
                                        break;                                    
                                    case Ubikl.PropertyTypes.GeoInformation:                                        
                                        isSream &= ExtractAndSetExternalPrimaryKeyValue<Ubikl.GeoInformation>(proxy, referencingInfo, (Content.ContentClass)cyvivexTargetValue, refProxy, metaProxyTargetType);
                                        break;
                                    case Ubikl.PropertyTypes.IID:
                                    case Ubikl.PropertyTypes.Url:
                                    case Ubikl.PropertyTypes.Schema:
                                    case Ubikl.PropertyTypes.Undefined:
                                    default:
                                        break;
                                }
                            }

                        }
                    }
                }
            }

            return allReferencesSet && isSream;
        }

        #region proxies referring to proxy

        /// <summary>
        /// Returns, and caches per meta proxy UID, every (meta property, meta proxy) pair that
        /// references metaProxy. It walks references to the meta class, then the meta properties
        /// using them, then the meta classes using those properties, and keeps only MetaProxy
        /// classes. The cached list instance itself is handed to callers. A null meta proxy gives
        /// an empty, uncached list.
        /// </summary>
        private List<RefItem> EvaluateReferencesToMetaProxy(MetaProxy metaProxy)
        {
            List<RefItem> items = new List<RefItem>();

            if (metaProxy != null)
            {
                // The whole computation runs under the lock, so a second caller waits instead of
                // building the same entry twice.
                lock (m_cacheLock)
                {
                    // TryGetValue overwrites the initial list, and a miss leaves it null; the
                    // assignment right after replaces it.
                    if (!m_refsForMetaProxyCache.TryGetValue(metaProxy.UID, out items))
                    {
                        items = new List<RefItem>();
                        var refs = Ubikl.Reference.ReferencesToMetaClass(Environment, metaProxy);
                        if (refs != null)
                        {
                            foreach (var item in refs)
                            {
                                var metaProperties = item.UsedByMetaProperties();
                                if (metaProperties != null)
                                {
                                    foreach (var mp in metaProperties)
                                    {
                                        var metaClasses = mp.UsedByMetaClasses();
                                        if (metaClasses != null)
                                        {
                                            foreach (var mc in metaClasses)
                                            {
                                                if (mc is MetaProxy)
                                                {
                                                    // A meta proxy that uses the same property through
                                                    // several references is added once per reference.
                                                    items.Add(new RefItem(mp, (MetaProxy)mc));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //evaluate referring meta proxies

                        m_refsForMetaProxyCache.Add(metaProxy.UID, items);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Gathers referencing proxies from every meta proxy found in the cached reference pairs,
        /// then merges the groups per meta property. Each pair's meta proxy is searched across all
        /// of its reference properties, so a meta proxy listed in several pairs is searched several
        /// times; the merge removes the duplicates.
        /// </summary>
        internal virtual List<ReferencingProxyInformation> ProxiesReferingToProxy(Proxy proxy, MetaProxy metaProxy, bool importReferences)
        {
            var result = new List<ReferencingProxyInformation>();

            //evaluate referring meta proxies
            List<RefItem> items = new List<RefItem>();

            if(metaProxy != null)
            {
                items = EvaluateReferencesToMetaProxy(metaProxy);
            }

            // With a null meta proxy the list is empty and the result is empty.
            foreach (var item in items)
            {
                result.AddRange(InternalLoadReferencingProxies(item.MetaProxy, proxy, importReferences));
            }

            return MakeReferencingProxyInformationListUnique(result);
        }

        /// <summary>
        /// Merges entries that share a meta property UID into one entry holding the union of their
        /// proxies. AddRangeUnique drops proxies already present. The ImportInformation of the
        /// first entry seen for a UID is kept.
        /// </summary>
        private List<ReferencingProxyInformation> MakeReferencingProxyInformationListUnique(List<ReferencingProxyInformation> originList)
        {
            var result = new Dictionary<Guid, ReferencingProxyInformation>();

            foreach (var item in originList)
            {
                ReferencingProxyInformation refInfo;
                if (!result.TryGetValue(item.ImportInformation.MetaProperty.UID, out refInfo))
                {
                    refInfo = new ReferencingProxyInformation() { Proxies = new Ubikl.CYVIVEXClassList<Proxy>(), ImportInformation = item.ImportInformation };
                    result.Add(item.ImportInformation.MetaProperty.UID, refInfo);
                }
                refInfo.Proxies.AddRangeUnique(item.Proxies);
            }

            return result.Values.ToList();
        }



        // firstlevel - key Update, simplereferenced properties via JoinKeys
        // groupType subtype Text, Password, Date, Number mit value          
        internal virtual Ubikl.CYVIVEXClassList<Proxy> ForwardPKValueToReferingProxies<TProxy>(Proxy targetProxy, TProxy pkValue, DateTime? timestamp)
        {
            // Pushes a new key value of targetProxy to every proxy that references it. For each
            // cached pair, the referencing objects of that meta proxy are checked, and where the
            // reference property resolves to targetProxy the value is written as an import and/or
            // export value. Exceptions are logged with code -1 and not rethrown.
            var result = new Ubikl.CYVIVEXClassList<Proxy>();
            try
            {
                if(targetProxy != null && targetProxy.MetaClass != null && targetProxy.MetaClass is MetaProxy)
                {
                    var metaProxiesReferingToTargetProxy = EvaluateReferencesToMetaProxy((MetaProxy)targetProxy.MetaClass);
                    
                    if(metaProxiesReferingToTargetProxy != null)
                    {

                        foreach (var item in metaProxiesReferingToTargetProxy)
                        {
                            // The referencing objects are limited to those of the pair's meta
                            // proxy; objects that are not Proxy instances are skipped.
                            var referingProxies = targetProxy.ReferencedByObjects(item.MetaProxy);
                            foreach (var refProxy in referingProxies)
                            {
                                if (refProxy is Proxy)
                                {
                                    // The import side and the export side are checked
                                    // independently, so one source proxy can receive the value in
                                    // both columns.
                                    var sourceProxy = (Proxy)refProxy;
                                    
                                    // Without a given timestamp each source proxy is stamped with
                                    // its own current time, so stamps can differ slightly within
                                    // one call.
                                    var ts = DateTime.Now;
                                    if (timestamp != null)
                                    {
                                        ts = (DateTime)timestamp;
                                    }

                                    //referenced proxy lookup
                                    if (sourceProxy.TryGetReferencedProxy(item.MetaProperty.Name,true,out var refP,out var _,true) && refP != null && refP.Equals(targetProxy))
                                    {                                        
                                        //check if import target value of proxy needs update                                         
                                        sourceProxy.TrySetImportValue<TProxy>(item.MetaProperty.Name, pkValue, ts);
                                    }
                                    // The export value is written only when the export-side
                                    // reference resolves to the same targetProxy, compared with
                                    // Equals.
                                    if (sourceProxy.TryGetReferencedProxy(item.MetaProperty.Name,false,out refP,out var _,true) && refP != null && refP.Equals(targetProxy))
                                    {                                        
                                        //check if export target value of proxy needs update 
                                        sourceProxy.TrySetExportValue<TProxy>(item.MetaProperty.Name, pkValue, ts);
                                    }                           
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {

                Ubikl.CYVIVEXKernel.LogException(-1, this, e);
            }
            return result;
        }
        #endregion

        #region Synchronization

        /// <summary>
        /// Updates the ubikle from its interface. This functions never alters the Export data, to avoid cyclic changes
        /// </summary>
        /// <param name="proxy">The Proxy which shall be updated to the target ubikle</param>
        /// <returns>If successfull, otherwise false</returns>
        public virtual ProxyUpdateInformation UpdateProxyToCyvivex(Proxy proxy)
        {
            // Applies a queued proxy's values to its target. It deletes the target when the
            // interface reported a deletion, otherwise it finds or creates the target and syncs
            // data and documents. An import status is always stamped at the end. A proxy that is
            // not queued is left unchanged, reported as NotQueued and stamped Error, because the
            // error code outranks the conflict flag.
            var pui = new ProxyUpdateInformation(proxy);
            bool needsToBeQueued = false;

            if (proxy != null && proxy.MetaClass != null && proxy.MetaClass is MetaProxy)
            {
                Ubikl.CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 103011, "About to write the following proxies to ubikles: " + proxy.ID, this);

               
                //update only proxies which needs an update
                if (proxy.ImportStatus == ProxyImportStatus.QueuedForImport)
                {
                    //Check Simple or complex proxy meta class
                    if(((MetaProxy)proxy.MetaClass).TargetType != null)
                    {
                        // A reported deletion succeeds only when a target exists and its Delete
                        // returns true; values are not synced in this case.
                        if (proxy.ImportDeleted)
                        {
                            if(proxy.Target != null && proxy.Target.Delete())
                            {
                                pui.InterfaceDeleted = true;
                                pui.Successfull = true;
                            }
                            else
                            {
                                pui.ErrorCode = ProxyUpdateErrorCode.TargetInstanceDeletionFailed;
                            }
                        }
                        else
                        {
                            bool isStream = true;
                            //Probably new proxy which was imported from interface that does not contain the pKey -> it attempts to find the target instance
                            if (proxy.Target == null)
                            {
                                // A proxy without a target is matched to an existing instance by
                                // keys or relation ends. Only when nothing is found is a new
                                // target instance created.
                                if (!TryFindProxyTarget(proxy, out var target))
                                //create target
                                {
                                    proxy.CreateNewTargetInstance();
                                }
                                else
                                {
                                    proxy.Target = target;
                                }

                            }

                            //Proxies which are writeable in any way                        
                            if (proxy.Target != null)
                            {
                                #region data synchronization
                                //Synchronization of remaining values

                                isStream &= SyncProxyAndTargetData(proxy, (MetaProxy)proxy.MetaClass, true, out var syncInfo);
                                #endregion

                                #region document synchronization
                                //synchronization of document (changes in a separate routine to enhance extensibility)
                                if (proxy is DocumentProxy)
                                {
                                    // Document proxies also take over the import copy path; both
                                    // results are combined into one success flag.
                                    isStream &= SyncProxyAndTargetDocument((DocumentProxy)proxy, true);
                                }
                                #endregion


                                // The hash is taken after syncing, and stored as IMPORT_HASH only
                                // when every step succeeded. A failed sync keeps the previous
                                // hash.
                                var cs = proxy.ImportTargetHashCode();
                                pui.Successfull = isStream;
                                pui.DetailValueInformation = syncInfo;

                                //handle errors
                                if (!isStream)
                                {
                                    pui.ErrorCode = ProxyUpdateErrorCode.SyncProxyAndTargetDataFailed;
                                }
                                else
                                {
                                    proxy.IMPORT_HASH = cs;
                                }
                            }
                            else
                            {
                                // Reached when CreateNewTargetInstance left the proxy without a
                                // target.
                                pui.Successfull = false;
                                pui.ErrorCode = ProxyUpdateErrorCode.TargetInstanceCreationFailed;
                            }
                        }
                    }
                    else
                    {
                        pui.ErrorCode = ProxyUpdateErrorCode.UnknownTargetType;    
                    }
                    
                }
                else
                {
                    needsToBeQueued = true;
                    pui.ErrorCode = ProxyUpdateErrorCode.NotQueued;
                }
            }
            else
            {
                pui.ErrorCode = ProxyUpdateErrorCode.UnknownProxyType;    
            }

            // A null proxy still gets a result object and a log entry; SetImportCompletedStatus
            // then returns Undefined.
            pui.Status = SetImportCompletedStatus(proxy, needsToBeQueued, pui.ErrorCode != ProxyUpdateErrorCode.NoError);
            LogUpdateProxyToCyvivex(pui, MethodBase.GetCurrentMethod());
            
            return pui;
        }

        /// <summary>
        /// Builds one debug entry: proxy ID and creation time, target ID, success and error code,
        /// then one line per property result with the error code's description. Missing instances
        /// print as "null" or "none". A null result logs nothing.
        /// </summary>
        private void LogUpdateProxyToCyvivex(ProxyUpdateInformationBase result, MethodBase method)
        {
            if (result != null)
            {
                var proxyId = result.ProxyInstance != null ? result.ProxyInstance.ID : "null";
                var proxyCts = result.ProxyInstance != null ? result.ProxyInstance.CreationTimeStamp.ToString() : "none";
                var ubiklId = result.CyvivexInstance != null ? result.CyvivexInstance.ID : "null";
                var sb = new System.Text.StringBuilder();
                sb.Append("pui.ProxyInstance.ID " + proxyId + " with CTS " + proxyCts + System.Environment.NewLine);
                sb.Append("pui.CyvivexInstance.ID " + ubiklId + System.Environment.NewLine);
                sb.Append($"Successfull: {result.Successfull} - Errorcode: {result.ErrorCode}{System.Environment.NewLine}");
                if (result.DetailValueInformation != null)
                {
                    foreach (var item in result.DetailValueInformation)
                    {
                        if (item.ProxyMetaProperty != null)
                        {
                            sb.Append($"\tProperty {item.ProxyMetaProperty.Name}, ErrorCode: {Ubikl.EnumExtension.GetEnumDescription(item.ErrorCode)} ({item.ErrorCode}){System.Environment.NewLine}");
                        }
                    }
                }
                Ubikl.CYVIVEXKernel.LogDebugOutput(method, 103013, sb.ToString() + System.Environment.NewLine + System.Environment.NewLine, this);
            }
        }


        /// <summary>
        /// Updates the ubikles from its proxy. This functions never alters the Export data, to avoid cyclic changes
        /// </summary>
        /// <param name="proxies">The Proxies which shall be updated to the target ubikle</param>
        /// <returns>A list of update information object that bundle the results of the update operation</returns>
        public virtual List<ProxyUpdateInformation> UpdateProxyToCyvivex(Ubikl.CYVIVEXClassList<Proxy> proxies)
        {
            // One result per proxy, in list order, each from the single-proxy import; a null list
            // gives an empty result.
            var result = new List<ProxyUpdateInformation>();

            if (proxies != null)
            {
                foreach (var item in proxies)
                {
                    result.Add(UpdateProxyToCyvivex(item));
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the interfaces of the given proxy based on its target. This function stamps the updated fields and marks the tupel to be updated
        /// </summary>
        /// <param name="proxy">The Proxy which shall be updated from its target ubikle</param>
        /// <returns>If successfull, otherwise false</returns>
        public virtual ProxyExportInformation UpdateCyvivexToProxy(Proxy proxy)
        {

            // Copies a queued proxy's target values back to the proxy. It syncs data and
            // documents, optionally writes reference keys, stores the export hash and stamps an
            // export status. A proxy that lost its target is marked export-deleted once it has
            // been exported before; otherwise it is reported NoTargetInstanceAvailable.
            var pei = new ProxyExportInformation(proxy);
            bool needsToBeQueued = false;

            if (proxy != null && proxy.MetaClass != null && proxy.MetaClass is MetaProxy)
            {



                Ubikl.CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 103011, "About to update the following proxy: " + proxy.ID + " (Ubiqule => Proxy)", this);

                if (proxy.Target != null)
                {
                    //update only proxies which needs an update
                    if (proxy.ExportStatus == ProxyExportStatus.QueuedForExport)
                    {
                        IEnumerable<ProxySyncValueInformation> syncInfo = null;
                        // false selects the target-to-proxy direction for every property.
                        bool syncDataSuccessful = SyncProxyAndTargetData(proxy, (MetaProxy)proxy.MetaClass, false, out syncInfo);
                        //Syncronzation of documents proxies
                        if (proxy is DocumentProxy)
                        {
                            // Copies the local document to the export location when its content
                            // hash changed.
                            syncDataSuccessful &= SyncProxyAndTargetDocument((DocumentProxy)proxy, false);
                        }

                        //Conditional update of references to the proxy's export tupel
                        bool syncExportReferences = true;
                        // Reference keys are written only when the proxy asks for linkage on
                        // export.
                        if (proxy.SetLinkageWhenExporting())
                        {
                            syncExportReferences = WriteCyvivexReferencesToProxy(proxy, (MetaProxy)proxy.MetaClass);
                        }
                        // The hash is taken after references are written, so it covers the
                        // reference keys as well.
                        var cs = proxy.CalculateExportTargetHashCode();

                        pei.Successfull = syncDataSuccessful && syncExportReferences;
                        pei.DetailValueInformation = syncInfo;

                        //handle errors
                        if (!syncDataSuccessful)
                        {
                            // A data or document failure keeps the old EXPORT_HASH and reports the
                            // data error even if references succeeded.
                            pei.ErrorCode = ProxyUpdateErrorCode.SyncProxyAndTargetDataFailed;
                        }
                        else
                        {
                            // The export hash is stored whenever data sync succeeded, even if
                            // writing references then failed and is reported below.
                            proxy.EXPORT_HASH = cs;
                            if (!syncExportReferences)
                            {
                                pei.ErrorCode = ProxyUpdateErrorCode.SyncProxyAndTargetReferencesFailed;
                            }
                        }                        
                    }
                    else
                    {
                        pei.ErrorCode = ProxyUpdateErrorCode.NotQueued;
                        needsToBeQueued = true;
                    }
                }
                else
                {
                    if (proxy.ExportedOnce())
                    {
                        // Reported as an interface deletion with success, so the removed target
                        // can be propagated as a delete.
                        proxy.MarkExportDeleted();
                        pei.InterfaceDeleted = true;
                        pei.Successfull = true;
                    }
                    else
                    {
                        pei.ErrorCode = ProxyUpdateErrorCode.NoTargetInstanceAvailable;
                        needsToBeQueued = true;
                    }

                }
            }
            else
            {
                pei.ErrorCode = ProxyUpdateErrorCode.UnknownProxyType;    
            }

            // Success goes through the status rules below. A proxy that was not queued, or had no
            // target, passes both conflict and error, and the error wins.
            pei.Status = SetExportCompletedStatus(proxy, needsToBeQueued, pei.ErrorCode != ProxyUpdateErrorCode.NoError);
            LogUpdateProxyToCyvivex(pei, MethodBase.GetCurrentMethod());

            return pei;
        }

        /// <summary>
        /// Updates the proxies based on the utemps object
        /// </summary>
        /// <param name="proxies">The Proxies which shall be updated to the target ubikle</param>
        /// <returns>A list of update information object that bundle the results of the update operation</returns>
        public virtual List<ProxyExportInformation> UpdateCyvivexToProxy(Ubikl.CYVIVEXClassList<Proxy> proxies)
        {
            var result = new List<ProxyExportInformation>();

            if (proxies != null)
            {
                foreach (var item in proxies)
                {
                    result.Add(UpdateCyvivexToProxy(item));
                }
            }
            return result;
        }
        #endregion

        #region Protocolling

        /// <summary>
        /// Computes and stamps the next export status. Error outranks conflict, and without either
        /// the status advances. Example: QueuedForExport becomes QueuedForExternalProcessing; the
        /// next call gives Handshaking while handshaking is active, otherwise Completed. If the
        /// proxy refuses the change, nothing is stamped and Undefined is returned.
        /// </summary>
        public virtual ProxyExportStatus SetExportCompletedStatus(Proxy proxy, bool conflict, bool error)
        {
            if (proxy != null)
            {
                ProxyExportStatus newStatus = ProxyExportStatus.Undefined;

                if (conflict)
                {
                    newStatus = ProxyExportStatus.Conflict;
                }
                // Checked after the conflict flag, so when both are set the status is Error.
                if (error)
                {
                    newStatus = ProxyExportStatus.Error;
                }


                if (newStatus == ProxyExportStatus.Undefined)
                {

                    // Any settled or queued state moves to external processing; Handshaking
                    // finishes as Completed.
                    switch (proxy.ExportStatus)
                    {
                        case ProxyExportStatus.Undefined:
                        case ProxyExportStatus.Completed:
                        case ProxyExportStatus.QueuedForExport:
                        case ProxyExportStatus.Conflict:
                        case ProxyExportStatus.Error:
                            newStatus = ProxyExportStatus.QueuedForExternalProcessing;
                            break;
                        case ProxyExportStatus.Handshaking:
                            newStatus = ProxyExportStatus.Completed;
                            break;
                        case ProxyExportStatus.QueuedForExternalProcessing:
                            if (proxy.HandshakingActive())
                            {
                                newStatus = ProxyExportStatus.Handshaking;
                            }
                            else
                            {
                                newStatus = ProxyExportStatus.Completed;
                            }
                            break;
                        default:
                            break;
                    }
                }
                // The proxy decides whether the transition is allowed; a refused change is
                // reported as Undefined.
                if (proxy.AllowStatusChange(newStatus))
                {
                    proxy.StampExportInformation(newStatus);
                    return newStatus;
                }

            }
            return ProxyExportStatus.Undefined;
        }

        /// <summary>
        /// Computes and stamps the next import status: Error over Conflict, otherwise Handshaking
        /// while handshaking is active, else ProxyUpdated. The computed status is returned even
        /// when the proxy refuses the change and nothing is stamped, which differs from the export
        /// variant.
        /// </summary>
        public virtual ProxyImportStatus SetImportCompletedStatus(Proxy proxy, bool conflict, bool error)
        {
            if (proxy != null)
            {
                ProxyImportStatus newStatus = ProxyImportStatus.Undefined;

                if (conflict)
                {
                    newStatus = ProxyImportStatus.Conflict;
                }
                if (error)
                {
                    newStatus = ProxyImportStatus.Error;
                }

                if (newStatus == ProxyImportStatus.Undefined)
                {
                    if (proxy.HandshakingActive())
                    {
                        newStatus = ProxyImportStatus.Handshaking;
                    }
                    else
                    {
                        newStatus = ProxyImportStatus.ProxyUpdated;
                    }
                }
                if (proxy.AllowStatusChange(newStatus))
                {
                    proxy.StampImportInformation(newStatus);
                }
                return newStatus;
            }

            return ProxyImportStatus.Undefined;
        }
        
        #endregion
        #region Protocolling


        /// <summary>
        /// Sets QueuedForExport on every proxy that allows it and continues past refusals. The
        /// result is false if any proxy refused or the sequence is null, and an empty sequence
        /// gives true.
        /// </summary>
        public virtual bool QueueForExport(IEnumerable<Proxy> proxies)
        {
            if (proxies != null)
            {
                bool result = true;
                foreach (var item in proxies)
                {
                    if (item.AllowStatusChange(ProxyExportStatus.QueuedForExport))
                    {
                        item.ExportStatus = ProxyExportStatus.QueuedForExport;
                    }
                    else
                    {
                        result = false;
                    }
                }
                return result;
            }
            return false;
        }

        /// <summary>
        /// Import counterpart: sets QueuedForImport wherever allowed and reports false if any proxy
        /// refused or the sequence is null.
        /// </summary>
        public virtual bool QueueForImport(IEnumerable<Proxy> proxies)
        {
            if (proxies != null)
            {
                bool result = true;
                foreach (var item in proxies)
                {
                    if (item.AllowStatusChange(ProxyImportStatus.QueuedForImport))
                    {
                        item.ImportStatus = ProxyImportStatus.QueuedForImport;
                    }
                    else
                    {
                        result = false;
                    }
                }
                return result;
            }
            return false;
        }
        #endregion
        #region ubikle manipulation        

        /// <summary>
        /// Ensures an export proxy exists for content whose meta class derives from the meta
        /// proxy's target type. It reuses a proxy already pointing at the content, otherwise finds
        /// or creates one by the content's key values. A found proxy without a target is linked to
        /// the content, and one with another target keeps it.
        /// </summary>
        public virtual bool TryRegisterCyvivexObjectForExport(Content.ContentClass cyvivexContent, MetaProxy metaProxy, out Proxy proxy)
        {
            proxy = null;
            // Content of an unrelated meta class, or a meta proxy without a target type, is
            // rejected before any lookup.
            if (metaProxy?.TargetType != null && cyvivexContent != null && cyvivexContent.MetaClass.IsDerivateOf(metaProxy.TargetType))
            {
                if (!TryLoadProxy(metaProxy, cyvivexContent, out proxy))
                {
                    proxy = FindOrPrepareProxyForTarget(metaProxy, cyvivexContent);
                    if (proxy != null && proxy.Target == null)
                    {
                        proxy.Target = cyvivexContent;
                    }
                }
                return proxy != null;

            }
            return false;
        }
        #endregion

        /// <summary>
        /// Returns a new transaction manager for the meta proxy on every call; nothing is cached or
        /// shared between calls.
        /// </summary>
        public virtual IProxyTransactionManager GetTransactionManager(MetaProxy metaProxy)
        {
            if(metaProxy == null)
            {
                throw new ArgumentNullException("MetaProxy must not be null!");
            }            
            return new ProxyTransactionManager(metaProxy);
        }
    }
}
