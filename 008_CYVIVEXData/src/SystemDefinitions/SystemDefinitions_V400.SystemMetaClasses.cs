/*
 * Declares one protected slot per system metaclass, grouped by area, and turns a list of
 * metaclasses into the environment's registered system objects. DefineSystemMetaClasses calls
 * three steps in a fixed order: SetMetaClassMembers with the environment, then GetMetaClassList to
 * build the list, then AssignSystemMetaClasses to walk that list. The walk registers with the
 * environment each entry that reports a SystemObjects value other than None. The slots are the
 * state the steps share inside this partial class, and the list that was walked is the one
 * returned.
 */
namespace CYVIVEX.Data.SystemDefinitions
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using CYVIVEX.Kernel;
    using CYVIVEX.Kernel.Content;

    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        #region UIActionMetaClasses

        /// <summary>
        /// Every slot in this file is a protected auto-property with no initializer, so it reads
        /// null until some code assigns it; other parts of this partial class and derived types can
        /// both set and read it.
        /// </summary>
        protected CustomRelationViewItemMetaClass CustomRelationViewItemMetaClass { get; set; }
        protected ReferenceViewItemMetaClass ReferenceViewItemMetaClass { get; set; }
        protected CustomReferenceViewItemMetaClass CustomReferenceViewItemMetaClass { get; set; }
        protected MetaQueryViewItemMetaClass MetaQueryViewItemMetaClass { get; set; }
        protected CustomMetaQueryViewItemMetaClass CustomMetaQueryViewItemMetaClass { get; set; }

        #endregion UIActionMetaClasses

        #region MetaProxyMetaClasses

        /// <summary>
        /// Whether an object held in any of these slots is registered as a system object depends
        /// only on its runtime type and SystemObject value in AssignSystemMetaClasses, not on the
        /// region where the slot is declared.
        /// </summary>
        protected MetaProxyMetaClass MetaProxyMetaClass { get; set; }
        protected InterfaceAdminMetaClass InterfaceAdminMetaClass { get; set; }
        protected InterfaceExecutionMetaClass InterfaceExecutionMetaClass { get; set; }
        protected MetaProxyPropertyMetaClass MetaProxyPropertyMetaClass { get; set; }

        #endregion MetaProxyMetaClasses

        #region InterfaceMetaClasses

        protected ProxyRootMetaClass ProxyRootMetaClass { get; set; }
        protected ProxyAttributeMetaClass ProxyAttributeMetaClass { get; set; }
        protected InterfaceAttributeMetaClass InterfaceAttributeMetaClass { get; set; }
        protected ComosAttributeMetaClass ComosAttributeMetaClass { get; set; }
        protected ComosCDeviceAttributeMetaClass ComosCDeviceAttributeMetaClass { get; set; }
        protected LiveValueDataPointMetaClass LiveValueDataPointMetaClass { get; set; }
        protected LiveValueMetaPropertyMetaClass LiveValueMetaPropertyMetaClass { get; set; }
        /// <summary>
        /// This property name and the one below differ in casing from their types
        /// OPCDataPointMetaClass and OPCServerMetaClass; members of the class must use the property
        /// spelling.
        /// </summary>
        protected OPCDataPointMetaClass OpcDataPointMetaClass { get; set; }
        protected OPCServerMetaClass OpcServerMetaClass { get; set; }

        #endregion InterfaceMetaClasses

        #region Scanner MetaClasses

        /// <summary>
        /// As with the OPC slots, these property names change the casing of their type names, and
        /// so do the two UIAction slots in the fundamental region.
        /// </summary>
        protected RFIDTagScanQueryMetaClass RfidTagScanQueryMetaClass { get; set; }
        protected CustomRFIDTagScanQueryMetaClass CustomRFIDTagScanQueryMetaClass { get; set; }
        protected IDMarkerScanQueryMetaClass IdMarkerScanQueryMetaClass { get; set; }
        protected CustomIDMarkerScanQueryMetaClass CustomIDMarkerScanQueryMetaClass { get; set; }

        protected LocationRootMetaClass LocationRootMetaClass { get; set; }
        protected BeaconMetaClass BeaconMetaClass { get; set; }
        protected ProximityBeaconMetaClass ProximityBeaconMetaClass { get; set; }
        protected TrilaterationBeaconMetaClass TrilaterationBeaconMetaClass { get; set; }
        protected ReferenceLocationMetaClass ReferenceLocationMetaClass { get; set; }

        #endregion Scanner MetaClasses

        #region WebserviceReplication

        protected ReplicationConfigurationMetaClass ReplicationConfigurationMetaClass { get; set; }
        protected InstanceReplicationConfigurationMetaClass InstanceReplicationConfigurationMetaClass { get; set; }
        protected DocumentReplicationConfigurationMetaClass DocumentReplicationConfigurationMetaClass { get; set; }
        protected RelationReplicationConfigurationMetaClass RelationReplicationConfigurationMetaClass { get; set; }

        #endregion WebserviceReplication

        #region Fundamental MetaClasses

        /// <summary>
        /// Declaring a slot here does not by itself add it to the registered set, because
        /// AssignSystemMetaClasses only sees what GetMetaClassList returns.
        /// </summary>
        protected CustomRelationDataMetaClass CustomRelationDataMetaClass { get; set; }
        protected SortedRelationDataMetaClass SortedRelationDataMetaClass { get; set; }
        protected QueryItemRelationDataMetaClass QueryItemRelationDataMetaClass { get; set; }
        protected SelectiveItemRelationDataMetaClass SelectiveItemRelationDataMetaClass { get; set; }
        protected MetaClassMetaPropertyRelationDataMetaClass MetaClassMetaPropertyRelationDataMetaClass { get; set; }
        protected ClassificationRelationDataMetaClass ClassificationRelationDataMetaClass { get; set; }
        protected PresetUserGroupRelationDataMetaClass PresetUserGroupRelationDataMetaClass { get; set; }
        protected TeamMemberRelationDataMetaClass TeamMemberRelationDataMetaClass { get; set; }
        protected RuleItemRelationDataMetaClass RuleItemRelationDataMetaClass { get; set; }

        protected MetaClassRuleRelationDataMetaClass MetaClassRuleRelationDataMetaClass { get; set; }
        protected MetaClassWorkflowRelationDataMetaClass MetaClassWorkflowRelationDataMetaClass { get; set; }
        protected UIActionWorkflowRelationDataMetaClass UiActionWorkflowRelationDataMetaClass { get; set; }
        protected UIActionParameterRelationDataMetaClass UiActionParameterRelationDataMetaClass { get; set; }
        protected UserGroupLoginRelationDataMetaClass UserGroupLoginRelationDataMetaClass { get; set; }
        protected DocumentRelationDataMetaClass DocumentRelationDataMetaClass { get; set; }

        protected ContextScopeRelationDataTemplateMetaClass ContextScopeRelationDataTemplateMetaClass { get; set; }
        protected ContextScopeRelationDataMetaClass ContextScopeRelationDataMetaClass { get; set; }
        protected ScopeClassificationRelationDataMetaClass ScopeClassificationRelationDataMetaClass { get; set; }
        protected ScopeMetaPropertyRelationDataTemplateMetaClass ScopeMetaPropertyRelationDataTemplateMetaClass { get; set; }
        protected ScopeMetaPropertyRelationDataMetaClass ScopeMetaPropertyRelationDataMetaClass { get; set; }
        protected ApplicationContextRelationDataMetaClass ApplicationContextRelationDataMetaClass { get; set; }
        protected InfrastructureQueryRelationDataMetaClass InfrastructureQueryRelationDataMetaClass { get; set; }
        protected InfrastructureRelationDataMetaClass InfrastructureRelationDataMetaClass { get; set; }
        protected ViewRootRelationDataMetaClass ViewRootRelationDataMetaClass { get; set; }
        protected ViewRootQueryRelationDataMetaClass ViewRootQueryRelationDataMetaClass { get; set; }
        protected ViewItemRelationDataMetaClass ViewItemRelationDataMetaClass { get; set; }

        protected MetaProxyMetaPropertyRelationDataMetaClass MetaProxyMetaPropertyRelationDataMetaClass { get; set; }
        protected InterfaceAdminMetaProxyRelationDataMetaClass InterfaceAdminMetaProxyRelationDataMetaClass { get; set; }
        protected InterfaceExecutionProxyRelationDataMetaClass InterfaceExecutionProxyRelationDataMetaClass { get; set; }
        protected MetaPropertyClassificationRelationDataMetaClass MetaPropertyClassificationRelationDataMetaClass { get; set; }
        protected ReplicationPropertiesRelationDataMetaClass ReplicationPropertiesRelationDataMetaClass { get; set; }
        protected ReplicationReferenceRelationDataMetaClass ReplicationReferenceRelationDataMetaClass { get; set; }
        protected ReplicationRelationRelationDataMetaClass ReplicationRelationRelationDataMetaClass { get; set; }

        protected NumericSequenceMetaClass NumericSequenceMetaClass { get; set; }

        /// <summary>
        /// The plain and Custom service-login slots are separate properties, so each must be
        /// assigned on its own; setting one leaves its counterpart unchanged.
        /// </summary>
        protected ServiceLoginMetaClass ServiceLoginMetaClass { get; set; }
        protected ServiceLoginBasicAuthMetaClass ServiceLoginBasicAuthMetaClass { get; set; }
        protected ServiceLoginOAuth2MetaClass ServiceLoginOAuth2MetaClass { get; set; }
        protected ServiceLoginTokenAuthMetaClass ServiceLoginTokenAuthMetaClass { get; set; }
        protected ServiceLoginWindowsAuthMetaClass ServiceLoginWindowsAuthMetaClass { get; set; }
        protected CustomServiceLoginBasicAuthMetaClass CustomServiceLoginBasicAuthMetaClass { get; set; }
        protected CustomServiceLoginOAuth2MetaClass CustomServiceLoginOAuth2MetaClass { get; set; }
        protected CustomServiceLoginTokenAuthMetaClass CustomServiceLoginTokenAuthMetaClass { get; set; }
        protected CustomServiceLoginWindowsAuthMetaClass CustomServiceLoginWindowsAuthMetaClass { get; set; }

        protected PoolMetaPropertyMetaClass PoolMetaPropertyMetaClass { get; set; }

        #endregion Fundamental MetaClasses

        #region MapMetaClasses

        protected CustomMapLayerMetaClass CustomMapLayerMetaClass { get; set; }
        protected CustomImageMapOverlayMetaClass CustomImageMapOverlayMetaClass { get; set; }

        #endregion MapMetaClasses

        #region Custom Metaclasses

        /// <summary>
        /// Custom slots are independent of the plain slots of similar name declared above; for
        /// example, CustomRelationMetaClass and CustomRelationDataMetaClass are two distinct
        /// properties.
        /// </summary>
        protected CustomWorkflowMetaClass CustomWorkflowMetaClass { get; set; }

        protected CustomRedlinedFileDocumentMetaClass CustomRedlinedFileDocumentMetaClass { get; set; }
        protected CustomRedlinedFileDocumentRelationDataMetaClass CustomRedlinedFileDocumentRelationDataMetaClass { get; set; }
        protected CustomFileDocumentRelationDataMetaClass CustomFileDocumentRelationDataMetaClass { get; set; }
        protected CustomEditableFileDocumentMetaClass CustomEditableFileDocumentMetaClass { get; set; }
        protected CustomTextDocumentMetaClass CustomTextDocumentMetaClass { get; set; }
        protected CustomRelationMetaClass CustomRelationMetaClass { get; set; }
        protected CustomUnitMetaClass CustomUnitMetaClass { get; set; }
        protected CustomUnitItemMetaClass CustomUnitItemMetaClass { get; set; }
        protected CustomMetaClassDisplayDataMetaClass CustomMetaClassDisplayDataMetaClass { get; set; }
        protected CustomInstanceDisplayDataMetaClass CustomInstanceDisplayDataMetaClass { get; set; }
        protected CustomMapLayerWithIconMetaClass CustomMapLayerWithIconMetaClass { get; set; }
        protected CustomURLDocumentMetaClass CustomURLDocumentMetaClass { get; set; }
        protected CustomURLDocumentRelationDataMetaClass CustomURLDocumentRelationDataMetaClass { get; set; }
        protected CustomSortedRelationDataMetaClass CustomSortedRelationDataMetaClass { get; set; }
        protected CustomPropertyValueValidationIntMetaClass CustomPropertyValueValidationIntMetaClass { get; set; }
        protected CustomPropertyValueValidationDoubleMetaClass CustomPropertyValueValidationDoubleMetaClass { get; set; }
        protected CustomUserGroupMetaClass CustomUserGroupMetaClass { get; set; }
        protected CustomRuleMetaClass CustomRuleMetaClass { get; set; }
        protected CustomRuleItemMetaClass CustomRuleItemMetaClass { get; set; }
        protected CustomSelectiveListMetaClass CustomSelectiveListMetaClass { get; set; }
        protected CustomSelectiveItemMetaClass CustomSelectiveItemMetaClass { get; set; }
        protected CustomQueryMetaClass CustomQueryMetaClass { get; set; }
        protected CustomQueryItemMetaClass CustomQueryItemMetaClass { get; set; }
        protected CustomLoginMetaClass CustomLoginMetaClass { get; set; }
        protected CustomConsumerMetaClass CustomConsumerMetaClass { get; set; }

        protected CustomTextDocumentRelationDataMetaClass CustomTextDocumentRelationDataMetaClass { get; set; }
        protected CustomAbstractScopeMetaClass CustomAbstractScopeMetaClass { get; set; }

        protected CustomDocumentReplicationConfigurationMetaClass CustomDocumentReplicationConfigurationMetaClass { get; set; }
        protected CustomInstanceReplicationConfigurationMetaClass CustomInstanceReplicationConfigurationMetaClass { get; set; }
        protected CustomRelationReplicationConfigurationMetaClass CustomRelationReplicationConfigurationMetaClass { get; set; }

        #endregion Custom Metaclasses

        #region ExclusiveAccess
        /// <summary>
        /// The exclusive-access slots follow the same pattern as the others: one plain pair and one
        /// Custom query slot, each holding its own object.
        /// </summary>
        protected ExclusiveAccessMetaClass ExclusiveAccessMetaClass { get; set; }
        protected ExclusiveAccessQueryMetaClass ExclusiveAccessQueryMetaClass { get; set; }
        protected CustomExclusiveAccessQueryMetaClass CustomExclusiveAccessQueryMetaClass { get; set; }
        #endregion ExclusiveAccess

        #region CodeSnippetMetaClass 

        protected CodeSnippetMetaClass CodeSnippetMetaClass { get; set; }

        #endregion CodeSnippetMetaClass 

        #region LogMetaclasses

        protected LoginEventsMetaClass LoginEventsMetaClass { get; set; }
        protected CyvivexEventMetaClass CyvivexEventMetaClass { get; set; }
        protected ServiceLogMetaClass ServiceLogMetaClass { get; set; }
        protected ServiceGetLogMetaClass ServiceGetLogMetaClass { get; set; }
        protected ServiceDeleteLogMetaClass ServiceDeleteLogMetaClass { get; set; }
        protected ServicePostLogMetaClass ServicePostLogMetaClass { get; set; }

        #endregion LogMetaclasses

        #region DeleteMetaClasses

        protected DeleteConfigurationMetaClass DeleteConfigurationMetaClass { get; set; }
        protected CustomDeleteConfigurationMetaClass CustomDeleteConfigurationMetaClass { get; set; }

        #endregion DeleteMetaClasses

        #region DynSelectiveList

        protected DynSelectiveListCriterionMetaClass DynSelectiveListCriterionMetaClass { get; set; }
        protected CustomDynSelectiveListCriterionMetaClass CustomDynSelectiveListCriterionMetaClass { get; set; }
        protected DynSelectiveListMetaClass DynSelectiveListMetaClass { get; set; }
        protected CustomDynSelectiveListMetaClass CustomDynSelectiveListMetaClass { get; set; }

        #endregion DynSelectiveList

        /// <summary>
        /// Overrides the base definition hook. SetMetaClassMembers is called before
        /// GetMetaClassList, so the list is built only after the member call has run with the same
        /// environment. The caller receives the same list instance that was walked. That list still
        /// holds entries that were not registered because their value was None or they were of
        /// neither checked type.
        /// </summary>
        public override CYVIVEXClassList<MetaClass> DefineSystemMetaClasses(CYVIVEXEnvironment env)
        {
            SetMetaClassMembers(env);
            CYVIVEXClassList<MetaClass> allMetaClasses = GetMetaClassList();
            // The list is only iterated during registration, never changed, so the returned list
            // has the same entries in the same order as GetMetaClassList produced.
            AssignSystemMetaClasses(env, allMetaClasses);

            return allMetaClasses;
        }




        /// <summary>
        /// Registers system metaclasses with env. For each entry it reads a SystemObjects value
        /// from whichever of the two system-design types the entry is. It calls env.AddSystemObject
        /// only when that value is not None. An empty list registers nothing. Entries are visited
        /// in list order, so if two entries report the same SystemObjects value, AddSystemObject is
        /// called for both in that order.
        /// </summary>
        protected void AssignSystemMetaClasses(CYVIVEXEnvironment env, CYVIVEXClassList<MetaClass> metaClasses)
        {
            foreach (var metaClass in metaClasses)
            {
                // None is the default that means skip. It stays in place for entries of neither
                // type, and for null entries, because an is test on null is false.
                SystemObjects systemObject = SystemObjects.None;

                // The SystemDesignMetaClass test comes first, so an entry that matches both types
                // takes its SystemObject from this branch and never reaches the proxy branch.
                if (metaClass is SystemDesignMetaClass)
                {
                    systemObject = (metaClass as SystemDesignMetaClass).SystemObject;
                }
                else if (metaClass is SystemDesignMetaProxy)
                {
                    // Reached only for entries that failed the first test; the value is read
                    // through the proxy type's own SystemObject property.
                    systemObject = (metaClass as SystemDesignMetaProxy).SystemObject;
                }

                // Example: a SystemDesignMetaClass entry whose SystemObject is None is skipped
                // exactly like an entry of an unrelated MetaClass type. Setting None therefore
                // keeps a design metaclass out of env while it stays in the returned list.
                if (systemObject != SystemObjects.None)
                {
                    // The list entry itself is passed under its SystemObjects key; no new object
                    // is created at this point.
                    env.AddSystemObject(systemObject, metaClass);
                }
            }

        }
    }
}
