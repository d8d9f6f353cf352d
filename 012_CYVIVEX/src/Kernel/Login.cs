/*
 * Login content object that holds login name, password, admin flags and allowed OS types in named
 * properties. It links to a consumer, and its tenants are derived from that consumer through a
 * system relation. Password checks are delegated to a LoginValidator built by the overridable
 * GetLoginValidatorInstance, which is DefaultLoginValidator unless customized. The active rules
 * add a uniqueness check on the login-name property, and OS types are stored as a
 * semicolon-separated string of enum numbers that is parsed on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Injection;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Kernel
{
    public class Login : ContentClass, ILogin
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.UBIKLOGIN);
            }
            return null;
        }


        /// <summary>
        /// Builds a fresh list on every read: the base rules plus a UniqueStringPropertyRule on the
        /// property whose name the LOGINNAME system string resolves to. If that string isn't found,
        /// no uniqueness rule is added.
        /// </summary>
        protected override List<IRule> ActiveRules
        {
            get
            {
                List<IRule> result = new List<IRule>();
                result.AddRange(base.ActiveRules);

                string loginName;
                if (Environment.TryGetSystemString(SystemStrings.LOGINNAME, out loginName))
                {
                    result.Add(new SystemRule.UniqueStringPropertyRule(Environment) { CheckedPropertyName = loginName });
                }

                return result;
            }
        }


        /// <summary>
        /// Null when the CONSUMER link is unset or points to an object that isn't a Consumer.
        /// </summary>
        public virtual Consumer Consumer
        {
            get
            {
                BaseClass value = GetLinkedObject(SystemStrings.CONSUMER);
                if (value != null && value is Consumer)
                {
                    return (Consumer)value;
                }
                return null;
            }
            set
            {
                SetLinkedObject(SystemStrings.CONSUMER, value);
            }
        }


        /// <summary>
        /// Returns an empty list, never null, when there is no consumer or the tenant-consumer
        /// relation isn't defined. Otherwise it collects the Tenant objects that relate to the
        /// consumer through that relation and ignores objects of other types.
        /// </summary>
        public virtual CYVIVEXClassList<Tenant> Tenants()
        {
            CYVIVEXClassList<Tenant> result = new CYVIVEXClassList<Tenant>();
            if (Consumer != null)
            {
                Relationship relation = Environment.GetSystemRelation(SystemObjects.RELATION_TENANT_CONSUMER);
                if (relation != null)
                {
                    result.AddRangeUnique(Consumer.RelatesFrom(relation).OfType<Tenant>());
                }
            }
            return result;
        }


        /// <summary>
        /// Takes the first entry of Tenants(), which is rebuilt on every read, so which tenant
        /// counts as primary depends on the order RelatesFrom yields them.
        /// </summary>
        public virtual Tenant PrimaryTenant
        {
            get
            {
                CYVIVEXClassList<Tenant> lst = Tenants();
                if (lst != null && lst.Count > 0)
                {
                    return lst[0];
                }
                return null;
            }
        }


        /// <summary>
        /// Both admin flags read false when the property is missing or can't be read as bool.
        /// </summary>
        public virtual bool AdminRights
        {
            get
            {
                bool value;
                if (TryGetPropertyValue<bool>(SystemStrings.ADMINRIGHTS, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                TrySetPropertyValue<bool>(SystemStrings.ADMINRIGHTS, value);
            }
        }


        public virtual bool SystemAdminRights
        {
            get
            {
                bool value;
                if (TryGetPropertyValue<bool>(SystemStrings.SYSADMINRIGHTS, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                TrySetPropertyValue<bool>(SystemStrings.SYSADMINRIGHTS, value);
            }
        }


        /// <summary>
        /// Alias of SystemAdminRights under the property's uppercase name.
        /// </summary>
        public bool SYSADMINRIGHTS
        {
            get
            {
                return SystemAdminRights;
            }
            set
            {
                SystemAdminRights = value;
            }
        }


        /// <summary>
        /// Returns an empty string, not null, when the PASSWORD property can't be read.
        /// </summary>
        public virtual string Password
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>(SystemStrings.PASSWORD, out value))
                {
                    return value;
                }
                return "";
            }
            set
            {
                TrySetPropertyValue<string>(SystemStrings.PASSWORD, value);
            }
        }


        /// <summary>
        /// Overridable through customizing; the validator it returns decides how ValidatePassword
        /// checks credentials.
        /// </summary>
        [MethodCustomizing(true)]
        protected virtual LoginValidator GetLoginValidatorInstance()
        {
            return new DefaultLoginValidator(this);
        }

        public virtual bool ValidatePassword(string password)
        {
            // hole Validator
            LoginValidator lv = GetLoginValidatorInstance();
            // A null validator counts as a failed check.
            return lv != null && lv.ValidatePassword(password);
        }


        /// <summary>
        /// True only when the password property is an EncryptedTextProperty whose PasswordHash()
        /// returns -1; a missing or differently typed property yields false.
        /// </summary>
        public bool HasWeakPassword()
        {
            BaseProperty pwd;
            if (TryGetSystemProperty(SystemStrings.PASSWORD, out pwd))
            {
                EncryptedTextProperty tp = pwd as EncryptedTextProperty;
                if (tp != null)
                {
                    return tp.PasswordHash() == -1;
                }
            }
            return false;
        }


        public virtual string LOGINNAME
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>(SystemStrings.LOGINNAME, out value))
                {
                    return value;
                }
                return "";
            }
            set
            {
                TrySetPropertyValue<string>(SystemStrings.LOGINNAME, value);
            }
        }

        public string LoginName
        {
            get
            {
                return LOGINNAME;
            }
        }


        /// <summary>
        /// Reads base64 text from the property named by GetCustomIconPropertyName and decodes it.
        /// Because that method returns null here, this stays null unless it is overridden. Text
        /// that isn't valid base64 makes Convert.FromBase64String throw a FormatException.
        /// </summary>
        public virtual byte[] CustomIcon
        {
            get
            {
                string pName = GetCustomIconPropertyName();
                if (!String.IsNullOrEmpty(pName))
                {
                    string txt;
                    if (TryGetValue<string>(pName, out txt))
                    {
                        if (!String.IsNullOrEmpty(txt))
                        {
                            return Convert.FromBase64String(txt);
                        }
                    }
                }
                return null;
            }
        }


        [MethodCustomizing(true)]
        public virtual string GetCustomIconPropertyName()
        {
            return null;
        }


        /// <summary>
        /// Semicolon-separated numeric OSTypes values such as "1;3"; reads as an empty string when
        /// unset.
        /// </summary>
        public virtual string OS_TYPES
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>("OS_TYPES", out value))
                {
                    return value;
                }
                return "";
            }
            set
            {
                TrySetPropertyValue<string>("OS_TYPES", value);
            }
        }


        /// <summary>
        /// Splits OS_TYPES on the separator and keeps the entries TryParseOSType accepts, in order,
        /// with duplicates kept. For example, "1;x;;3" yields the values for 1 and 3 if both are
        /// defined, dropping "x" and the empty entry. A value with no separator is parsed whole,
        /// which gives the same result as splitting it.
        /// </summary>
        public virtual List<OSTypes> GetOSTypes()
        {
            List<OSTypes> allOsTypes = new List<OSTypes>();
            if (!String.IsNullOrEmpty(OS_TYPES)) // all types
            {
                if (OS_TYPES.Contains(OSTYPES_SEPERATOR))
                {
                    foreach (string element in OS_TYPES.Split(OSTYPES_SEPERATOR))
                    {
                        OSTypes currentType;
                        if (TryParseOSType(element, out currentType))
                        {
                            allOsTypes.Add(currentType);
                        }
                    }
                }
                else
                {
                    OSTypes currentType;
                    if (TryParseOSType(OS_TYPES, out currentType))
                    {
                        allOsTypes.Add(currentType);
                    }
                }
            }
            return allOsTypes;
        }


        /// <summary>
        /// Accepts only integer text that is a defined OSTypes value, so enum member names are
        /// rejected. On failure, type is left at the enum's zero value.
        /// </summary>
        public static bool TryParseOSType(string osType, out OSTypes type)
        {
            type = new OSTypes();

            int i;
            if (Int32.TryParse(osType, out i) && Enum.IsDefined(typeof(OSTypes), i))
            {
                type = (OSTypes)i;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Unknown, or an OS_TYPES that is empty or wholly unparseable, allows any type; otherwise
        /// osType must appear in the parsed list.
        /// </summary>
        public bool IsValidOSType(OSTypes osType)
        {
            List<OSTypes> allOsTypes = GetOSTypes();

            // null is always OK...
            if (osType == OSTypes.Unknown || allOsTypes.Count == 0)
            {
                return true;
            }

            // test type
            List<OSTypes> osTypes = GetOSTypes();
            foreach (OSTypes type in osTypes)
            {
                if (type == osType)
                {
                    return true;
                }
            }
            return false;
        }


        public const char OSTYPES_SEPERATOR = ';';


        public Login() : base() { }
    }
}
