/*
 * Defines the namespace, names and fixed UIDs of six system meta-properties for dynamic selective
 * lists, and builds all of them in one call. DefineSystemMetaProperties passes the environment, a
 * property type, a name constant, NS_SYSTEM_LIST and the matching UID field to
 * SystemDesignMetaProperty.CreateSystemDesignMetaProperty for each one. It then sets a description
 * on each, and an index type on the two relation properties. It returns them together in a single
 * list.
 */
using System;
using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Holds the definition of the system MetaProperties that control
    /// dynamic selective lists
    /// </summary>
    public class DynSelectiveListMetaProperties
    {
        #region Namespaces
        /// <summary>
        /// Every property built below is created in this one namespace, so all six share it.
        /// </summary>
        public const string NS_SYSTEM_LIST = "System.List";
        #endregion
        #region MetaProperties
        /// <summary>
        /// Each UID field pairs with the name constant on the following line, and the two are
        /// always passed together to the same creation call.
        /// </summary>
        public static Guid PROPERTY_UID_DYN_SL = Guid.Parse("06101968-47e7-4331-b317-25c1faaa2808");
        public const string PROPERTY_NAME_DYN_SL = "DYNAMIC_SELECTIVE_LIST";

        /// <summary>
        /// Created as a boolean property; the IGNORE_NULL pair further down is the only other
        /// boolean.
        /// </summary>
        public static Guid PROPERTY_UID_IS_MULTI_VALUE_STRING = Guid.Parse("0a235bbb-9260-466b-a9a6-fe44b0267848");
        public const string PROPERTY_NAME_IS_MULTI_VALUE_STRING = "IS_MULTI_VALUE_STRING";

        public static Guid PROPERTY_UID_DEPENDENCY_CLASS = Guid.Parse("227da687-767b-4780-8ce7-9e2b2c49dd97");
        public const string PROPERTY_NAME_DEPENDENCY_CLASS = "DEPENDENCY_CLASS";

        /// <summary>
        /// Created as a string property, like QUERY_CRITERION_NAME below, so the value is held as
        /// text rather than as a relation.
        /// </summary>
        public static Guid PROPERTY_UID_DEPENDENCY_PROPERTY_NAME = Guid.Parse("b9c740f5-854d-4e25-b6d2-c1c81fae2686");
        public const string PROPERTY_NAME_DEPENDENCY_PROPERTY_NAME = "DEPENDENCY_PROPERTY_NAME";

        public static Guid PROPERTY_UID_QUERY_CRITERION_NAME = Guid.Parse("b364ddf2-89f5-4cfc-bd8c-1c2ad960dad0");
        public const string PROPERTY_NAME_QUERY_CRITERION_NAME = "QUERY_CRITERION_NAME";

        public static Guid PROPERTY_UID_IGNORE_NULL = Guid.Parse("5a57ffca-5917-4592-91f1-b4f058608ae7");
        public const string PROPERTY_NAME_IGNORE_NULL = "IGNORE_NULL";
        #endregion
        #region Class creation
        /// <summary>
        /// Creates the System MetaProperties that govern dynamic selective lists
        /// </summary>
        /// <param name="environment">Universe wide environment</param>
        /// <returns>List of system defined metaproperties</returns>
        /// <exception cref="ArgumentException">When the UID of a system object is already reseved</exception>
        /// <remarks>
        /// The corresponding system objects will have name equal to the constant PROPERTY_NAME defined in this class
        /// </remarks>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // Nothing is added until all six properties have been created, so if any creation
            // throws, the caller gets no partial list.
            CYVIVEXClassList<MetaProperty> res = new CYVIVEXClassList<MetaProperty>();
            SystemDesignMetaProperty dynSL = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.relation,
                PROPERTY_NAME_DYN_SL,
                NS_SYSTEM_LIST,
                PROPERTY_UID_DYN_SL);
                // Only the two relation properties (this one and DEPENDENCY_CLASS) set an index
                // type, both IndexedAllowDuplicates; the boolean and string properties keep
                // whatever index type creation assigns.
                dynSL.IndexType = PropertyIndexTypes.IndexedAllowDuplicates;
                dynSL.Description = "Dynamic selective list";

            // Unlike the relation properties, this one gets only a description.
            SystemDesignMetaProperty isMultiVal = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.boolean,
                PROPERTY_NAME_IS_MULTI_VALUE_STRING,
                NS_SYSTEM_LIST,
                PROPERTY_UID_IS_MULTI_VALUE_STRING);
                isMultiVal.Description = "Is multi value string";

            SystemDesignMetaProperty dependencyClass = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.relation,
                PROPERTY_NAME_DEPENDENCY_CLASS,
                NS_SYSTEM_LIST,
                PROPERTY_UID_DEPENDENCY_CLASS);
                dependencyClass.IndexType = PropertyIndexTypes.IndexedAllowDuplicates;
                dependencyClass.Description = "Dependency class";

            SystemDesignMetaProperty dependencyName = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.string_property,
                PROPERTY_NAME_DEPENDENCY_PROPERTY_NAME,
                NS_SYSTEM_LIST,
                PROPERTY_UID_DEPENDENCY_PROPERTY_NAME);
                dependencyName.Description = "Dependency property name";

            SystemDesignMetaProperty dependencyCriterion = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.string_property,
                PROPERTY_NAME_QUERY_CRITERION_NAME,
                NS_SYSTEM_LIST,
                PROPERTY_UID_QUERY_CRITERION_NAME);
                dependencyCriterion.Description = "Query criterion name";
            
            // This is the last property created, so a reserved UID here still aborts after the
            // first five were already made.
            SystemDesignMetaProperty ignoreNull = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.boolean,
                PROPERTY_NAME_IGNORE_NULL,
                NS_SYSTEM_LIST,
                PROPERTY_UID_IGNORE_NULL);
                ignoreNull.Description = "Ignore null";

            // The add order fixes the list order: DYNAMIC_SELECTIVE_LIST at index 0 through
            // IGNORE_NULL at index 5, matching the order of the constants above.
            res.Add(dynSL);
            res.Add(isMultiVal);
            res.Add(dependencyClass);
            res.Add(dependencyName);
            res.Add(dependencyCriterion);
            res.Add(ignoreNull);
            return res;
        }
        #endregion
    }
}
