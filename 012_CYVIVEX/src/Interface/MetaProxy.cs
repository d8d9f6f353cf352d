/*
 * Describes a proxy meta class that links proxy properties to a target meta class and computes
 * import and export information for them. Proxy properties are found through the system
 * meta-proxy-property relation and held in a lazily built list; FullProxyImportInformation walks
 * the Inheritance chain to turn them into per-index import entries. Those entries feed the
 * import/export filters, the external primary key helpers and the virtual meta properties added by
 * LoadMetaProperties. Import entries and meta property lookups are cached, and the caches are
 * bypassed while Environment.MetaDataEditingEnabled() is true. ReloadTemporaryData clears the
 * property list and the virtual-property flag so both are rebuilt on next use.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Serilog;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public class MetaProxy : MetaClass
    {
        /// <summary>
        /// Lookup cache for GetMetaProperty, keyed by the name exactly as passed, so names that
        /// differ only in case get separate entries.
        /// </summary>
        private ConcurrentDictionary<string, MetaProperty> metapropertyCache;
        /// <summary>
        /// Proxy properties related directly to this proxy (not inherited); null means not built
        /// yet, and RelatedMetaProxyProperties builds it on demand.
        /// </summary>
        private List<MetaProxyPropertyInfo> m_proxyPropertyInfo;
        /// <summary>
        /// Set once the virtual proxy meta properties have been added, so LoadMetaProperties adds
        /// them only once until ReloadTemporaryData resets it.
        /// </summary>
        private bool m_metaProxyPropertiesLoaded;
        /// <summary>
        /// Import entries built with includeNotTargetedInformationItems false, kept apart from the
        /// other cache because that flag changes which entries exist.
        /// </summary>
        private List<ProxyPropertyImportInformation> m_proxyImportInfo_notIncluded_Cache;
        /// <summary>
        /// Import entries built with includeNotTargetedInformationItems true, which also hold
        /// properties that have no target property.
        /// </summary>
        private List<ProxyPropertyImportInformation> m_proxyImportInfo_included_Cache;
        /// <summary>
        /// Serializes the check-compute-add sequence in GetMetaProperty so concurrent callers do
        /// not each run InternalGetMetaProperty for the same name.
        /// </summary>
        private object metapropertyCacheLock = new object();

        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // Returns null when no environment is given.
            return environment?.GetSystemMetaClass(SystemObjects.METAPROXY);
        }
        protected override MetaClass DeliverMetaMetaClassInstance()
        {
            return Environment?.GetSystemMetaClass(SystemObjects.METAPROXY);
        }
        /// <summary>
        /// Each property can appear once per index in the underlying entries, so AddUnique
        /// collapses them into one item per proxy property.
        /// </summary>
        public virtual CYVIVEXClassList<MetaProxyProperty> ImportMetaProxyProperties()
        {
            CYVIVEXClassList<MetaProxyProperty> retVal = new CYVIVEXClassList<MetaProxyProperty>();
            foreach (var item in EvaluateMetaProxyProperties(true, false))
            {
                retVal.AddUnique(item.Item1);
            }
            return retVal;
        }
        public virtual CYVIVEXClassList<MetaProxyProperty> ExportMetaProxyProperties()
        {
            CYVIVEXClassList<MetaProxyProperty> retVal = new CYVIVEXClassList<MetaProxyProperty>();
            foreach (var item in EvaluateMetaProxyProperties(false, true))
            {
                retVal.AddUnique(item.Item1);
            }
            return retVal;
        }
        /// <summary>
        /// Unlike ImportMetaProxyProperties, keeps one tuple per import entry, so a property with
        /// several indexes can appear several times.
        /// </summary>
        public virtual List<Tuple<MetaProxyProperty, ProxyUpdateModes>> ImportPropertyInformation()
        {
            return EvaluateMetaProxyProperties(true, false);
        }
        public virtual List<Tuple<MetaProxyProperty, ProxyUpdateModes>> ExportPropertyInformation()
        {
            return EvaluateMetaProxyProperties(false, true);
        }
        /// <summary>
        /// Both bidirectional modes are always included; Client entries are added only for an
        /// import and Master entries only for an export. For example, a Master property is included
        /// when exportProperties is true and left out when only importProperties is true.
        /// Exceptions are logged and the entries collected so far are returned.
        /// </summary>
        private List<Tuple<MetaProxyProperty, ProxyUpdateModes>> EvaluateMetaProxyProperties(bool importProperties, bool exportProperties)
        {
            List<Tuple<MetaProxyProperty, ProxyUpdateModes>> retVal = new List<Tuple<MetaProxyProperty, ProxyUpdateModes>>();
            try
            {
                // Uses the untargeted-inclusive entries, so properties without a target property
                // are still considered.
                foreach (var item in FullProxyImportInformation(true))
                {
                    if (item.MetaProperty != null && item.MetaProperty is MetaProxyProperty)
                    {
                        bool exportThisProperty = item.UpdateMode == ProxyUpdateModes.BiDirectional ||
                            item.UpdateMode == ProxyUpdateModes.BiDirectional_MasterInCaseOfConflict;
                        if (!exportThisProperty)
                        {
                            exportThisProperty = (importProperties && item.UpdateMode == ProxyUpdateModes.Client) ||
                            (exportProperties && item.UpdateMode == ProxyUpdateModes.Master);
                        }
                        if (exportThisProperty)
                        {
                            retVal.Add(new Tuple<MetaProxyProperty, ProxyUpdateModes>((MetaProxyProperty)item.MetaProperty, item.UpdateMode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(700, this, ex);
            }
            return retVal;
        }
        /// <summary>
        /// Clearing the list makes RelatedMetaProxyProperties rebuild it from the relation, and
        /// resetting the flag lets LoadMetaProperties add the virtual proxy properties again.
        /// </summary>
        protected override void ReloadTemporaryData()
        {
            base.ReloadTemporaryData();
            lock (this)
            {
                m_proxyPropertyInfo = null;
            }
            m_metaProxyPropertiesLoaded = false;
        }
        public override bool IsAddRelationAllowed(Relationship relation, RelationalObject newChild)
        {
            // Relations other than the meta-proxy-property relation only need the base check; that
            // relation also requires the child to be a MetaProxyProperty that passes
            // AddMetaProxyPropertyAllowed.
            return (base.IsAddRelationAllowed(relation, newChild) && (!RelationIsMetaProxyPropertyRelation(relation) ||
                (newChild is MetaProxyProperty && AddMetaProxyPropertyAllowed((MetaProxyProperty)newChild))));
        }
        /// <summary>
        /// Rejects a null or not fully configured property and any name already used directly on
        /// this proxy, compared case-insensitively. An inherited property with the same name is
        /// accepted only if its PropertyType matches, so a derived proxy can redeclare a property
        /// without changing its type.
        /// </summary>
        public virtual bool AddMetaProxyPropertyAllowed(MetaProxyProperty mProperty)
        {
            if (mProperty == null || !mProperty.FullyConfigured)
            {
                CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), 22031, this, "Adding " + mProperty + " failed because MetaProxyProperty is not valid!");
                return false;
            }
            if (ContainsMetaProxyPropertyWithName(mProperty.Name))
            {
                CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), 22030, this, "Adding " + mProperty + " failed because there is already a MetaProxyProperty with the same name!");
                return false;
            }
            MetaProxyPropertyInfo existingMetaProperty = GetMetaProxyPropertyWithName(mProperty.Name, true);
            if (existingMetaProperty != null && existingMetaProperty.ProxyProperty.PropertyType != mProperty.PropertyType)
            {
                CYVIVEXKernel.LogWarning(MethodInfo.GetCurrentMethod(), 22029, this, "Adding " + mProperty + " failed because there is already an inhertited MetaProxyProperty with the same name but a different PropertyType!");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Appends the new property to the cached list so it stays in step with the relation
        /// without a full rebuild, then lets the base class finish handling the relation.
        /// </summary>
        internal override void InternalRelationAdded(Relationship relation, RelationalObject newChild)
        {
            if (newChild is MetaProxyProperty && RelationIsMetaProxyPropertyRelation(relation))
            {
                RelationData relationData = GetRelationDataObject(relation, newChild);
                MetaProxyPropertyInfo info = new MetaProxyPropertyInfo(Environment, (MetaProxyProperty)newChild, relationData);
                lock (this)
                {
                    m_proxyPropertyInfo.Add(info);
                }
            }

            base.InternalRelationAdded(relation, newChild);
        }

        #region MetaProxyProperty-Handling
        internal virtual bool ContainsMetaProxyPropertyWithName(string name, bool alsoInherited = false)
        {
            return GetMetaProxyPropertyWithName(name, alsoInherited) != null;
        }
        /// <summary>
        /// Name matching is case-insensitive through ToLowerInvariant, and a null or empty name
        /// returns null. With alsoInherited, each proxy from FullInheritanceHierarchy is searched
        /// for its own properties only, and the first match in that order wins.
        /// </summary>
        internal virtual MetaProxyPropertyInfo GetMetaProxyPropertyWithName(string name, bool alsoInherited = false)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if (alsoInherited)
                {
                    var Inheritances = FullInheritanceHierarchy().Convert<MetaProxy>();
                    foreach (var item in Inheritances)
                    {
                        var proxyProperty = item.GetMetaProxyPropertyWithName(name);
                        if (proxyProperty != null)
                        {
                            return proxyProperty;
                        }
                    }
                }
                else
                {
                    foreach (var item in RelatedMetaProxyProperties())
                    {
                        if (item.ProxyProperty.Name.ToLowerInvariant() == name.ToLowerInvariant())
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns false when the system relation UID cannot be resolved or the relation is null,
        /// because the resolved Guid never equals a null UID.
        /// </summary>
        protected bool RelationIsMetaProxyPropertyRelation(Relationship relation)
        {
            if (Environment.TryGetSystemObjectUID(SystemObjects.RELATION_METAPROXY_PROPERTY, out Guid guid))
            {
                return guid.Equals(relation?.UID);
            }
            return false;
        }
        /// <summary>
        /// Builds the list once under the lock from the children of the meta-proxy-property
        /// relation. Children that are not MetaProxyProperty, or for which no relation data is
        /// found, are skipped.
        /// </summary>
        protected virtual List<MetaProxyPropertyInfo> RelatedMetaProxyProperties()
        {
            lock (this)
            {
                if (m_proxyPropertyInfo == null)
                {
                    m_proxyPropertyInfo = new List<MetaProxyPropertyInfo>();

                    Relationship metaProxyRelation = Environment.GetSystemRelation(SystemObjects.RELATION_METAPROXY_PROPERTY);

                    CYVIVEXClassList<RelationalObject> children = RelatesTo(metaProxyRelation);
                    if (children != null)
                    {
                        foreach (MetaProxyProperty item in children.OfType<MetaProxyProperty>())
                        {
                            var metaProxyPropertyInfo = GetMetaProxyPropertyInfo(item);
                            if (metaProxyPropertyInfo != null)
                            {
                                m_proxyPropertyInfo.Add(metaProxyPropertyInfo);
                            }
                        }
                    }
                }
            }
            return m_proxyPropertyInfo;
        }
        /// <summary>
        /// Returns null when the property is null or has no relation data with this proxy; the
        /// relation data carries per-link settings such as the update mode and external-PK flag.
        /// </summary>
        protected virtual MetaProxyPropertyInfo GetMetaProxyPropertyInfo(MetaProxyProperty metaProperty)
        {
            if (metaProperty != null)
            {
                Relationship metaProxyRelation = Environment.GetSystemRelation(SystemObjects.RELATION_METAPROXY_PROPERTY);

                RelationData relationData = GetRelationDataObject(metaProxyRelation, metaProperty);
                if (relationData != null)
                {
                    return new MetaProxyPropertyInfo(Environment, metaProperty, relationData);
                }
            }
            return null;
        }
        /// <summary>
        /// Each proxy property can create several virtual meta properties. They are keyed by
        /// upper-cased name, the first one with a given name wins, and those with a null or empty
        /// name are dropped.
        /// </summary>
        protected virtual Dictionary<string, MetaProperty> ProxyMetaProperties()
        {
            var retVal = new Dictionary<string, MetaProperty>();
            foreach (var item in RelatedMetaProxyProperties())
            {
                foreach (MetaProperty metaProperty in item.ProxyProperty.CreateVirtualProxyMetaProperties(item.IsExternalPK))
                {
                    var mpNameUpperCase = metaProperty.Name?.ToUpperInvariant();
                    if (!String.IsNullOrEmpty(mpNameUpperCase))
                    {
                        if (!retVal.ContainsKey(mpNameUpperCase))
                        {
                            retVal.Add(mpNameUpperCase, metaProperty);
                        }
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Builds one import entry for a property at an index, where -1 stands for the non-indexed
        /// value. Returns null when info is null, or when the property has no target property and
        /// untargeted entries are not wanted.
        /// </summary>
        private ProxyPropertyImportInformation CreateImportInformation(MetaProxyPropertyInfo info, int index, MetaClass targetType, bool includeNotTargetedInformationItems)
        {
            if (info != null)
            {
                MetaProperty targetMetaProperty = null;
                int targetIndex = -99;
                ProxyUpdateModes updateMode = info.UpdateMode;
                // External primary keys are only ever imported: a bidirectional or undefined mode
                // becomes Client, while an explicit Client or Master mode is kept.
                if (info.IsExternalPK)
                {
                    if (updateMode == ProxyUpdateModes.BiDirectional
                        || updateMode == ProxyUpdateModes.BiDirectional_MasterInCaseOfConflict
                        || updateMode == ProxyUpdateModes.NotDefined)
                    {
                        updateMode = ProxyUpdateModes.Client;
                    }
                }

                // Stays cnotdefined when there is no target type or the target property cannot be
                // resolved on it.
                PropertyTypes targetType2 = PropertyTypes.cnotdefined;

                string targetTypeName = null;
                // Without a usable target property, targetTypeName stays null and targetIndex
                // stays -99.
                targetMetaProperty = info.TargetProperty;
                if (targetMetaProperty != null && !String.IsNullOrEmpty(targetMetaProperty.Name))
                {
                    targetTypeName = targetMetaProperty.Name;
                    targetIndex = info.TargetIndex;
                    if (targetType != null)
                    {
                        var targetMetaProperty2 = targetType.GetMetaProperty(targetMetaProperty.Name);

                        //If we have a proxy type and the targetProperty was not found try to find it by its import property name
                        if (targetMetaProperty2 == null && targetType is MetaProxy)
                        {
                            // Target proxies may expose the property only under its import name,
                            // so that name is tried as a fallback.
                            targetMetaProperty2 = targetType.GetMetaProperty(ProxyPropertyDescriptor.CreateImportPropertyName(targetMetaProperty.Name));
                        }

                        if (targetMetaProperty2 != null)
                        {
                            targetType2 = targetMetaProperty2.PropertyType;
                        }
                    }
                }

                if (includeNotTargetedInformationItems || targetMetaProperty != null)
                {
                    // A target index of -1 takes the source index: with info.TargetIndex -1 and
                    // index 2, the entry targets index 2. When index is also -1 it stays -1.
                    if (targetIndex == -1 && index != -1)
                    {
                        targetIndex = index;
                    }

                    var retVal = new ProxyPropertyImportInformation(info.ProxyProperty, index, targetTypeName, targetIndex, targetType2)
                    {
                        ExternalID = info.ProxyProperty.GetExternalKey(this),
                        ImportAsReference = info.ProxyProperty.MetaReference != null && (targetType2 == PropertyTypes.ccontentObjectLink || targetType2 == PropertyTypes.cnotdefined),
                        UpdateMode = updateMode,
                        IsExternalPK = info.IsExternalPK
                    };

                    return retVal;
                }
            }
            return null;
        }
        /// <summary>
        /// Walks from this proxy up the Inheritance chain, or handles only this proxy when
        /// includeInherited is false. Entries are keyed by property name and index, and the first
        /// one added wins, so a derived proxy's entry hides an ancestor's entry for the same name
        /// and index. Every entry, including an ancestor's, is built against this proxy's
        /// TargetType.
        /// </summary>
        internal virtual List<ProxyPropertyImportInformation> FullProxyImportInformation(bool includeNotTargetedInformationItems, bool includeInherited = true)
        {
            bool forceUpdateProxyImportInformation;
            if (includeNotTargetedInformationItems)
            {
                // The cache is rebuilt on every call while metadata editing is enabled, so edits
                // are seen at once.
                forceUpdateProxyImportInformation = Environment.MetaDataEditingEnabled() || m_proxyImportInfo_included_Cache == null;
            }
            else
            {
                forceUpdateProxyImportInformation = Environment.MetaDataEditingEnabled() || m_proxyImportInfo_notIncluded_Cache == null;
            }

            if (forceUpdateProxyImportInformation)
            {
                var cached_Info = new List<ProxyPropertyImportInformation>();
                Relationship metaProxyRelation = Environment.GetSystemRelation(SystemObjects.RELATION_METAPROXY_PROPERTY);
                if (metaProxyRelation != null)
                {
                    var thisMetaProxy = this;
                    do
                    {
                        foreach (var item in thisMetaProxy.RelatedMetaProxyProperties())
                        {
                            ProxyPropertyImportInformation importInfo = null;
                            // Multi-language properties get no non-indexed (-1) entry, only one
                            // per index from 0 to IndexCount-1.
                            if (!item.ProxyProperty.MultiLanguage)
                            {
                                importInfo = CreateImportInformation(item, -1, TargetType, includeNotTargetedInformationItems);
                                var existingInfo = cached_Info.FirstOrDefault(firstValue => firstValue.MetaProperty.Name == item.ProxyProperty.Name && firstValue.Index == -1);
                                if (importInfo != null && existingInfo == null)
                                {
                                    cached_Info.Add(importInfo);
                                }
                            }
                            for (int i = 0; i < item.ProxyProperty.IndexCount; i++)
                            {
                                importInfo = CreateImportInformation(item, i, TargetType, includeNotTargetedInformationItems);
                                var existingInfo = cached_Info.FirstOrDefault(firstValue => firstValue.MetaProperty.Name == item.ProxyProperty.Name && firstValue.Index == i);
                                if (importInfo != null && existingInfo == null)
                                {
                                    cached_Info.Add(importInfo);
                                }
                            }
                        }
                        if (!includeInherited)
                        {
                            break;
                        }
                        thisMetaProxy = thisMetaProxy.Inheritance as MetaProxy;
                    }
                    while (thisMetaProxy != null);
                }

                if (includeNotTargetedInformationItems)
                {
                    m_proxyImportInfo_included_Cache = cached_Info;
                }
                else
                {
                    m_proxyImportInfo_notIncluded_Cache = cached_Info;
                }
            }
            // Returns a new list so callers can change it without touching the cache.
            var retVal = new List<ProxyPropertyImportInformation>();
            if (includeNotTargetedInformationItems)
            {
                retVal.AddRange(m_proxyImportInfo_included_Cache);
            }
            else
            {
                retVal.AddRange(m_proxyImportInfo_notIncluded_Cache);
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Only entries that have a target property.
        /// </summary>
        internal virtual List<ProxyPropertyImportInformation> ProxyImportInformation()
        {
            return FullProxyImportInformation(false);
        }
        /// <summary>
        /// Adds the virtual proxy meta properties after the base properties are loaded, once per
        /// load cycle.
        /// </summary>
        protected override void LoadMetaProperties()
        {
            base.LoadMetaProperties();

            if (!m_metaProxyPropertiesLoaded)
            {
                m_metaProxyPropertiesLoaded = true;
                AddMetaProperties(ProxyMetaProperties());
            }
        }
        /// <summary>
        /// Copies the proxy type to the derived copy when that copy is itself a MetaProxy.
        /// </summary>
        protected override void SetDerivateData(CYVIVEX.Kernel.MetaClass newMetaObj)
        {
            base.SetDerivateData(newMetaObj);

            if (newMetaObj != null && newMetaObj is MetaProxy)
            {
                ((MetaProxy)newMetaObj).ProxyType = this.ProxyType;
            }
        }
        #region Properties
        /// <summary>
        /// Returns null when no external key value can be read.
        /// </summary>
        public virtual string ExternalKey
        {
            get
            {
                if (TryGetPropertyValue(SystemStrings.EXTERNAL_KEY, out string returnValue))
                {
                    return returnValue;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.EXTERNAL_KEY, value);
            }
        }
        public virtual CYVIVEXClassList<MetaProperty> ExternalPrimaryKeys()
        {
            return ExternalPrimaryKeysExt(out MetaProxy rootProxy);
        }
        /// <summary>
        /// Keys are collected root-first by recursing into Inheritance. rootProxy ends as the most
        /// derived proxy in the chain that declares a key, or null if none does. For example, base
        /// A with key id and derived B with key code gives [id, code] and rootProxy B; if B
        /// declares none, the result is [id] and rootProxy A.
        /// </summary>
        public virtual CYVIVEXClassList<MetaProperty> ExternalPrimaryKeysExt(out MetaProxy rootProxy)
        {
            rootProxy = null;
            var retVal = new CYVIVEXClassList<MetaProperty>();
            if (Inheritance is MetaProxy)
            {
                retVal.AddRange(((MetaProxy)Inheritance).ExternalPrimaryKeysExt(out rootProxy));
            }
            foreach (var item in RelatedMetaProxyProperties())
            {
                if (item.IsExternalPK)
                {
                    retVal.Add(item.ProxyProperty);
                    rootProxy = this;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds key/value pairs from the target's values for external-PK entries whose proxy
        /// property type equals the target property type; entries with differing types are skipped.
        /// Only bool, string, int, double, DateTime, Guid and GeoInformation produce a key, and
        /// other types add nothing.
        /// </summary>
        internal virtual List<IExternalPrimaryKey> CreatePrimaryKeysFromTarget(ContentClass target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("Target must not be null!");
            }
            var retVal = new List<IExternalPrimaryKey>();
            // Only targeted entries are used, since a key needs a target property to read from.
            foreach (var item in ProxyImportInformation())
            {
                if (item.IsExternalPK)
                {
                    PropertyTypes importType = item.MetaProperty.PropertyType;
                    if (importType.Equals(item.TargetPropertyType))
                    {
                        importType = item.TargetPropertyType;
                        switch (importType)
                        {
                            case PropertyTypes.cuint:
                                break;
                            case PropertyTypes.cnumber:
                                break;
                            case PropertyTypes.cfile:
                                break;
                            case PropertyTypes.cbool:
                                target.TryGetValue(item.TargetPropertyname, out bool retValBool);
                                retVal.Add(new ExternalPrimaryKey<bool>(item.MetaProperty.Name, retValBool));
                                break;
                            case PropertyTypes.cstring:
                                target.TryGetValue(item.TargetPropertyname, out string retValString);
                                retVal.Add(new ExternalPrimaryKey<string>(item.MetaProperty.Name, retValString));
                                break;
                            case PropertyTypes.cint:
                                target.TryGetValue(item.TargetPropertyname, out int retValInt);
                                retVal.Add(new ExternalPrimaryKey<int>(item.MetaProperty.Name, retValInt));
                                break;
                            case PropertyTypes.cdouble:
                                target.TryGetValue(item.TargetPropertyname, out double retValDouble);
                                retVal.Add(new ExternalPrimaryKey<double>(item.MetaProperty.Name, retValDouble));
                                break;
                            case PropertyTypes.cdatetime:
                                target.TryGetValue(item.TargetPropertyname, out DateTime retValDateTime);
                                retVal.Add(new ExternalPrimaryKey<DateTime>(item.MetaProperty.Name, retValDateTime));
                                break;
                            case PropertyTypes.cguid:
                                target.TryGetValue(item.TargetPropertyname, out Guid retValGuid);
                                retVal.Add(new ExternalPrimaryKey<Guid>(item.MetaProperty.Name, retValGuid));
                                break;
                            case PropertyTypes.ctranslatedString:
                                break;
                            case PropertyTypes.cgeoInformation:
                                target.TryGetValue(item.TargetPropertyname, out GeoInformation retValGeo);
                                retVal.Add(new ExternalPrimaryKey<GeoInformation>(item.MetaProperty.Name, retValGeo));
                                break;
                        }
                    }
                }
            }
            return retVal;
        }
        #region Link Properties
        /// <summary>
        /// Returns null when the linked object is missing or not a MetaClass.
        /// </summary>
        public virtual MetaClass TargetType
        {
            get
            {
                BaseClass retVal = GetLinkedObject(SystemStrings.TARGETTYPE);
                if (retVal != null && retVal is MetaClass) return (MetaClass)retVal;
                else return null;
            }
            set
            {
                SetLinkedObject(SystemStrings.TARGETTYPE, value);
            }
        }
        #endregion
        #region Proxy Properties
        /// <summary>
        /// Stored as an int; a stored value that is missing or not a defined ProxyType member reads
        /// as undefined.
        /// </summary>
        public virtual ProxyType ProxyType
        {
            get
            {
                if (TryGetValue(SystemStrings.PROXY_TYPE, out int returnValue))
                {
                    if (Enum.IsDefined(typeof(ProxyType), returnValue))
                    {
                        return (ProxyType)returnValue;
                    }
                }
                return CYVIVEX.Interface.ProxyType.undefined;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.PROXY_TYPE, (int)value);
            }
        }
        #endregion
        #region Overwritten BaseClass Properties
        /// <summary>
        /// Outside metadata editing, results are cached per name. A cached null counts as a miss
        /// and is looked up again, and TryAdd then leaves the existing entry unchanged. While
        /// editing is enabled the cache is bypassed entirely. Exceptions are logged and rethrown.
        /// </summary>
        public override MetaProperty GetMetaProperty(string name)
        {
            MetaProperty retVal = null;
            if (!Environment.MetaDataEditingEnabled())
            {
                if (metapropertyCache == null)
                {
                    metapropertyCache = new ConcurrentDictionary<string, MetaProperty>();
                }
                try
                {
                    lock (metapropertyCacheLock)
                    {
                        if (metapropertyCache.TryGetValue(name, out retVal) && retVal != null)
                        {
                            return retVal;
                        }

                        retVal = InternalGetMetaProperty(name);

                        metapropertyCache.TryAdd(name, retVal);
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(136, this, ex);
                    throw ex;
                }
            }
            else
            {
                retVal = InternalGetMetaProperty(name);
            }
            return retVal;
        }

        /// <summary>
        /// Tries the name as given first. If nothing is found and the name parses as an import
        /// property name (see ProxyPropertyDescriptor.CreateImportPropertyName), the extracted
        /// target property name is tried.
        /// </summary>
        private MetaProperty InternalGetMetaProperty(string name)
        {
            string targetTypePropertyName = null;
            MetaProperty retVal = base.GetMetaProperty(name);
            if (retVal == null && ProxyPropertyDescriptor.TryExtractPropertyName(name, out targetTypePropertyName))
            {
                retVal = base.GetMetaProperty(targetTypePropertyName);
            }

            return retVal;
        }
        #endregion

        #region InterfaceConfiguration

        public IInterfaceConfiguration InterfaceConfiguration { get; set; }

        /// <summary>
        /// Scans every InterfaceAdministration instance and includes it when IsDerivateOf is true
        /// for any of its target proxies; the break keeps each administration in the result only
        /// once.
        /// </summary>
        public virtual CYVIVEX.Kernel.CYVIVEXClassList<CYVIVEX.Interface.InterfaceAdministration> UsedByInterfaceAdministrations()
        {
            CYVIVEXClassList<InterfaceAdministration> retVal = new CYVIVEXClassList<InterfaceAdministration>();
            var metaIA = InterfaceAdministration.SystemMetaClass(Environment);
            if (metaIA != null)
            {
                foreach (var item in metaIA.AllInstances().OfType<InterfaceAdministration>())
                {
                    foreach (var proxy in item.TargetMetaProxies())
                    {
                        if (IsDerivateOf(proxy))
                        {
                            retVal.Add(item);
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        #endregion
        #endregion
    }
}
