/*
 * Defines two kinds of metaclass used by the kernel. ReferenceMetaClass drops the property named
 * by the update-session system string from its property list and turns off value-change logging.
 * MetaMetaClass is the metaclass that describes metaclasses or meta properties. It decides which
 * of the two roles it plays by comparing its Name with system settings, and that role sets its
 * parent, class type and runtime type name. Its inherited properties come only from
 * DefineInheritedMetaProperties, which shares a lock with the InheritedMetaProperties getter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Injection;
using System.Reflection;
using static CYVIVEX.Format.TypeConverters;
using CYVIVEX.Utility;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.SystemRule;

namespace CYVIVEX.Kernel
{
    #region MetaClassInstances

    #region ReferenceMetaClass
    public class ReferenceMetaClass : MetaClass
    {
        #region overrides

        [TypeConverter(typeof(MetaPropertyListConverter))]
        public override CYVIVEXClassList<MetaProperty> AllMetaProperties
        {
            get
            {
                CYVIVEXClassList<MetaProperty> allMetaProperties = base.AllMetaProperties;

                // The property is filtered out only when the update-session system string is
                // defined; a filtered result is a new list, otherwise the base list is returned
                // unchanged.
                if (Environment.TryGetSystemString(SystemStrings.UPDATESESSION, out var sUpdateSession))
                {
                    var subMetaProperties = new CYVIVEXClassList<MetaProperty>();
                    foreach (var mp in allMetaProperties)
                    {
                        // string.Equals(string) is ordinal and case-sensitive, so a name differing
                        // only in case is kept.
                        if (!mp.Name.Equals(sUpdateSession))
                        {
                            subMetaProperties.Add(mp);
                        }
                    }

                    return subMetaProperties;
                }

                return allMetaProperties;
            }
        }

        /// <summary>
        /// Value-change logging is off for every property of a reference class, whatever the
        /// property.
        /// </summary>
        protected override bool DetermineValueChangeLogActive(MetaProperty mProperty)
        {
            return false;
        }

        #endregion
    }
    #endregion ReferenceMetaClass

    #region MetaMetaClass
    public class MetaMetaClass : SystemDesignMetaClass
    {
        #region public methods

        /// <summary>
        /// A null environment yields null instead of throwing, so callers must check the result.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        { 
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.METACLASS);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Each call replaces the whole dictionary, so properties from an earlier call are
        /// discarded. Entries with a null or empty name are skipped with a warning. A duplicate
        /// name makes Dictionary.Add throw; the exception is logged below, and the entries added
        /// before it stay in place.
        /// </summary>
        public virtual void DefineInheritedMetaProperties(CYVIVEXClassList<MetaProperty> properties)
        {
            try
            {
                // The new dictionary is assigned and filled under the same lock the
                // InheritedMetaProperties getter takes, so a reader waits until filling is done
                // rather than seeing a partial set.
                lock (metaPropertyLock)
                {
                    m_inheritedMetaProperties = new Dictionary<string, MetaProperty>();
                    foreach (var p in properties)
                    {
                        if (!string.IsNullOrEmpty(p.Name))
                        {
                            m_inheritedMetaProperties.Add(p.Name, p);
                        }
                        else
                        {
                            CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 130, p, "Invalid MetaProperty name!");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(100, this, e);
            }
        }

        #endregion

        #region Overrides
        public override bool IsRelationData
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// For this class, creating a derivate is the same as creating an instance of it.
        /// </summary>
        public override BaseClass CreateNewDerivate()
        {
            return base.CreateNewInstance();
        }

        public override BaseClass CreateTemporaryDerivate()
        {
            return base.CreateTemporaryInstance();
        }

        /// <summary>
        /// Matches the Inheritance getter: the metaclass role maps to SYSTEMOBJECT's UID, and the
        /// meta-property role to METAPROPERTYROOT's. It returns null when neither role applies or
        /// the UID is not registered.
        /// </summary>
        public override Guid? InheritanceUID()
        {
            if (IsMetaMetaClass && Environment.TryGetSystemObjectUID(SystemObjects.SYSTEMOBJECT, out var retVal))
            {
                return retVal;
            }
            if (IsMetaMetaProperty && Environment.TryGetSystemObjectUID(SystemObjects.METAPROPERTYROOT, out retVal))
            {
                return retVal;
            }

            return null;
        }

        public override MetaClass Inheritance
        { 
            get
            {
                if (IsMetaMetaClass)
                {
                    return Environment.GetSystemMetaClass(SystemObjects.SYSTEMOBJECT);
                }
                if (IsMetaMetaProperty)
                {
                    return Environment.GetSystemMetaClass(SystemObjects.METAPROPERTYROOT);
                }
                return null;
            }
            set
            {
                throw new NotImplementedException(); // programming error - inheritance of the  metaclasses must not be changed
            }
        }

        /// <summary>
        /// Only the meta-property role reports CustomMetaProperty; every other name, even one
        /// matching no setting, reports MetaClass.
        /// </summary>
        public override MetaClassTypes ClassType
        {
            get
            {
                if (IsMetaMetaProperty)
                {
                    return MetaClassTypes.CustomMetaProperty;
                }

                return MetaClassTypes.MetaClass;
            }
        }

        /// <summary>
        /// Gives the CLR type used for instances: MetaClass for the metaclass role and
        /// SystemMetaProperty for the meta-property role.
        /// </summary>
        public override string RuntimeTypeName
        {
            get
            {
                if (IsMetaMetaClass)
                {
                    return typeof(MetaClass).FullName;
                }
                if (IsMetaMetaProperty)
                {
                    return typeof(SystemMetaProperty).FullName;
                }
                return "";
            }
        }

        public override CYVIVEXClassList<MetaClass> AllDerivates()
        {
            return Environment.CYVIVEXDataFactory().MetaClasses(); // all MetaClass derivates are also instances of MetaMetaClass
        }

        /// <summary>
        /// Returns a fresh copy built under the lock, which is empty until
        /// DefineInheritedMetaProperties has run.
        /// </summary>
        public override CYVIVEXClassList<MetaProperty> InheritedMetaProperties
        {
            get
            {
                var retVal = new CYVIVEXClassList<MetaProperty>();
                lock (metaPropertyLock)
                {
                    if (m_inheritedMetaProperties != null)
                    {
                        retVal.AddRange(m_inheritedMetaProperties.Values);
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Own properties come first, then inherited ones, with no removal of duplicates, so a name
        /// present in both sets appears twice.
        /// </summary>
        public override CYVIVEXClassList<MetaProperty> AllMetaProperties
        {
            get
            {
                var retVal = new CYVIVEXClassList<MetaProperty>();
                retVal.AddRange(MyMetaProperties().Values);
                retVal.AddRange(MyInheritedMetaProperties().Values);

                return retVal;
            }
        }
        #endregion overrides

        #region protected methods
        protected override void LoadRelations()
        {
        }

        protected override void ReloadTemporaryData()
        {
        }
        #endregion protected methods

        #region Private methods
        /// <summary>
        /// If both settings held the same name, Inheritance and RuntimeTypeName would treat the
        /// object as the metaclass role, while ClassType checks this property first and would
        /// report CustomMetaProperty.
        /// </summary>
        private bool IsMetaMetaProperty
        {
            get
            {
                if (Environment.TryGetSystemSetting(SystemSettings.MetaPropertyName, out string sMetaPropertyName))
                {
                    return this.Name.Equals(sMetaPropertyName);
                }
                return false;
            }
        }

        private bool IsMetaMetaClass
        {
            get
            {
                if (Environment.TryGetSystemSetting(SystemSettings.MetaTableName, out string metaClassName))
                {
                    return this.Name.Equals(metaClassName);
                }
                return false;
            }
        }
        #endregion private methods
    }
    #endregion MetaMetaClass
    #endregion MetaClassInstances
}
