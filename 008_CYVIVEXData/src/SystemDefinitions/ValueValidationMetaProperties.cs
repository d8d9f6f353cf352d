/*
 * Declares the UIDs, names and namespace for value validation limits and builds eight system
 * design meta properties from them: warning and error minimums and maximums, once as double and
 * once as integer. All eight share the System.ValueValidation namespace, and each double property
 * shares its name with its integer twin, so only the UID tells the two apart.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ValueValidationMetaProperties
    {
        #region MetaProperty Guid class members

        /// <summary>
        /// One UID per property. The double and integer sets are separate, so eight UIDs cover four
        /// names.
        /// </summary>
        public static Guid PROPERTY_UID_MIN_WARNING_DBL = Guid.Parse("fd1f6de5-72be-40c7-a0fe-fde145e524a7");
        public static Guid PROPERTY_UID_MAX_WARNING_DBL = Guid.Parse("e80af942-24f8-49e7-ab20-f69ed4b584d7");
        public static Guid PROPERTY_UID_MIN_VALUE_DBL = Guid.Parse("de6ad232-8839-4c4f-96ce-2f854f0c3f78");
        public static Guid PROPERTY_UID_MAX_VALUE_DBL = Guid.Parse("4cf98f2a-0c6b-4780-8d4c-9845741b773e");
        public static Guid PROPERTY_UID_MIN_WARNING_INT = Guid.Parse("f142a5e6-e391-44c0-95a7-8e909094dd75");
        public static Guid PROPERTY_UID_MAX_WARNING_INT = Guid.Parse("37992355-7e59-4f58-8fb4-855d28ce5497");
        public static Guid PROPERTY_UID_MIN_VALUE_INT = Guid.Parse("0b69ad79-1dbb-4a3c-90cf-239c81dd7f40");
        public static Guid PROPERTY_UID_MAX_VALUE_INT = Guid.Parse("2f4458d9-9400-49fa-9c85-52d62cf28669");

        #endregion MetaProperty Guid class members

        #region Namespace class members

        /// <summary>
        /// The only namespace here; all eight properties are created in it.
        /// </summary>
        public const string NS_SYSTEM_VALUEVALIDATION = "System.ValueValidation";

        #endregion Namespace class members

        #region Property Names

        /// <summary>
        /// Names repeat between the DBL and INT constants, so MIN_WARNING, MAX_WARNING, MIN_VALUE
        /// and MAX_VALUE each name two properties.
        /// </summary>
        public const string PROPERTY_NAME_MIN_WARNING_DBL = "MIN_WARNING";
        public const string PROPERTY_NAME_MAX_WARNING_DBL = "MAX_WARNING";
        public const string PROPERTY_NAME_MIN_VALUE_DBL = "MIN_VALUE";
        public const string PROPERTY_NAME_MAX_VALUE_DBL = "MAX_VALUE";
        public const string PROPERTY_NAME_MIN_WARNING_INT = "MIN_WARNING";
        public const string PROPERTY_NAME_MAX_WARNING_INT = "MAX_WARNING";
        public const string PROPERTY_NAME_MIN_VALUE_INT = "MIN_VALUE";
        public const string PROPERTY_NAME_MAX_VALUE_INT = "MAX_VALUE";

        #endregion Property Names

        /// <summary>
        /// Builds a new list on each call in a fixed order, the double set first and then the
        /// integer set.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> metaPropertyList = new CYVIVEXClassList<MetaProperty>();

            // Each property gets a type, name, namespace and UID from this class plus the same
            // false, 0 arguments, then a description naming the kind of limit and its number type.
            MetaProperty MinWarningDbl = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, Kernel.PropertyTypes.DOUBLE, ValueValidationMetaProperties.PROPERTY_NAME_MIN_WARNING_DBL, ValueValidationMetaProperties.NS_SYSTEM_VALUEVALIDATION, ValueValidationMetaProperties.PROPERTY_UID_MIN_WARNING_DBL, false, 0);
            MinWarningDbl.Description = "Min. value warning limit (Double)";
            MetaProperty MaxWarningDbl = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, Kernel.PropertyTypes.DOUBLE, ValueValidationMetaProperties.PROPERTY_NAME_MAX_WARNING_DBL, ValueValidationMetaProperties.NS_SYSTEM_VALUEVALIDATION, ValueValidationMetaProperties.PROPERTY_UID_MAX_WARNING_DBL, false, 0);
            MaxWarningDbl.Description = "Max. value warning limit (Double)";
            MetaProperty MinValueDbl = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, Kernel.PropertyTypes.DOUBLE, ValueValidationMetaProperties.PROPERTY_NAME_MIN_VALUE_DBL, ValueValidationMetaProperties.NS_SYSTEM_VALUEVALIDATION, ValueValidationMetaProperties.PROPERTY_UID_MIN_VALUE_DBL, false, 0);
            MinValueDbl.Description = "Min. value error limit (Double)";
            // The descriptions call the MIN_VALUE and MAX_VALUE properties error limits, while the
            // MIN_WARNING and MAX_WARNING properties are warning limits.
            MetaProperty MaxValueDbl = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, Kernel.PropertyTypes.DOUBLE, ValueValidationMetaProperties.PROPERTY_NAME_MAX_VALUE_DBL, ValueValidationMetaProperties.NS_SYSTEM_VALUEVALIDATION, ValueValidationMetaProperties.PROPERTY_UID_MAX_VALUE_DBL, false, 0);
            MaxValueDbl.Description = "Max. value error limit (Double)";

            // The double entries take indexes 0 to 3 in the returned list: min warning, max
            // warning, min value, max value.
            metaPropertyList.Add(MinWarningDbl);
            metaPropertyList.Add(MaxWarningDbl);
            metaPropertyList.Add(MinValueDbl);
            metaPropertyList.Add(MaxValueDbl);

            // The integer set mirrors the double set line for line, changing only the property
            // type, the INT constants and the description suffix.
            MetaProperty MinWarningInt = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, Kernel.PropertyTypes.INTEGER, ValueValidationMetaProperties.PROPERTY_NAME_MIN_WARNING_INT, ValueValidationMetaProperties.NS_SYSTEM_VALUEVALIDATION, ValueValidationMetaProperties.PROPERTY_UID_MIN_WARNING_INT, false, 0);
            MinWarningInt.Description = "Min. value warning limit (Integer)";
            MetaProperty MaxWarningInt = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, Kernel.PropertyTypes.INTEGER, ValueValidationMetaProperties.PROPERTY_NAME_MAX_WARNING_INT, ValueValidationMetaProperties.NS_SYSTEM_VALUEVALIDATION, ValueValidationMetaProperties.PROPERTY_UID_MAX_WARNING_INT, false, 0);
            MaxWarningInt.Description = "Max. value warning limit (Integer)";
            MetaProperty MinValueInt = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, Kernel.PropertyTypes.INTEGER, ValueValidationMetaProperties.PROPERTY_NAME_MIN_VALUE_INT, ValueValidationMetaProperties.NS_SYSTEM_VALUEVALIDATION, ValueValidationMetaProperties.PROPERTY_UID_MIN_VALUE_INT, false, 0);
            MinValueInt.Description = "Min. value error limit (Integer)";
            MetaProperty MaxValueInt = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, Kernel.PropertyTypes.INTEGER, ValueValidationMetaProperties.PROPERTY_NAME_MAX_VALUE_INT, ValueValidationMetaProperties.NS_SYSTEM_VALUEVALIDATION, ValueValidationMetaProperties.PROPERTY_UID_MAX_VALUE_INT, false, 0);
            MaxValueInt.Description = "Max. value error limit (Integer)";

            // The integer entries follow at indexes 4 to 7 in the same order, so index 6, for
            // example, is the integer MIN_VALUE property.
            metaPropertyList.Add(MinWarningInt);
            metaPropertyList.Add(MaxWarningInt);
            metaPropertyList.Add(MinValueInt);
            metaPropertyList.Add(MaxValueInt);

            // Returns eight entries in total; the list is built locally and nothing is kept in the
            // class.
            return metaPropertyList;
        }
    }
}
