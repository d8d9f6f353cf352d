/*
 * Base for attributes attached to content: each attribute links to an owning object and a meta
 * property and keeps a key, a validation timestamp and a validation user in system properties.
 * Typed accessors wrap those stored properties, returning null or NO_KEY when a property is
 * missing or of another type, and skipping writes in that case. TrySetAttributeValue and
 * TryGetAttributeValue map stored names such as OWNER or VTS to the accessor names passed to
 * TrySetValue and TryGetValue, and subclasses extend that mapping. Copying is not supported.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Data;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel.Attributes
{
    /// <summary>
    /// CYVIVEX-Attribute are used to add system related information about logging, tracking and additional properties to content. It is part of the CYVIVEX-Kernel.
    /// </summary>
    public abstract class CYVIVEXAttribute : CYVIVEX.Content.ContentClass
    {
        /// <summary>
        /// Returned by AttributeKey when no integer KEY property can be read.
        /// </summary>
        public const int NO_KEY = -99;

        /// <summary>
        /// Init AttributeProperties
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mProperty"></param>
        /// <param name="key">The Key is used to get the attribute of a classname_property</param>
        public virtual void Initialize(RelationalObject owner, CYVIVEX.Kernel.MetaProperty mProperty, int key)
        {
            // Owner and meta property are kept as linked objects, not plain fields.
            Owner = owner;
            MetaProperty = mProperty;
            // Dereferences mProperty, so a null meta property throws here, after Owner and
            // MetaProperty were already assigned.
            Name = mProperty.Name;
            // Written to the KEY property; the result of that write is discarded, so a failed
            // write goes unnoticed.
            AttributeKey = key;
        }

        /// <summary>
        /// Attributes never count as system objects, whatever the base class reports.
        /// </summary>
        override public bool IsSystemObject
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Should never be used...
        /// </summary>
        /// <returns></returns>
        public override BaseClass Copy()
        {
            // Attributes cannot be copied; any call throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the VALIDATION_TS system property; null when it is missing, holds null, or is not
        /// a DateTime property.
        /// </summary>
        public DateTime? ValidationTimestamp
        {
            get
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.VALIDATION_TS, out prop) && !prop.IsNull() && prop is CYVIVEX.Content.Property<DateTime>)
                    return ((CYVIVEX.Content.Property<DateTime>)prop).Value;

                return null;
            }
            set
            {
                BaseProperty prop;
                // Writes only when the property exists: a null value clears it, otherwise the
                // DateTime is set; with no property the assignment is ignored.
                if (TryGetSystemProperty(SystemStrings.VALIDATION_TS, out prop))
                    if (value.HasValue)
                        prop.SetValue(value.Value);
                    else
                        prop.SetValue(null);
            }
        }

        /// <summary>
        /// Must be internal, because it is not allowed to update DB internally
        /// </summary>
        internal DateTime? OriginalValidationTimeStamp
        {
            get
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.VALIDATION_TS, out prop))
                {
                    // Value as loaded, before local changes; the as cast gives null when the
                    // origin value is not a DateTime.
                    return prop.GetOriginValue() as DateTime?;
                }

                return null;
            }
        }

        /// <summary>
        /// Resolves the VALIDATIONUSER link; any linked object that is not a Login yields null.
        /// </summary>
        public Login ValidationUser
        {
            get
            {
                var linkedObject = GetLinkedObject(SystemStrings.VALIDATIONUSER);
                if (linkedObject != null && linkedObject is Login)
                    return linkedObject as Login;

                return null;
            }
            set
            {
                SetLinkedObject(SystemStrings.VALIDATIONUSER, value);
            }
        }

        /// <summary>
        /// The same VALIDATIONUSER property, read as its stored Guid instead of the linked object.
        /// </summary>
        public Guid? ValidationUserUID
        {
            get
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.VALIDATIONUSER, out prop) && prop is CYVIVEX.Content.GuidProperty)
                    return ((CYVIVEX.Content.GuidProperty)prop).Value;

                return null;
            }
            set
            {
                BaseProperty prop;
                // Writes only when the property exists and is a GuidProperty; otherwise the value
                // is dropped.
                if (TryGetSystemProperty(SystemStrings.VALIDATIONUSER, out prop) && prop is CYVIVEX.Content.GuidProperty)
                    ((CYVIVEX.Content.GuidProperty)prop).Value = value;
            }
        }

        internal Guid? OriginalValidationUserUID
        {
            get
            {
                BaseProperty prop;
                // Origin value of the user link, or null when it is not a Guid.
                if (TryGetSystemProperty(SystemStrings.VALIDATIONUSER, out prop))
                    return prop.GetOriginValue() as Guid?;

                return null;
            }
        }

        /// <summary>
        /// Must not be protected, because child DataFactory needs to update the owner (only the owning instance can set it)
        /// </summary>
        public RelationalObject Owner
        {
            // Owner link; null when unset or not a RelationalObject. Only this class and
            // subclasses can set it, as Initialize does.
            get
            {
                var linkedObject = GetLinkedObject(SystemStrings.OWNER);
                if (linkedObject != null && linkedObject is RelationalObject)
                    return linkedObject as RelationalObject;

                return null;
            }
            protected set
            {
                SetLinkedObject(SystemStrings.OWNER, value);
            }
        }

        /// <summary>
        /// Must be internal, because it is not allowed to update DB internally
        /// </summary>
        internal virtual Guid? OwnerUID
        {
            // Stored Guid of the owner link, read from the OWNER system property.
            get
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.OWNER, out prop) && prop is CYVIVEX.Content.GuidProperty)
                    return ((CYVIVEX.Content.GuidProperty)prop).Value;

                return null;
            }
        }

        /// <summary>
        /// Meta property this attribute belongs to, kept under METAPROPERTYTEMPLATE; null when the
        /// link is not a MetaProperty.
        /// </summary>
        public MetaProperty MetaProperty
        {
            get
            {
                var linkedObject = GetLinkedObject(SystemStrings.METAPROPERTYTEMPLATE);
                if (linkedObject != null && linkedObject is MetaProperty)
                    return linkedObject as MetaProperty;

                return null;
            }
            protected set
            {
                SetLinkedObject(SystemStrings.METAPROPERTYTEMPLATE, value);
            }
        }

        /// <summary>
        /// Integer from the KEY property, or NO_KEY, which is -99, when it cannot be read.
        /// </summary>
        internal virtual int AttributeKey
        {
            get
            {
                int val;
                if (TryGetPropertyValue<int>(SystemStrings.KEY, out val))
                    return val;

                return NO_KEY;
            }

            set
            {
                TrySetPropertyValue<int>(SystemStrings.KEY, value);
            }
        }

        /// <summary>
        /// Maps stored property names to accessor names before delegating to TrySetValue; a value
        /// for VTS is written through ValidationTimestamp, and any unlisted name passes through
        /// unchanged.
        /// </summary>
        internal virtual bool TrySetAttributeValue<T>(string propertyName, T value)
        {
            switch (propertyName)
            {
                case "OWNER":
                    return TrySetValue<T>("Owner", value);

                case "VTS":
                    return TrySetValue<T>("ValidationTimestamp", value);

                case "VALIDATIONUSER":                    
                    // Compares type names, so only a T of exactly Guid? goes to ValidationUserUID;
                    // a plain Guid or a Login goes to ValidationUser.
                    if (typeof (T).ToString() == typeof(Guid?).ToString())
                        return TrySetValue("ValidationUserUID", value);

                    return TrySetValue("ValidationUser", value);

                default:
                    return TrySetValue<T>(propertyName, value);
            }
        }

        /// <summary>
        /// Read-side mapping; here VALIDATIONUSER always maps to ValidationUser, whatever T is.
        /// </summary>
        internal virtual bool TryGetAttributeValue<T>(string propertyName, out T value)
        {
            switch (propertyName)
            {
                case "OWNER":
                    return TryGetValue<T>("Owner", out value);

                case "VTS":
                    return TryGetValue<T>("ValidationTimestamp", out value);

                case "VALIDATIONUSER":
                    return TryGetValue<T>("ValidationUser", out value);

                default:
                    return TryGetValue(propertyName, out value);
            }
        }

        /// <summary>
        /// Protected, so instances come only from subclasses.
        /// </summary>
        protected CYVIVEXAttribute()
        {

        }
    }
}
