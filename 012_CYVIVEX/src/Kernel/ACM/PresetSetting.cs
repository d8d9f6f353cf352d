using System;

namespace CYVIVEX.Kernel.ACM
{
    /// <summary>
    /// A single typed preset setting; the type selects which value property is read or written.
    /// </summary>
    public class PresetSetting : CYVIVEX.Content.ContentClass
    {
        /// <summary>
        /// The system preset settings.
        /// </summary>
        /// <param name="environment">The connected ObjectLive environment.</param>
        /// <returns>The system metaclass for system preset settings.</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.PRESET_SETTINGS);
            }
            return null;
        }

        /// <summary>
        /// Gets the key value of the <see cref="PresetSetting"/> meta class.
        /// This code is the same as the <see cref="Key"/> but as an integer value.
        /// </summary>
        /// <value>
        /// The key value.
        /// </value>
        public virtual int KEY
        {
            get
            {
                int ret;
                if (TryGetPropertyValue<int>(SystemStrings.KEY, out ret))
                {
                    return ret;
                }

                // A missing key reads as the undefined key value.
                return (int)PresetKeys.undefined;
            }
            set
            {
                TrySetPropertyValue<int>(SystemStrings.KEY, value);
            }
        }

        /// <summary>
        /// Gets the key value of the <see cref="PresetSetting"/> meta class
        /// If the key is not defined <see cref="PresetKeys.undefined"/> will be returned.
        /// </summary>
        /// <value>
        /// The key value.
        /// </value>
        public virtual PresetKeys Key
        {
            get
            {
                int resultKey = KEY;
                // Numbers outside the enum map to undefined instead of casting to an unnamed
                // value.
                if (Enum.IsDefined(typeof(PresetKeys), resultKey))
                {
                    return (PresetKeys)resultKey;
                }
                return PresetKeys.undefined;
            }
            set
            {
                KEY = (int)value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="PresetSetting"/>.
        /// </summary>
        /// <value>
        /// A <see cref="System.String"/> representing the name of the setting.
        /// If the key is undefined the name parameter will be returned.
        /// </value>
        public override string Name
        {
            get
            {
                // A defined key gives the enum name as the setting name, so keyed settings with
                // the same key merge by that name regardless of their stored name.
                if (Key != PresetKeys.undefined)
                {
                    return Key.ToString();
                }
                else
                {
                    return base.Name;
                }
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        /// <value>
        /// The type of the property.
        /// </value>
        public virtual PropertyTypes PropertyType
        {
            get
            {
                int ret;
                if (TryGetPropertyValue<int>(SystemStrings.TYPE, out ret) && Enum.IsDefined(typeof(PropertyTypes), ret))
                {
                    return (PropertyTypes)ret;
                }

                return PropertyTypes.undefined;
            }
            internal set
            {
                TrySetPropertyValue(SystemStrings.TYPE, (int)value);
            }
        }

        /// <summary>
        /// Gets the the property value of the setting.
        /// </summary>
        /// <value>
        /// The property value as an object.
        /// If no value could be representing the <see cref="PropertyType"/> a null
        /// will be returned.
        /// </value>
        public virtual Object Value
        {
            get
            {
                // Only the value property matching PropertyType is read; an unknown type gives
                // null.
                switch (PropertyType)
                {
                    case PropertyTypes.Boolean:
                        return VALUE_BOOL;

                    case PropertyTypes.String:
                        return VALUE_STR;

                    case PropertyTypes.Integer:
                        return VALUE_INT;

                    case PropertyTypes.Double:
                        return VALUE_DOUBLE;

                    default:
                        return null;
                }
            }
            set
            {
                // Values whose runtime type does not match PropertyType are silently ignored.
                switch (PropertyType)
                {
                    case PropertyTypes.Boolean:
                        if (value is bool)
                        {
                            VALUE_BOOL = (bool)value;
                        }
                        break;
                    case PropertyTypes.String:
                        if (value is string)
                        {
                            VALUE_STR = value.ToString();
                        }
                        break;
                    case PropertyTypes.Integer:
                        if (value is int)
                        {
                            VALUE_INT = (int)value;
                        }
                        break;
                    case PropertyTypes.Double:
                        if (value is double)
                        {
                            VALUE_DOUBLE = (double)value;
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        private T InternalGetValue<T>(SystemStrings key)
        {
            T ret;
            if (TryGetPropertyValue(key, out ret))
            {
                return ret;
            }

            // A missing property yields the default: null, 0 or false.
            return default(T);
        }

        protected virtual string VALUE_STR
        {
            get
            {
                return InternalGetValue<string>(SystemStrings.VALUE_STRING);
            }
            set
            {
                TrySetPropertyValue<string>(SystemStrings.VALUE_STRING, value);
            }
        }

        protected virtual int VALUE_INT
        {
            get
            {
                return InternalGetValue<int>(SystemStrings.VALUE_INT);
            }
            set
            {
                TrySetPropertyValue<int>(SystemStrings.VALUE_INT, value);
            }
        }

        protected virtual bool VALUE_BOOL
        {
            get
            {
                return InternalGetValue<bool>(SystemStrings.VALUE_BOOL);
            }
            set
            {
                TrySetPropertyValue(SystemStrings.VALUE_BOOL, value);
            }
        }

        protected virtual double VALUE_DOUBLE
        {
            get
            {
                return InternalGetValue<double>(SystemStrings.VALUE_DOUBLE);
            }
            set
            {
                TrySetPropertyValue(SystemStrings.VALUE_DOUBLE, value);
            }
        }
    }
}
