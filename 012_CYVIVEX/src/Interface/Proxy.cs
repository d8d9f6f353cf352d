/*
 * Keeps, on a content object, the interface side of one linked target object: import and export
 * copies of property values, import and export status, versions, timestamps, hashes and external
 * primary keys. Values are written and read under names built by
 * ProxyPropertyDescriptor.AssemblePropertyName from a base name plus import/export and reference
 * flags, with an optional interface timestamp attribute. StampImportInformation and
 * StampExportInformation change status, stamp versions and raise events; they also set the private
 * stamp flags that StampSessionAndVersionBeforeSaving reads and clears during the next save.
 * Before saving, OnPrepareForSave asks an IProxyReferenceManager to resolve references and find a
 * missing target. Reset unlinks the target under a new UID, resets statuses and delete markers,
 * tells every interface administration using this type to reset, and saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Utility;

namespace CYVIVEX.Interface
{
    /// <summary>
    /// Every stored value lives in system properties of the underlying content object, so the
    /// getters below read those properties on each call and no property value is cached in a field
    /// here.
    /// </summary>
    public class Proxy : ContentClass
    {
        /// <summary>
        /// Set by StampImportInformation for the Handshaking and ProxyUpdated statuses, and cleared
        /// by StampSessionAndVersionBeforeSaving after ImportVersion is copied from Version during
        /// the next save.
        /// </summary>
        private bool importStamped = false;
        /// <summary>
        /// Set by StampExportInformation only for QueuedForExternalProcessing, and consumed and
        /// cleared in the same way as importStamped during the next save.
        /// </summary>
        private bool exportStamped = false;
        /// <summary>
        /// Sentinel returned by EXPORT_HASH and IMPORT_HASH when nothing is stored, and by both
        /// hash calculators when no value contributes a hash.
        /// </summary>
        private const int NO_HASH = -99;

        /// <summary>
        /// The CancelEventArgs signatures carry a Cancel flag that a listener can set. Of these
        /// handler types, only the two status-changed handlers are declared as events in this
        /// class.
        /// </summary>
        public delegate void OnProxyResetHandler(Proxy sender, CancelEventArgs e);

        public delegate void OnBeforeImportStatusChangeHandler(Proxy sender, ProxyImportStatus newStatus, CancelEventArgs e);

        public delegate void OnBeforeExportStatusChangeHandler(Proxy sender, ProxyExportStatus newStatus, CancelEventArgs e);

        public delegate void OnImportStatusChangedHandler(Proxy sender, ProxyImportStatus previousStatus);

        public delegate void OnExportStatusChangedHandler(Proxy sender, ProxyExportStatus previousStatus);

        /// <summary>
        /// A new proxy gets a fresh random TargetUID at once, so a target created later by
        /// CreateNewTargetInstance carries that id. The result of the base initialization is
        /// returned unchanged, and the UID is written whatever that result is.
        /// </summary>
        public override bool InitializeAsNew(CYVIVEXEnvironment environment, MetaClass mClass)
        {
            bool result = base.InitializeAsNew(environment, mClass);

            TargetUID = Guid.NewGuid();

            return result;
        }

        /// <summary>
        /// Raised by InternalOnImportStatusChanged after StampImportInformation sees the requested
        /// status stored, with the status that was in place before.
        /// </summary>
        public event OnImportStatusChangedHandler ImportStatusChanged;

        public event OnExportStatusChangedHandler ExportStatusChanged;

        /// <summary>
        /// Customizing hook for building the target. Returning null, as the default does, makes
        /// CreateNewTargetInstance fall back to the target type's own CreateNewInstance.
        /// </summary>
        [MethodCustomizing(true)]
        protected virtual BaseClass CreateCustomTargetInstance(MetaClass targetType)
        {
            return null;
        }

        /// <summary>
        /// Customizing hook whose default result is true; an override can return false.
        /// </summary>
        [MethodCustomizing(true)]
        protected internal virtual bool SetLinkageWhenImporting()
        {
            return true;
        }

        /// <summary>
        /// Customizing hook whose default result is true; an override can return false.
        /// </summary>
        [MethodCustomizing(true)]
        protected internal virtual bool SetLinkageWhenExporting()
        {
            return true;
        }

        /// <summary>
        /// Builds the target only when the meta class is a MetaProxy with a TargetType, and returns
        /// null otherwise. Both branches give the new target the id already held in TargetUID.
        /// Assigning Target then writes the target's UID back into TargetUID, so both stay equal.
        /// </summary>
        public virtual BaseClass CreateNewTargetInstance()
        {
            if (MetaClass != null && MetaClass is MetaProxy && ((MetaProxy)MetaClass).TargetType != null)
            {
                BaseClass target = CreateCustomTargetInstance(((MetaProxy)MetaClass).TargetType);

                if (target != null)
                {
                    // A custom instance is not created from TargetUID, so its UID is overwritten
                    // to match the id the proxy already holds.
                    target.UID = TargetUID;

                    this.Target = target;
                }
                else
                {
                    // The default path passes TargetUID into the type's factory, so no overwrite
                    // is needed here.
                    this.Target = ((MetaProxy)MetaClass).TargetType.CreateNewInstance(TargetUID, true);
                }

                return this.Target;
            }

            return null;
        }

        /// <summary>
        /// Guid.Empty is returned when CYVIVEX_UID is missing or cannot be parsed as a Guid.
        /// </summary>
        public virtual Guid TargetUID
        {
            get
            {
                Guid result;

                if (Guid.TryParse(CYVIVEX_UID, out result))
                {
                    return result;
                }

                return Guid.Empty;
            }
            // Stored as the Guid's default string form, which Guid.TryParse in the getter reads
            // back; Guid.Empty is stored as its all-zero string and reads back as Guid.Empty.
            protected set { CYVIVEX_UID = value.ToString(); }
        }

        /// <summary>
        /// Raw string form of the target id, read from the PROXY_CYVIVEX_UID property; null when
        /// that property cannot be read.
        /// </summary>
        public virtual string CYVIVEX_UID
        {
            get
            {
                string value;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_CYVIVEX_UID, out value))
                {
                    return value;
                }

                return null;
            }
            protected set { this.TrySetPropertyValue(SystemStrings.PROXY_CYVIVEX_UID, value); }
        }

        /// <summary>
        /// The target is a linked object under PROXY_IMPORT_TARGET. The setter keeps TargetUID in
        /// step with it: a non-null target copies its UID, and null stores Guid.Empty. Code that
        /// assigns Target and then TargetUID must keep that order, as InternalProcessReset does, or
        /// the id is overwritten.
        /// </summary>
        public virtual BaseClass Target
        {
            get { return GetLinkedObject(SystemStrings.PROXY_IMPORT_TARGET); }
            set
            {
                SetLinkedObject(SystemStrings.PROXY_IMPORT_TARGET, value);

                if (value != null)
                {
                    TargetUID = value.UID;
                }
                else
                {
                    TargetUID = Guid.Empty;
                }
            }
        }


        /// <summary>
        /// A type change is allowed only while no target is linked, and only to a MetaProxy that
        /// derives from the current meta class; a null type is refused.
        /// </summary>
        public virtual bool AllowTypeChage(MetaProxy newType)
        {
            return newType != null && this.Target == null && newType.IsDerivateOf(this.MetaClass);
        }

        /// <summary>
        /// Changing the id goes through the full reset path, so it happens only when ResetAllowed
        /// agrees, and it ends with a save whose result is discarded here.
        /// </summary>
        protected virtual void UpdateTargetUID(Guid id)
        {
            InternalProcessReset(id);
        }

        /// <summary>
        /// A null input counts as a successful conversion to default(TCyvivex); for example, null
        /// converted to int gives 0 and true. Non-null values are handed to
        /// PropertyValueUtility.TryConvert, whose result is returned. The default code does not use
        /// propertyName and index, but they are passed so an override can convert per property or
        /// per index.
        /// </summary>
        [MethodCustomizing(true)]
        public virtual bool TryConvertProxyValueTo<TProxy, TCyvivex>(string propertyName, int index, TProxy value, PropertyTypes type, out TCyvivex convertedValue)
        {
            if (value != null)
            {
                return PropertyValueUtility.TryConvert<TProxy, TCyvivex>(value, type, out convertedValue);
            }
            else
            {
                convertedValue = default(TCyvivex);
            }

            return true;
        }

        /// <summary>
        /// Mirror of TryConvertProxyValueTo for the other direction: null gives default(TProxy) and
        /// true, and any other value goes through PropertyValueUtility.TryConvert.
        /// </summary>
        [MethodCustomizing(true)]
        public virtual bool TryConvertProxyValueFrom<TCyvivex, TProxy>(string propertyName, int index, TCyvivex value, PropertyTypes type, out TProxy convertedValue)
        {
            if (value != null)
            {
                return PropertyValueUtility.TryConvert<TCyvivex, TProxy>(value, type, out convertedValue);
            }
            else
            {
                convertedValue = default(TProxy);
            }

            return true;
        }

        #region IExternalPrimaryKey

        /// <summary>
        /// The base stamping runs first, so the Version copied here is the value left after it.
        /// Each flag is cleared once used, so only the first save after a stamped status change
        /// overwrites ImportVersion or ExportVersion.
        /// </summary>
        internal override void StampSessionAndVersionBeforeSaving()
        {
            base.StampSessionAndVersionBeforeSaving();

            if (this.importStamped == true)
            {
                this.ImportVersion = this.Version;
                this.importStamped = false;
            }

            if (this.exportStamped == true)
            {
                this.ExportVersion = this.Version;
                this.exportStamped = false;
            }

            if (this.IsNewInstance == false)
            {
                this.PrimaryKeyPropertyEdited();
            }
        }

        private bool PrimaryKeyPropertyEdited()
        {
            return false;
        }

        /// <summary>
        /// Looks up the first of this proxy's keys with the same name and compares the values with
        /// Equals. A missing name gives false, and a later key with a duplicate name is never
        /// checked.
        /// </summary>
        private bool HasPrimaryKeyItem(IExternalPrimaryKey key)
        {
            foreach (IExternalPrimaryKey item in this.ExternalPrimaryKeys())
            {
                if (item.Name == key.Name)
                {
                    return item.Value.Equals(key.Value);
                }
            }

            return false;
        }

        /// <summary>
        /// True only when both lists are present, have the same count and every supplied key
        /// matches one of this proxy's keys by name and value; order does not matter. Example:
        /// proxy keys A=1 and B=2 match a supplied list B=2, A=1, but a supplied list holding only
        /// A=1 fails on the count. Two empty lists match.
        /// </summary>
        public virtual bool HasExernalPrimaryKeys(List<IExternalPrimaryKey> keys)
        {
            List<IExternalPrimaryKey> proxyPrimaryKeys = this.ExternalPrimaryKeys();

            if (keys != null && proxyPrimaryKeys != null && keys.Count == proxyPrimaryKeys.Count)
            {
                foreach (IExternalPrimaryKey item in keys)
                {
                    if (this.HasPrimaryKeyItem(item) == false)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a key from this proxy's import value (never the export value) of the named
        /// property, or returns null when that value cannot be read.
        /// </summary>
        private IExternalPrimaryKey CreatePrimaryKeyItem<T>(string name)
        {
            T value; DateTime? timeStamp;

            if (this.TryGetImportValue(name, out value, out timeStamp) == true)
            {
                return new ExternalPrimaryKey<T>(name, value);
            }

            return null;
        }

        /// <summary>
        /// Keys follow the order of the meta type's configured external primary keys. Property
        /// types not listed in the switch are skipped, as are keys whose import value cannot be
        /// read, so the list can be shorter than the configuration. A meta class that is not a
        /// MetaProxy gives an empty list, never null.
        /// </summary>
        public virtual List<IExternalPrimaryKey> ExternalPrimaryKeys()
        {
            List<IExternalPrimaryKey> externalPKs = new List<IExternalPrimaryKey>();

            if (this.MetaClass != null && this.MetaClass is MetaProxy)
            {
                foreach (MetaProperty item in ((MetaProxy)this.MetaClass).ExternalPrimaryKeys())
                {
                    IExternalPrimaryKey key = null;

                    switch (item.PropertyType)
                    {
                        case PropertyTypes.BoolProperty:
                            key = this.CreatePrimaryKeyItem<bool>(item.Name);
                            break;
                        case PropertyTypes.StringProperty:
                            key = this.CreatePrimaryKeyItem<string>(item.Name);
                            break;
                        case PropertyTypes.IntegerProperty:
                            key = this.CreatePrimaryKeyItem<int>(item.Name);
                            break;
                        case PropertyTypes.LongProperty:
                            key = this.CreatePrimaryKeyItem<Int64>(item.Name);
                            break;
                        case PropertyTypes.DoubleProperty:
                            key = this.CreatePrimaryKeyItem<double>(item.Name);
                            break;
                        case PropertyTypes.DateTimeProperty:
                            key = this.CreatePrimaryKeyItem<DateTime>(item.Name);
                            break;
                        case PropertyTypes.GuidProperty:
                            key = this.CreatePrimaryKeyItem<Guid>(item.Name);
                            break;
                        case PropertyTypes.GeoInformationProperty:
                            key = this.CreatePrimaryKeyItem<GeoInformation>(item.Name);
                            break;
                    }

                    if (key != null)
                    {
                        externalPKs.Add(key);
                    }
                }
            }

            return externalPKs;
        }

        #endregion

        #region get/set Interface-Values methods

        /// <summary>
        /// Default answer is true; an override can report false.
        /// </summary>
        public virtual bool SupportTimeBasedConflictManagement()
        {
            return true;
        }

        /// <summary>
        /// Central writer for import and export values. An array value is written element by
        /// element at indices 0, 1, 2, and so on, and the index argument is ignored. Otherwise -1
        /// selects the scalar write and any other index the indexed write. Example: int[] {5, 7}
        /// becomes TrySetValue(name, 0, 5) and TrySetValue(name, 1, 7). The timestamp is attached
        /// only after a successful write.
        /// </summary>
        private bool InternalTrySetImportExporValue<T>(bool importValue, bool asReference, string propertyName, int index, T value, DateTime? interfaceTimeStamp)
        {
            bool result = false;
            string fullPropertyName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, importValue, asReference);

            if (typeof(T).IsArray)
            {
                // Starts as true so that an empty array succeeds; each element result is then
                // ANDed in, so one failed element makes the whole call false, and the remaining
                // elements are still written.
                result = true;

                int count = 0;

                // The double cast through object is needed because a generic T cannot be cast to
                // Array directly.
                foreach (object item in (Array)(object)value)
                {
                    result &= this.TrySetValue<object>(fullPropertyName, count, item);

                    count++;
                }
            }
            else if (index == -1)
            {
                result = this.TrySetValue<T>(fullPropertyName, value);
            }
            else
            {
                result = this.TrySetValue<T>(fullPropertyName, index, value);
            }

            if (result == true && interfaceTimeStamp.HasValue == true)
            {
                // A property for which IsSaved reports true keeps its existing timestamp
                // attribute; in that case the value write alone decides the result.
                if (TryGetProperty(fullPropertyName, out BaseProperty p) == true && p.IsSaved() == false)
                {
                    result = p.TrySetAttributeValue(SystemStrings.INTERFACE_TS, interfaceTimeStamp);
                }
            }

            return result;
        }

        /// <summary>
        /// Works only on the plain export slot (export side, not a reference). It fails without
        /// creating anything when that property does not exist yet.
        /// </summary>
        public virtual bool TrySetAdditionalExportAttribute<T>(string propertyName, string attributeName, T value)
        {
            string fullPropertyName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, false, false);

            return (this.TryGetProperty(fullPropertyName, out BaseProperty prop) == true && prop.TrySetAttributeValue<T>(attributeName, value));
        }

        /// <summary>
        /// On failure the out value stays default(T), whether the property or the attribute was
        /// missing.
        /// </summary>
        public virtual bool TryGetAdditionalExportAttribute<T>(string propertyName, string attributeName, out T value)
        {
            string fullPropertyName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, false, false);
            value = default(T);

            return (this.TryGetProperty(fullPropertyName, out BaseProperty prop) == true && prop.TryGetAttributeValue<T>(attributeName, out value));
        }

        /// <summary>
        /// Central reader matching InternalTrySetImportExporValue. A missing property gives false
        /// with default outputs. The timestamp is null whenever the INTERFACE_TS attribute cannot
        /// be read, even when the value itself is read successfully. Index -1 reads the scalar
        /// value.
        /// </summary>
        private bool InternalTryGetImportExporValue<T>(bool importValue, bool asReference, string propertyName, int index, out T value, out DateTime? interfaceTimeStamp)
        {
            value = default(T);
            interfaceTimeStamp = default(DateTime?);

            string fullPropertyName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, importValue, asReference);

            if (TryGetProperty(fullPropertyName, out BaseProperty p))
            {
                if (p.TryGetAttributeValue<DateTime?>(SystemStrings.INTERFACE_TS, out interfaceTimeStamp) == false)
                {
                    interfaceTimeStamp = default(DateTime?);
                }

                if (index == -1)
                {
                    return this.TryGetValue<T>(fullPropertyName, out value);
                }
                else
                {
                    return this.TryGetValue<T>(fullPropertyName, index, out value);
                }
            }

            return false;
        }

        /// <summary>
        /// Import wrappers pass importValue true and asReference false; the overloads without an
        /// index use -1, which selects the scalar path.
        /// </summary>
        public virtual bool TrySetImportValue<T>(string propertyName, T value, DateTime? timeStamp)
        {
            return this.InternalTrySetImportExporValue<T>(true, false, propertyName, -1, value, timeStamp);
        }

        public virtual bool TrySetImportValue<T>(string propertyName, int index, T value, DateTime? timeStamp)
        {
            return this.InternalTrySetImportExporValue<T>(true, false, propertyName, index, value, timeStamp);
        }

        public virtual bool TryGetImportValue<T>(string propertyName, out T value, out DateTime? interfaceTimeStamp)
        {
            return this.InternalTryGetImportExporValue<T>(true, false, propertyName, -1, out value, out interfaceTimeStamp);
        }

        public virtual bool TryGetImportValue<T>(string propertyName, int index, out T value, out DateTime? interfaceTimeStamp)
        {
            return this.InternalTryGetImportExporValue<T>(true, false, propertyName, index, out value, out interfaceTimeStamp);
        }

        /// <summary>
        /// Export wrappers pass importValue false and asReference false, so they share the plain
        /// export slot used by the additional export attributes.
        /// </summary>
        public virtual bool TrySetExportValue<T>(string propertyName, T value, DateTime? interfaceTimeStamp)
        {
            return this.InternalTrySetImportExporValue<T>(false, false, propertyName, -1, value, interfaceTimeStamp);
        }

        public virtual bool TrySetExportValue<T>(string propertyName, int index, T value, DateTime? timeStamp)
        {
            return this.InternalTrySetImportExporValue<T>(false, false, propertyName, index, value, timeStamp);
        }

        public virtual bool TryGetExportValue<T>(string propertyName, out T value, out DateTime? interfaceTimeStamp)
        {
            return this.InternalTryGetImportExporValue<T>(false, false, propertyName, -1, out value, out interfaceTimeStamp);
        }

        public virtual bool TryGetExportValue<T>(string propertyName, int index, out T value, out DateTime? timeStamp)
        {
            return this.InternalTryGetImportExporValue<T>(false, false, propertyName, index, out value, out timeStamp);
        }

        /// <summary>
        /// Reads the reference slot of a property. With returnTrueEvenIfNull left at true, a
        /// readable but empty reference still succeeds with value null; with false, success also
        /// needs a non-null proxy.
        /// </summary>
        public virtual bool TryGetReferencedProxy(string propertyName, bool importValue, out Proxy value, out DateTime? timeStamp, bool returnTrueEvenIfNull = true)
        {
            value = null;
            timeStamp = default(DateTime?);

            if (this.InternalTryGetImportExporValue<Proxy>(importValue, true, propertyName, -1, out value, out timeStamp) == true)
            {
                if (returnTrueEvenIfNull == true)
                {
                    return true;
                }
                else
                {
                    return value != null;
                }
            }

            return false;
        }

        /// <summary>
        /// Same read as the overload above, but it always requires a non-null proxy for success,
        /// just like passing returnTrueEvenIfNull as false.
        /// </summary>
        public virtual bool TryGetReferencedProxy(out Proxy value, string propertyName, bool importValue, out DateTime? timeStamp)
        {
            value = null;
            timeStamp = default(DateTime?);

            return this.InternalTryGetImportExporValue<Proxy>(importValue, true, propertyName, -1, out value, out timeStamp) && value != null;
        }

        /// <summary>
        /// Writes the reference slot with no interface timestamp, so no INTERFACE_TS attribute is
        /// set by this call.
        /// </summary>
        public virtual bool TrySetReferencedProxy(string propertyName, bool importValue, Proxy value)
        {
            return this.InternalTrySetImportExporValue<Proxy>(importValue, true, propertyName, -1, value, null);
        }

        /// <summary>
        /// Returns the first import information entry whose meta property name equals propertyName
        /// exactly, using string.Equals. It returns default, which callers test against null, for
        /// an empty name, for a meta class that is not a MetaProxy, or when no entry matches.
        /// </summary>
        internal virtual ProxyPropertyImportInformation GetPropertyImportInformation(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) == false)
            {
                MetaClass metaClass = this.MetaClass;

                if (metaClass != null && metaClass is MetaProxy)
                {
                    foreach (ProxyPropertyImportInformation item in ((MetaProxy)metaClass).ProxyImportInformation())
                    {
                        if (item.MetaProperty != null && item.MetaProperty.Name.Equals(propertyName))
                        {
                            return item;
                        }
                    }
                }
            }

            return default(ProxyPropertyImportInformation);
        }

        /// <summary>
        /// Reads the live value from the target for a proxy property, using the import information
        /// to map it to the target's property name and index. The timestamp, when set, is the UTS
        /// of that target property. Without a target or mapping the result is false.
        /// </summary>
        public virtual bool TryGetCurrentValue<T>(string propertyName, out T value, out DateTime? timeStamp)
        {
            value = default(T);
            timeStamp = default(DateTime?);
            BaseClass target = this.Target;

            if (target != null)
            {
                ProxyPropertyImportInformation targetInformation = GetPropertyImportInformation(propertyName);

                if (targetInformation != null)
                {
                    if (targetInformation.ImportAsReference == false)
                    {
                        // A geo value requested as a string is formatted with
                        // GeoInformation.ToString. This branch returns true even when the target
                        // has no geo value, leaving value null and timestamp null.
                        if (typeof(T) == typeof(string) && targetInformation.TargetPropertyType == PropertyTypes.GeoInformationProperty)
                        {
                            if (target.TryGetValue(targetInformation.TargetPropertyname, targetInformation.TargetIndex, out GeoInformation geoValue))
                            {
                                value = (T)(object)geoValue.ToString("SRID=4326");
                            }

                            return true;
                        }
                        else if (target.TryGetValue(targetInformation.TargetPropertyname, targetInformation.TargetIndex, out value) == true)
                        {
                            if (target.TryGetProperty(targetInformation.TargetPropertyname, out BaseProperty prop) == true)
                            {
                                timeStamp = new DateTime?(prop.UTS);
                            }

                            return true;
                        }
                    }
                    else
                    {
                        // For a reference mapping the returned value is not the linked object
                        // itself. The proxy manager loads the proxy of that object, and the first
                        // of that proxy's external primary keys is returned instead.
                        ContentClass refObj = target.GetLinkedObject(targetInformation.TargetPropertyname) as ContentClass;

                        if (refObj != null && targetInformation.MetaProperty.MetaReference != null
                            && targetInformation.MetaProperty.MetaReference.TargetMetaClass is MetaProxy targetType
                            && Environment.GetProxyManager().TryLoadProxy(targetType, refObj, out Proxy refProxy))
                        {
                            List<IExternalPrimaryKey> primaryKeys = refProxy.ExternalPrimaryKeys();

                            if (primaryKeys != null && primaryKeys.Count > 0)
                            {
                                object valueObj = primaryKeys[0].Value;

                                // The key's runtime type must already be T. Example: a Guid key
                                // read with T as string fails, and no conversion is attempted.
                                if (valueObj is T keyValue)
                                {
                                    value = keyValue;

                                    if (target.TryGetProperty(targetInformation.TargetPropertyname, out BaseProperty prop) == true)
                                    {
                                        timeStamp = new DateTime?(prop.UTS);
                                    }

                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike TryGetCurrentValue, this uses the caller's index instead of the mapped
        /// TargetIndex and has no geo or reference handling.
        /// </summary>
        public virtual bool TryGetCurrentMultiLanguageValue<T>(string propertyName, int index, out T value, out DateTime? timeStamp)
        {
            value = default(T);
            timeStamp = default(DateTime?);
            BaseClass target = this.Target;

            if (target != null)
            {
                ProxyPropertyImportInformation targetInformation = GetPropertyImportInformation(propertyName);

                if (targetInformation != null && target.TryGetValue(targetInformation.TargetPropertyname, index, out value) == true)
                {
                    if (target.TryGetProperty(targetInformation.TargetPropertyname, out BaseProperty prop) == true)
                    {
                        timeStamp = new DateTime?(prop.UTS);
                    }

                    return true;
                }
            }

            return false;
        }


        #endregion

        #region general methods for handshaking

        /// <summary>
        /// True only when the meta class is a MetaProxy whose InterfaceConfiguration exists and has
        /// HandshakingActive set.
        /// </summary>
        internal virtual bool HandshakingActive()
        {
            return (MetaClass != null && MetaClass is MetaProxy && ((MetaProxy)MetaClass).InterfaceConfiguration != null && ((MetaProxy)MetaClass).InterfaceConfiguration.HandshakingActive == true);
        }

        /// <summary>
        /// Both status setters consult these overloads. An override returning false makes the
        /// matching setter leave the stored status unchanged without any error.
        /// </summary>
        public virtual bool AllowStatusChange(ProxyImportStatus newStatus)
        {
            return true;
        }

        public virtual bool AllowStatusChange(ProxyExportStatus newStatus)
        {
            return true;
        }

        /// <summary>
        /// The stamp flag is computed before the status is assigned. Because the setter can refuse
        /// the new status, the stored status is read back: timestamps, versions and the changed
        /// event apply only when it now equals the requested one, even if it equalled it before the
        /// call.
        /// </summary>
        internal virtual void StampImportInformation(ProxyImportStatus importStatus)
        {
            this.importStamped = (importStatus == ProxyImportStatus.Handshaking || importStatus == ProxyImportStatus.ProxyUpdated);

            ProxyImportStatus previousStatus = this.ImportStatus;
            this.ImportStatus = importStatus;

            if (this.ImportStatus == importStatus)
            {
                if (this.importStamped == true)
                {
                    // Uses local time from DateTime.Now. ImportVersion is copied here and again at
                    // save through importStamped.
                    this.ImportTimeStamp = DateTime.Now;
                    this.ImportVersion = this.Version;

                    if (this.Target != null)
                    {
                        // Example: a target at Version 4 that has unsaved edits and is not new
                        // records 5; a saved or new target records its current Version; no target
                        // records -1.
                        this.TargetImportVersion = this.Target.Version;

                        if (this.Target.IsSaved() == false && this.Target.IsNewInstance == false)
                        {
                            this.TargetImportVersion++;
                        }
                    }
                    else
                    {
                        this.TargetImportVersion = -1;
                    }
                }

                this.InternalOnImportStatusChanged(previousStatus);
            }
        }
        /// <summary>
        /// Follows the same accept-and-read-back pattern as StampImportInformation. Only
        /// QueuedForExternalProcessing stamps the export timestamp and versions. Moving away from
        /// QueuedForExternalProcessing to any other accepted status stamps EXTERNAL_EXPORT_TS
        /// instead; for example, Queued to Completed records the external export time.
        /// </summary>
        internal virtual void StampExportInformation(ProxyExportStatus newExportStatus)
        {
            this.exportStamped = (newExportStatus == ProxyExportStatus.QueuedForExternalProcessing);

            ProxyExportStatus previousStatus = this.ExportStatus;
            this.ExportStatus = newExportStatus;

            if (this.ExportStatus == newExportStatus)
            {
                if (newExportStatus == ProxyExportStatus.QueuedForExternalProcessing)
                {
                    this.ExportTimeStamp = DateTime.Now;
                    this.ExportVersion = this.Version;

                    if (this.Target != null)
                    {
                        // Same rule as for the import target version: unsaved edits on an existing
                        // target add one, and a missing target records -1.
                        this.TargetExportVersion = this.Target.Version;

                        if (this.Target.IsSaved() == false && this.Target.IsNewInstance == false)
                        {
                            this.TargetExportVersion++;
                        }
                    }
                    else
                    {
                        this.TargetExportVersion = -1;
                    }
                }
                else if (previousStatus == ProxyExportStatus.QueuedForExternalProcessing)
                {
                    this.StampExternalExportTS();
                }

                this.InternalOnExportStatusChanged(previousStatus);
            }
        }

        /// <summary>
        /// Stored as an int. A missing value, or an int that is not a defined ProxyImportStatus,
        /// reads as Error. The setter writes only when AllowStatusChange(value) is true.
        /// </summary>
        public virtual ProxyImportStatus ImportStatus
        {
            get
            {
                int intvalue;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_IMPORT_STATUS, out intvalue) && Enum.IsDefined(typeof(ProxyImportStatus), intvalue))
                {
                    return (ProxyImportStatus)intvalue;
                }

                return ProxyImportStatus.Error;
            }
            set
            {
                if (this.AllowStatusChange(value) == true)
                {
                    this.TrySetPropertyValue(SystemStrings.PROXY_IMPORT_STATUS, (int)value);
                }
            }
        }

        /// <summary>
        /// Same storage and fallback as ImportStatus: a missing or undefined int reads as Error,
        /// and the setter depends on AllowStatusChange.
        /// </summary>
        public virtual ProxyExportStatus ExportStatus
        {
            get
            {
                int intvalue;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_EXPORT_STATUS, out intvalue) && Enum.IsDefined(typeof(ProxyExportStatus), intvalue))
                {
                    return (ProxyExportStatus)intvalue;
                }

                return ProxyExportStatus.Error;
            }
            set
            {
                if (this.AllowStatusChange(value) == true)
                {
                    this.TrySetPropertyValue(SystemStrings.PROXY_EXPORT_STATUS, (int)value);
                }
            }
        }


        /// <summary>
        /// Unlike the delete-status and external timestamp getters, the version and timestamp
        /// getters from here on throw NotSupportedException when their property cannot be read,
        /// instead of returning a default.
        /// </summary>
        public virtual int ImportVersion
        {
            get
            {
                int value;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_IMPORT_VERSION, out value) == true)
                {
                    return value;
                }

                throw new NotSupportedException("PROXY_IMPORT_VERSION property not found");
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_IMPORT_VERSION, value);
            }
        }

        public virtual int ExportVersion
        {
            get
            {
                int value;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_EXPORT_VERSION, out value) == true)
                {
                    return value;
                }

                throw new NotSupportedException("PROXY_EXPORT_VERSION property not found");
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_EXPORT_VERSION, value);
            }
        }

        public virtual int TargetImportVersion
        {
            get
            {
                int value;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_IMPORT_TARGETVERSION, out value) == true)
                {
                    return value;
                }

                throw new NotSupportedException("PROXY_IMPORT_TARGETVERSION property not found");
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_IMPORT_TARGETVERSION, value);
            }
        }

        /// <summary>
        /// Written by StampImportInformation with local time; the getter throws when the property
        /// is absent.
        /// </summary>
        public virtual DateTime ImportTimeStamp
        {
            get
            {
                DateTime value;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_IMPORT_TIMESTAMP, out value) == true)
                {
                    return value;
                }

                throw new NotSupportedException("PROXY_IMPORT_TIMESTAMP property not found");
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_IMPORT_TIMESTAMP, value);
            }
        }

        public virtual DateTime ExportTimeStamp
        {
            get
            {
                DateTime value;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_EXPORT_TIMESTAMP, out value) == true)
                {
                    return value;
                }

                throw new NotSupportedException("PROXY_EXPORT_TIMESTAMP property not found");
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_EXPORT_TIMESTAMP, value);
            }
        }

        public virtual int TargetExportVersion
        {
            get
            {
                int value;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_EXPORT_TARGETVERSION, out value) == true)
                {
                    return value;
                }

                throw new NotSupportedException("PROXY_EXPORT_TARGETVERSION property not found");
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_EXPORT_TARGETVERSION, value);
            }
        }

        /// <summary>
        /// Tests only that the export target version system property exists and is not null.
        /// StampExportInformation writes it on queuing, including -1 when no target is linked, so a
        /// queued proxy without a target also counts.
        /// </summary>
        public virtual bool ExportedOnce()
        {
            return TryGetSystemProperty(SystemStrings.PROXY_EXPORT_TARGETVERSION, out BaseProperty p) && !p.IsNull();
        }

        /// <summary>
        /// Any nonzero stored value counts as deleted; MarkExportDeleted writes -1 and
        /// InternalProcessReset writes 0.
        /// </summary>
        public virtual bool ExportDeleted
        {
            get { return this.EXPORT_DELETE_STATUS != 0; }
        }

        /// <summary>
        /// Same rule as ExportDeleted, for the import side.
        /// </summary>
        public virtual bool ImportDeleted
        {
            get { return this.IMPORT_DELETE_STATUS != 0; }
        }

        public virtual void MarkExportDeleted()
        {
            this.EXPORT_DELETE_STATUS = -1;
        }

        public virtual void MarkImportDeleted()
        {
            this.IMPORT_DELETE_STATUS = -1;
        }

        /// <summary>
        /// Reads 0, meaning not deleted, when the property cannot be read.
        /// </summary>
        public virtual int EXPORT_DELETE_STATUS
        {
            get
            {
                int result;
                if (this.TryGetPropertyValue(SystemStrings.PROXY_EXPORT_DELETE_STATUS, out result) == true)
                {
                    return result;
                }

                return 0;
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_EXPORT_DELETE_STATUS, value);
            }
        }

        public virtual int IMPORT_DELETE_STATUS
        {
            get
            {
                int result;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_IMPORT_DELETE_STATUS, out result) == true)
                {
                    return result;
                }

                return 0;
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_IMPORT_DELETE_STATUS, value);
            }
        }

        /// <summary>
        /// Returns default(DateTime) when the property cannot be read, rather than throwing like
        /// ExportTimeStamp.
        /// </summary>
        public virtual DateTime EXTERNAL_EXPORT_TS
        {
            get
            {
                DateTime result;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_EXTERNAL_EXPORT_TS, out result) == true)
                {
                    return result;
                }

                return default(DateTime);
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_EXTERNAL_EXPORT_TS, value);
            }
        }

        public virtual DateTime EXTERNAL_IMPORT_TS
        {
            get
            {
                DateTime result;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_EXTERNAL_IMPORT_TS, out result) == true)
                {
                    return result;
                }

                return default(DateTime);
            }
            protected set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_EXTERNAL_IMPORT_TS, value);
            }
        }

        /// <summary>
        /// Called by StampExportInformation when a proxy leaves QueuedForExternalProcessing; it
        /// stores local time.
        /// </summary>
        protected virtual void StampExternalExportTS()
        {
            this.EXTERNAL_EXPORT_TS = DateTime.Now;
        }

        public virtual void StampExternalImportTS()
        {
            this.EXTERNAL_IMPORT_TS = DateTime.Now;
        }

        /// <summary>
        /// Stored export hash; reads NO_HASH when missing. Only code in the same assembly can set
        /// it.
        /// </summary>
        public virtual int EXPORT_HASH
        {
            get
            {
                int result;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_EXPORT_HASH, out result) == true)
                {
                    return result;
                }

                return NO_HASH;
            }
            internal set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_EXPORT_HASH, value);
            }
        }

        /// <summary>
        /// Stored import hash; reads NO_HASH when missing.
        /// </summary>
        public virtual int IMPORT_HASH
        {
            get
            {
                int result;

                if (this.TryGetPropertyValue(SystemStrings.PROXY_IMPORT_HASH, out result) == true)
                {
                    return result;
                }

                return NO_HASH;
            }
            internal set
            {
                this.TrySetPropertyValue(SystemStrings.PROXY_IMPORT_HASH, value);
            }
        }

        /// <summary>
        /// Combines the hashes of this proxy's own import values for every mapped property where
        /// UpdateAllowed(true) holds, in ProxyImportInformation order, so no target is needed. It
        /// returns NO_HASH when the meta class is not a MetaProxy or no value contributes a hash.
        /// </summary>
        public virtual int ImportTargetHashCode()
        {
            if (this.MetaClass != null && this.MetaClass is MetaProxy)
            {
                List<ProxyPropertyImportInformation> propertyList = ((MetaProxy)this.MetaClass).ProxyImportInformation();

                if (propertyList != null)
                {
                    List<int> hashList = new List<int>();

                    foreach (ProxyPropertyImportInformation item in propertyList)
                    {
                        if (item.UpdateAllowed(true) == true && this.TryGetImportValue<object>(item.MetaProperty.Name, out object value, out DateTime? tempTime) == true)
                        {
                            CalculateHashValueAndAddToList(value, hashList);
                        }
                    }

                    if (hashList.Count > 0)
                    {
                        return ValueCompareUtility.GetHashCode(hashList.ToArray());
                    }
                }
            }

            return NO_HASH;
        }

        /// <summary>
        /// Combines the hashes of the target's current values for mapped properties where
        /// UpdateAllowed(false) holds, reading the indexed value when TargetIndex is not -1. It
        /// returns NO_HASH without a target, or when no value contributes a hash.
        /// </summary>
        public virtual int CalculateExportTargetHashCode()
        {
            if (this.Target != null && this.MetaClass != null && this.MetaClass is MetaProxy)
            {
                List<ProxyPropertyImportInformation> propertyList = ((MetaProxy)this.MetaClass).ProxyImportInformation();

                if (propertyList != null)
                {
                    List<int> hashList = new List<int>();

                    foreach (ProxyPropertyImportInformation item in propertyList)
                    {
                        if (item.UpdateAllowed(false) == true)
                        {
                            bool valueExits = false;
                            object targetValue = null;

                            if (item.TargetIndex == -1)
                            {
                                valueExits = this.Target.TryGetValue(item.TargetPropertyname, out targetValue);
                            }
                            else
                            {
                                valueExits = this.Target.TryGetValue(item.TargetPropertyname, item.TargetIndex, out targetValue);
                            }

                            if (valueExits == true)
                            {
                                this.CalculateHashValueAndAddToList(targetValue, hashList);
                            }
                        }
                    }

                    if (hashList.Count > 0)
                    {
                        return ValueCompareUtility.GetHashCode(hashList.ToArray());
                    }
                }
            }

            return NO_HASH;
        }

        /// <summary>
        /// Linked objects are hashed by UID, so only a change to which object is referenced changes
        /// the hash, not a change to its content. A hash of 0 is dropped: for example, if every
        /// value hashes to 0 the list stays empty and the caller returns NO_HASH.
        /// </summary>
        private void CalculateHashValueAndAddToList(object value, List<int> hashValueList)
        {
            if (hashValueList != null)
            {
                int hashValue;

                if (value is BaseClass)
                {
                    hashValue = ValueCompareUtility.GetHashCode(((BaseClass)value).UID);
                }
                else
                {
                    hashValue = ValueCompareUtility.GetHashCode(value);
                }

                if (hashValue != 0)
                {
                    hashValueList.Add(hashValue);
                }
            }
        }
        #endregion

        #region event methods

        /// <summary>
        /// External subscribers are notified first, then the overridable OnImportStatusChanged
        /// hook, whether or not anyone subscribed.
        /// </summary>
        protected virtual void InternalOnImportStatusChanged(ProxyImportStatus previousStatus)
        {
            if (this.ImportStatusChanged != null)
            {
                this.ImportStatusChanged(this, previousStatus);
            }

            this.OnImportStatusChanged(previousStatus);
        }

        /// <summary>
        /// Same order as the import side: the event first, then the OnExportStatusChanged hook.
        /// </summary>
        protected virtual void InternalOnExportStatusChanged(ProxyExportStatus previousStatus)
        {
            if (this.ExportStatusChanged != null)
            {
                this.ExportStatusChanged(this, previousStatus);
            }

            this.OnExportStatusChanged(previousStatus);
        }

        /// <summary>
        /// Empty customizing hook; an override can set cancel through the ref flag.
        /// </summary>
        [EventCustomizing(true)]
        protected virtual void OnBeforeImportStatusChange(ProxyImportStatus newStatus, ref bool cancel)
        {
        }

        [EventCustomizing(true)]
        protected virtual void OnBeforeExportStatusChange(ProxyExportStatus newStatus, ref bool cancel)
        {
        }

        /// <summary>
        /// Empty customizing hook called by InternalOnImportStatusChanged after subscribers have
        /// run.
        /// </summary>
        [EventCustomizing(true)]
        protected virtual void OnImportStatusChanged(ProxyImportStatus previousStatus)
        {
        }

        [EventCustomizing(true)]
        protected virtual void OnExportStatusChanged(ProxyExportStatus previousStatus)
        {
        }

        #endregion

        /// <summary>
        /// Array types, and types not listed in the switch such as LongProperty, return null.
        /// Supported types always return a list, which may be empty, so null and empty mean
        /// different things to a caller.
        /// </summary>
        public List<IExternalPrimaryKey> GetPrimaryKeysForReference(ProxyPropertyImportInformation referenceInfo, bool import)
        {
            if (referenceInfo != null && referenceInfo.MetaProperty != null)
            {
                switch (referenceInfo.MetaProperty.PropertyType)
                {
                    case PropertyTypes.IntArrayProperty:
                    case PropertyTypes.DoubleArrayProperty:
                    case PropertyTypes.DateTimeArrayProperty:
                        break;
                    case PropertyTypes.BoolProperty:
                        return this.CreatePrimaryKeysForReference<bool>(referenceInfo, import);
                    case PropertyTypes.StringProperty:
                        return this.CreatePrimaryKeysForReference<string>(referenceInfo, import);
                    case PropertyTypes.IntegerProperty:
                        return this.CreatePrimaryKeysForReference<int>(referenceInfo, import);
                    case PropertyTypes.DoubleProperty:
                        return this.CreatePrimaryKeysForReference<double>(referenceInfo, import);
                    case PropertyTypes.DateTimeProperty:
                        return this.CreatePrimaryKeysForReference<DateTime>(referenceInfo, import);
                    case PropertyTypes.GuidProperty:
                        return this.CreatePrimaryKeysForReference<Guid>(referenceInfo, import);
                    case PropertyTypes.GeoInformationProperty:
                        return this.CreatePrimaryKeysForReference<GeoInformation>(referenceInfo, import);
                }
            }

            return null;
        }

        /// <summary>
        /// Reads this proxy's plain value for the reference property (asReference false), not the
        /// reference slot. It pairs that value with the name of the referenced type's first
        /// external primary key, so the result holds at most one key. The result is empty when the
        /// reference target is not a MetaProxy, it has no keys, or the value is unreadable or not
        /// filled.
        /// </summary>
        private List<IExternalPrimaryKey> CreatePrimaryKeysForReference<T>(ProxyPropertyImportInformation referenceInfo, bool import)
        {
            List<IExternalPrimaryKey> keys = new List<IExternalPrimaryKey>();

            Reference reference = referenceInfo.MetaProperty.MetaReference;

            if (reference != null && reference.TargetMetaClass is MetaProxy type)
            {
                CYVIVEXClassList<MetaProperty> pkList = type.ExternalPrimaryKeys();

                if (pkList != null && pkList.Count > 0 && this.InternalTryGetImportExporValue<T>(import, false, referenceInfo.MetaProperty.Name, -1, out T itemValue, out DateTime? timeStamp) && this.ValueIsFilled(itemValue))
                {
                    keys.Add(new ExternalPrimaryKey<T>(pkList[0].Name, itemValue));
                }
            }

            return keys;
        }

        /// <summary>
        /// A string is filled when it is non-empty. Any other value is filled when it is not null
        /// and differs from default(T). Examples: 0, false and Guid.Empty are not filled; 5 is.
        /// </summary>
        private bool ValueIsFilled<T>(T value)
        {
            if (value is string)
            {
                return string.IsNullOrEmpty(value as string) == false;
            }
            else if (value == null)
            {
                return false;
            }
            else
            {
                T comparable = default(T);

                if ((value.Equals(comparable) == false))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For each configured key, the last entry in keys with the same name wins, because the
        /// inner loop does not stop at the first match. Values are written as import values without
        /// a timestamp. Each value must already be of the exact runtime type for its property, or
        /// the cast throws. Types not in the switch, such as LongProperty, are skipped.
        /// </summary>
        internal void SetPrimaryKeys(List<IExternalPrimaryKey> keys)
        {
            MetaProxy metaProxy = MetaClass as MetaProxy;

            if (metaProxy != null)
            {
                foreach (MetaProperty mp in metaProxy.ExternalPrimaryKeys())
                {
                    IExternalPrimaryKey pkValue = null;

                    foreach (IExternalPrimaryKey item in keys)
                    {
                        if (item.Name.Equals(mp.Name))
                        {
                            pkValue = item;
                        }
                    }

                    if (pkValue != null)
                    {
                        switch (mp.PropertyType)
                        {
                            case PropertyTypes.IntArrayProperty:
                            case PropertyTypes.DoubleArrayProperty:
                            case PropertyTypes.DateTimeArrayProperty:
                                break;
                            case PropertyTypes.BoolProperty:
                                this.TrySetImportValue<bool>(mp.Name, (bool)pkValue.Value, null);
                                break;
                            case PropertyTypes.StringProperty:
                                this.TrySetImportValue<string>(mp.Name, (string)pkValue.Value, null);
                                break;
                            case PropertyTypes.IntegerProperty:
                                this.TrySetImportValue<int>(mp.Name, (int)pkValue.Value, null);
                                break;
                            case PropertyTypes.DoubleProperty:
                                this.TrySetImportValue<double>(mp.Name, (double)pkValue.Value, null);
                                break;
                            case PropertyTypes.DateTimeProperty:
                                this.TrySetImportValue<DateTime>(mp.Name, (DateTime)pkValue.Value, null);
                                break;
                            case PropertyTypes.GuidProperty:
                                this.TrySetImportValue<Guid>(mp.Name, (Guid)pkValue.Value, null);
                                break;
                            case PropertyTypes.GeoInformationProperty:
                                this.TrySetImportValue<GeoInformation>(mp.Name, (GeoInformation)pkValue.Value, null);
                                break;
                        }
                    }
                }
            }
        }

        #region Find target 

        /// <summary>
        /// Overridable source of the reference manager; the default is
        /// ProxyReferenceManager.Instance().
        /// </summary>
        protected virtual IProxyReferenceManager GetProxyReferenceInstance()
        {
            return ProxyReferenceManager.Instance();
        }

        /// <summary>
        /// Skipped for deleted proxies or when no manager is available.
        /// </summary>
        protected void ProcessReferences()
        {
            if (this.IsDeleted == false)
            {
                IProxyReferenceManager instance = this.GetProxyReferenceInstance();

                if (instance != null)
                {
                    instance.ProcessReferences(this);
                }
            }
        }

        /// <summary>
        /// Runs the target search only when the proxy is not deleted and has no target yet, so an
        /// existing link is never replaced here.
        /// </summary>
        protected void ProcessFindTarget()
        {
            if (this.IsDeleted == false && this.Target == null)
            {
                IProxyReferenceManager instance = this.GetProxyReferenceInstance();

                if (instance != null)
                {
                    instance.TrySetTarget(this);
                }
            }
        }

        #endregion

        /// <summary>
        /// Both reference steps run before the base preparation, references first, so whatever they
        /// change on this proxy is in place when the base code runs.
        /// </summary>
        protected override void OnPrepareForSave(ObjectUpdatedEventArgs e)
        {
            this.ProcessReferences();
            this.ProcessFindTarget();

            base.OnPrepareForSave(e);
        }

        /// <summary>
        /// Casts this meta class to MetaProxy directly, so a proxy of another meta class throws
        /// here. For the first reference import whose target class refTarget derives from, it
        /// stores refTarget in the reference slot. It then copies refTarget's first key into the
        /// same property's plain import value when the types are string, int or Guid. On a type
        /// mismatch the reference stays stored and the search moves to the next entry; false means
        /// no entry completed.
        /// </summary>
        public bool SetDefaultReferenceToProxy(Proxy refTarget)
        {
            if (refTarget != null && refTarget.MetaClass != null)
            {
                List<ProxyPropertyImportInformation> imports = ((MetaProxy)this.MetaClass).FullProxyImportInformation(true, true);

                if (imports != null)
                {
                    foreach (ProxyPropertyImportInformation info in imports)
                    {
                        if (info.ImportAsReference && info.MetaProperty != null && info.MetaProperty.MetaReference != null && refTarget.MetaClass.IsDerivateOf(info.MetaProperty.MetaReference.TargetMetaClass))
                        {
                            List<IExternalPrimaryKey> keys = refTarget.ExternalPrimaryKeys();

                            if (keys != null && keys.Count > 0 && this.TrySetReferencedProxy(info.MetaProperty.Name, true, refTarget))
                            {
                                switch (info.MetaProperty.PropertyType)
                                {
                                    case PropertyTypes.StringProperty:
                                        if (keys[0].Value is string keyString)
                                        {
                                            return this.TrySetImportValue<string>(info.MetaProperty.Name, keyString, null);
                                        }
                                        break;
                                    case PropertyTypes.IntegerProperty:
                                        if (keys[0].Value is int keyInt)
                                        {
                                            return this.TrySetImportValue<int>(info.MetaProperty.Name, keyInt, null);
                                        }
                                        break;
                                    case PropertyTypes.GuidProperty:
                                        if (keys[0].Value is Guid keyGuid)
                                        {
                                            return this.TrySetImportValue<Guid>(info.MetaProperty.Name, keyGuid, null);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        #region Reset

        [EventCustomizing(true)]
        protected virtual void OnBeforeReset(ref bool cancel)
        {
        }

        /// <summary>
        /// A reset is refused while a non-deleted target is linked. Otherwise the environment's
        /// event manager can cancel, and the OnBeforeReset hook runs only when that has not already
        /// cancelled.
        /// </summary>
        public virtual bool ResetAllowed()
        {
            if (this.Target != null && this.Target.IsDeleted == false)
            {
                return false;
            }

            bool cancel = false;

            this.Environment.GetEventManager().OnBeforeReset(this, ref cancel);

            if (cancel == false)
            {
                this.OnBeforeReset(ref cancel);
            }

            return (cancel == false);
        }

        /// <summary>
        /// Resets under a new random target id.
        /// </summary>
        public bool Reset()
        {
            return InternalProcessReset(Guid.NewGuid());
        }

        /// <summary>
        /// Target is cleared before TargetUID is set because the Target setter writes Guid.Empty;
        /// the reverse order would lose uid. Statuses go through the plain setters, not the Stamp
        /// methods, so no timestamps or status events are produced and AllowStatusChange can still
        /// refuse them. The result is that of Save.
        /// </summary>
        protected bool InternalProcessReset(Guid uid)
        {
            if (this.ResetAllowed())
            {
                this.Target = null;
                this.TargetUID = uid;
                this.ImportStatus = ProxyImportStatus.ProxyUpdated;
                this.ExportStatus = ProxyExportStatus.Completed;
                this.IMPORT_DELETE_STATUS = 0;
                this.EXPORT_DELETE_STATUS = 0;

                this.ResetReferencedProxies();

                return this.Save();
            }
            else
            {
                // The refusal is only logged at debug level with this fixed code; the caller sees
                // false.
                CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 30084, "Rest of Proxy (" + ID + ") not allowed.", null);
                return false;
            }
        }

        /// <summary>
        /// Each interface administration that uses this proxy's type is asked to run its ResetProxy
        /// mode, with this proxy under the "rst_prxy" key. A fresh dictionary is built for each
        /// one, so no administration sees entries another one added.
        /// </summary>
        protected virtual void ResetReferencedProxies()
        {
            if (this.MetaClass is MetaProxy type)
            {
                foreach (InterfaceAdministration admin in type.UsedByInterfaceAdministrations())
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("rst_prxy", this);

                    admin.Execute(InterfaceUpdateModes.ResetProxy, parameters);
                }
            }
        }

        #endregion
    }
}
