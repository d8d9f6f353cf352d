/*
 * Content attribute that records interface data for a proxy: an interface timestamp, an integer
 * quality and a link to the proxy, each kept in a system property, with null returned when a
 * property is missing or of another type and writes skipped in that case. Its attribute value
 * overrides add ITS and LK_PROXYREFERENCE to the name mapping and pass every other name on to the
 * base class.
 */
using System;
using CYVIVEX.Injection;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Attributes
{
    public class ProxyAttribute : ContentAttribute
    {
        /// <summary>
        /// Looks up the proxy attribute meta class in the given environment; a null environment
        /// gives null instead of throwing.
        /// </summary>
        public static CYVIVEX.Kernel.MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment == null)
                return null;

            return environment.GetSystemMetaClass(SystemObjects.PROXYATTRIBUTE);
        }

        /// <summary>
        /// Read from INTERFACE_TS; null when missing, null-valued or not a DateTime property, and
        /// assigning null clears it.
        /// </summary>
        public DateTime? InterfaceTimestamp
        {
            get
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.INTERFACE_TS, out prop) && !prop.IsNull() && prop is CYVIVEX.Content.Property<DateTime>)
                    return ((CYVIVEX.Content.Property<DateTime>)prop).Value;

                return null;
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.INTERFACE_TS, out prop))
                    if (value.HasValue)
                        prop.SetValue(value.Value);
                    else
                        prop.SetValue(null);
            }
        }

        /// <summary>
        /// Reads the QUALITY property and returns -1 when it cannot be read; a failed write is
        /// ignored.
        /// </summary>
        public virtual int Quality
        {
            get
            {
                int val;
                if (TryGetPropertyValue<int>(SystemStrings.QUALITY, out val))
                    return val;

                return -1;
            }

            set
            {
                TrySetPropertyValue<int>(SystemStrings.QUALITY, value);
            }
        }

        /// <summary>
        /// Linked proxy under LK_PROXYREFERENCE; any other linked type yields null.
        /// </summary>
        public CYVIVEX.Interface.Proxy ProxyReference
        {
            get
            {
                var linkedObject = GetLinkedObject(SystemStrings.LK_PROXYREFERENCE);
                if (linkedObject != null && linkedObject is CYVIVEX.Interface.Proxy)
                    return linkedObject as CYVIVEX.Interface.Proxy;

                return null;
            }
            set
            {
                SetLinkedObject(SystemStrings.LK_PROXYREFERENCE, value);
            }
        }

        /// <summary>
        /// Stored Guid of the proxy link; writes are dropped unless the property exists as a
        /// GuidProperty.
        /// </summary>
        internal Guid? ProxyReferenceUID
        {
            get
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.LK_PROXYREFERENCE, out prop) && prop is CYVIVEX.Content.GuidProperty)
                    return ((CYVIVEX.Content.GuidProperty)prop).Value;

                return null;
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.LK_PROXYREFERENCE, out prop) && prop is CYVIVEX.Content.GuidProperty)
                    ((CYVIVEX.Content.GuidProperty)prop).Value = value;
            }
        }

        /// <summary>
        /// Renames before delegating: ITS reaches the base class as InterfaceTimestamp and
        /// LK_PROXYREFERENCE as ProxyReference.
        /// </summary>
        internal override bool TrySetAttributeValue<T>(string propertyName, T value)
        {
            switch (propertyName)
            {
                case "ITS":
                    return base.TrySetAttributeValue<T>("InterfaceTimestamp", value);

                case "LK_PROXYREFERENCE":
                    return base.TrySetAttributeValue<T>("ProxyReference", value);

                default:
                    return base.TrySetAttributeValue<T>(propertyName, value);
            }
        }

        /// <summary>
        /// Read-side counterpart with the same two renamings.
        /// </summary>
        internal override bool TryGetAttributeValue<T>(string propertyName, out T value)
        {
            switch (propertyName)
            {
                case "ITS":
                    return base.TryGetAttributeValue<T>("InterfaceTimestamp", out value);

                case "LK_PROXYREFERENCE":
                    return base.TryGetAttributeValue<T>("ProxyReference", out value);

                default:
                    return base.TryGetAttributeValue<T>(propertyName, out value);
            }
        }
    }
}
