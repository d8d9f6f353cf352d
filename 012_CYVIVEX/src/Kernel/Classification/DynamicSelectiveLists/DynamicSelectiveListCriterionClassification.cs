/*
 * Declares the system classification for criteria of selective list items. Each of its six meta
 * properties comes as a pair of constants: a property name string and a fixed UID. The constructor
 * gives the classification its coded identity and registers the six UIDs as its meta properties.
 * Other code can use the name constants to address the same properties by name.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification.DynamicSelectiveLists
{
    public class DynamicSelectiveListCriterionClassification : SystemClassification
    {
        /// <summary>
        /// Identifies this classification; the constructor passes it to the base class.
        /// </summary>
        public static Guid GUID = new Guid("413F34A9-762A-42BC-A5F5-BB8A6EE7B160");

        /// <summary>
        /// Dynamic selective list
        /// </summary>
        public static string DYN_SL_PROPERTY_NAME = "DYNAMIC_SELECTIVE_LIST";
        /// <summary>
        /// The UID fields are readonly, but their matching name fields are plain static strings and
        /// can be reassigned at run time.
        /// </summary>
        public static readonly Guid DYN_SL_PROPERTY_UID = Guid.Parse("38195db0-1e08-4c1a-9ebf-66eb83087cd8");
        /// <summary>
        /// Multi value string
        /// </summary>
        public static string IS_MULTI_VAL_PROPERTY_NAME = "IS_MULTI_VALUE_STRING";
        public static readonly Guid IS_MULTI_VAL_PROPERTY_UID = Guid.Parse("5a16606a-3958-4ca0-bd9f-f91862058d22");

        /// <summary>
        /// Dependency Class.
        /// </summary>
        public static string DEPENDENCY_CLASS_PROPERTY_NAME = "DEPENDENCY_CLASS";
        public static readonly Guid DEPENDENCY_CLASS_PROPERTY_UID = Guid.Parse("f8a96a91-d0e7-4215-9d92-ce9fd0b1f18d");

        /// <summary>
        /// Dependency Property.
        /// </summary>
        public static string DEPENDENCY_PROP_PROPERTY_NAME = "DEPENDENCY_PROPERTY_NAME";
        public static readonly Guid DEPENDENCY_PROP_PROPERTY_UID = Guid.Parse("2207ba2a-51e8-4ba8-8477-80775e122b4a");

        /// <summary>
        /// Query Criterion Name.
        /// </summary>
        public static string QUERY_CRIT_PROPERTY_NAME = "QUERY_CRITERION_NAME";
        public static readonly Guid QUERY_CRIT_PROPERTY_UID = Guid.Parse("07986c8e-ff66-4d63-9b83-cca32a800941");

        /// <summary>
        /// Ignore Null
        /// </summary>
        public static string IGNORE_NULL_PROPERTY_NAME = "IGNORE_NULL";
        public static readonly Guid IGNORE_NULL_PROPERTY_UID = Guid.Parse("55bedaaf-ca8b-4c5d-bdac-7dbd6cf110fe");

        public DynamicSelectiveListCriterionClassification(CYVIVEXEnvironment environment) : base(GUID, environment) {
            CodedName = "SYSCLS_DYNAMIC_SELECTIVE_LIST_CRITERION";
            CodedNamespace = "System.Classification.Lists";
            CodedDescription = "Selective list item criterion";
            // Only the UIDs are registered, in this order; the name constants play no part in the
            // registration.
            DefineMetaProperties(new List<Guid>() {
                DYN_SL_PROPERTY_UID,
                IS_MULTI_VAL_PROPERTY_UID,
                DEPENDENCY_CLASS_PROPERTY_UID,
                DEPENDENCY_PROP_PROPERTY_UID,
                QUERY_CRIT_PROPERTY_UID,
                IGNORE_NULL_PROPERTY_UID });
        }
    }
}
