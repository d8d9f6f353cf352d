/*
 * Builds the list of system meta class definitions for the version 4.0.0 definitions class, which
 * derives from SystemDefinitionsBase. Its one method, GetMetaClassList, creates an empty
 * CYVIVEXClassList, reads one MetaClass property of the surrounding class per statement, passes
 * each value to Add, and returns the filled list. The method owns only the selection and the
 * sequence of entries; what each property returns is decided by that property's own getter.
 * Because the method is protected and virtual, a derived definitions class can override it, call
 * base.GetMetaClassList() and extend the result, or return a different selection altogether.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Common system definitions 
    /// </summary>
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        /// <summary>
        /// Every call allocates a new list, so callers never share one list object through this
        /// method, though they may receive the same MetaClass instances if the properties return
        /// the same objects. A meta class that has no Add statement here is missing from the
        /// result. A new system meta class therefore needs its own line below to be part of what
        /// this method returns.
        /// </summary>
        protected virtual CYVIVEXClassList<MetaClass> GetMetaClassList()
        {
            //Definition der Systemklassen  (Version 4.0.0)

            CYVIVEXClassList<MetaClass> uMetaClassList = new CYVIVEXClassList<MetaClass>();

            // There are 202 Add statements, and they run strictly in the order written.
            // MetaClassMetaClass and MetaPropertyMetaClass are read and added first. Each
            // statement reads its property exactly once per call, so a getter that builds its
            // value on access runs once for every invocation of this method.
            uMetaClassList.Add(MetaClassMetaClass);
            uMetaClassList.Add(MetaPropertyMetaClass);
            uMetaClassList.Add(SystemRootMetaClass);
            uMetaClassList.Add(SystemStringMetaClass);
            uMetaClassList.Add(SystemObjectsMappingMetaClass);
            uMetaClassList.Add(CustomizedSystemObjectMappingMetaClass);
            uMetaClassList.Add(SystemObjectMetaClass);
            uMetaClassList.Add(MetaPropertyRootMetaClass);
            uMetaClassList.Add(QueryMetaClass);
            uMetaClassList.Add(QueryItemMetaClass);
            uMetaClassList.Add(SessionMetaClass);
            uMetaClassList.Add(MobileSessionMetaClass);
            uMetaClassList.Add(TeamSessionMetaClass);
            uMetaClassList.Add(LoginMetaClass);
            uMetaClassList.Add(RelationMetaClass);
            uMetaClassList.Add(RelationDataMetaClass);
            uMetaClassList.Add(ReferenceMetaClass);
            uMetaClassList.Add(CustomReferenceMetaClass);
            uMetaClassList.Add(AttributeMetaClass);
            uMetaClassList.Add(BaseClassMetaClass);
            uMetaClassList.Add(NamedBaseClassMetaClass);
            uMetaClassList.Add(CustomMetaClassMetaClass);
            uMetaClassList.Add(CustomMetaPropertyMetaClass);
            uMetaClassList.Add(SelectiveListMetaClass);
            uMetaClassList.Add(SelectiveItemMetaClass);
            uMetaClassList.Add(UnitMetaClass);
            uMetaClassList.Add(UnitItemMetaClass);
            // From SortedRelationDataMetaClass to ClassificationRelationDataMetaClass, every name
            // ends in RelationDataMetaClass. They follow the RelationDataMetaClass entry added
            // earlier, which keeps this group of relation data entries behind the base relation
            // entry.
            uMetaClassList.Add(SortedRelationDataMetaClass);
            uMetaClassList.Add(QueryItemRelationDataMetaClass);
            uMetaClassList.Add(SelectiveItemRelationDataMetaClass);
            uMetaClassList.Add(MetaClassMetaPropertyRelationDataMetaClass);
            uMetaClassList.Add(ClassificationRelationDataMetaClass);
            uMetaClassList.Add(LanguageMetaClass);
            uMetaClassList.Add(LocalizationMetaClass);
            uMetaClassList.Add(DisplayDataMetaClass);
            uMetaClassList.Add(InstanceDisplayDataMetaClass);
            uMetaClassList.Add(MetaClassDisplayDataMetaClass);
            uMetaClassList.Add(RuleMetaClass);
            uMetaClassList.Add(RuleItemMetaClass);
            uMetaClassList.Add(CustomizingMetaClass);
            uMetaClassList.Add(WorkflowMetaClass);
            uMetaClassList.Add(ConsumerMetaClass);
            uMetaClassList.Add(ReleaseInfoMetaClass);
            uMetaClassList.Add(UiActionConfigurationMetaClass);
            uMetaClassList.Add(UserGroupMetaClass);
            // From PresetRootMetaClass to UserPresetSettingMetaClass, each root entry comes before
            // the entries whose names build on it. For example, PresetRootMetaClass is added
            // before PresetMetaClass and SharedPresetMetaClass.
            uMetaClassList.Add(PresetRootMetaClass);
            uMetaClassList.Add(PresetMetaClass);
            uMetaClassList.Add(SharedPresetMetaClass);
            uMetaClassList.Add(PresetSettingRootMetaClass);
            uMetaClassList.Add(PresetSettingMetaClass);
            uMetaClassList.Add(UserPresetSettingMetaClass);
            uMetaClassList.Add(PresetUserGroupRelationDataMetaClass);
            uMetaClassList.Add(TeamMemberRelationDataMetaClass);
            // ReplicationConfigurationMetaClass is added before its three named variants
            // (Instance, Document, Relation), and the three replication relation data entries
            // follow them. The Custom counterparts of these variants are not added here but much
            // further down, after CustomAbstractScopeMetaClass.
            uMetaClassList.Add(ReplicationConfigurationMetaClass);
            uMetaClassList.Add(InstanceReplicationConfigurationMetaClass);
            uMetaClassList.Add(DocumentReplicationConfigurationMetaClass);
            uMetaClassList.Add(RelationReplicationConfigurationMetaClass);
            uMetaClassList.Add(ReplicationPropertiesRelationDataMetaClass);
            uMetaClassList.Add(ReplicationReferenceRelationDataMetaClass);
            uMetaClassList.Add(ReplicationRelationRelationDataMetaClass);
            uMetaClassList.Add(PropertyValueValidationMetaClass);
            uMetaClassList.Add(ModuleMetaClass);
            uMetaClassList.Add(TenantMetaClass);
            uMetaClassList.Add(TenantConsumerRelationDataMetaClass);
            uMetaClassList.Add(RuleItemRelationDataMetaClass);
            uMetaClassList.Add(MetaClassRuleRelationDataMetaClass);
            uMetaClassList.Add(MetaClassWorkflowRelationDataMetaClass);
            uMetaClassList.Add(UiActionWorkflowRelationDataMetaClass);
            uMetaClassList.Add(UiActionParameterRelationDataMetaClass);
            uMetaClassList.Add(UserGroupLoginRelationDataMetaClass);
            uMetaClassList.Add(DocumentMetaClass);
            uMetaClassList.Add(FileDocumentMetaClass);
            uMetaClassList.Add(CustomFileDocumentMetaClass);
            uMetaClassList.Add(UICustomizingMetaClass);
            uMetaClassList.Add(CustomRelationDataMetaClass);
            uMetaClassList.Add(DocumentRelationDataMetaClass);
            // From ApplicationMetaClass to CustomMetaQueryScopeMetaClass, entries mostly come in
            // pairs, a base entry immediately followed by its Custom counterpart, as with
            // ContextMetaClass and CustomContextMetaClass. ContextScopeMetaClass and
            // AbstractScopeMetaClass are the two entries without such a partner.
            uMetaClassList.Add(ApplicationMetaClass);
            uMetaClassList.Add(CustomApplicationMetaClass);
            uMetaClassList.Add(ContextMetaClass);
            uMetaClassList.Add(CustomContextMetaClass);
            uMetaClassList.Add(SatelliteMetaClass);
            uMetaClassList.Add(CustomSatelliteMetaClass);
            uMetaClassList.Add(ContextScopeMetaClass);
            uMetaClassList.Add(AbstractScopeMetaClass);
            uMetaClassList.Add(MetaClassScopeMetaClass);
            uMetaClassList.Add(CustomMetaClassScopeMetaClass);
            uMetaClassList.Add(QueryScopeMetaClass);
            uMetaClassList.Add(CustomQueryScopeMetaClass);
            uMetaClassList.Add(MetaQueryScopeMetaClass);
            uMetaClassList.Add(CustomMetaQueryScopeMetaClass);
            // The view item entries start with ViewItemMetaClass, then QueryViewItemMetaClass and
            // MetaQueryViewItemMetaClass, then RelatedViewItemMetaClass followed by its Reference
            // and Relation variants. Each of these variants except RelatedViewItemMetaClass itself
            // is directly followed by its Custom form.
            uMetaClassList.Add(ViewItemMetaClass);
            uMetaClassList.Add(QueryViewItemMetaClass);
            uMetaClassList.Add(CustomQueryViewItemMetaClass);
            uMetaClassList.Add(MetaQueryViewItemMetaClass);
            uMetaClassList.Add(CustomMetaQueryViewItemMetaClass);
            uMetaClassList.Add(RelatedViewItemMetaClass);
            uMetaClassList.Add(ReferenceViewItemMetaClass);
            uMetaClassList.Add(CustomReferenceViewItemMetaClass);
            uMetaClassList.Add(RelationViewItemMetaClass);
            uMetaClassList.Add(CustomRelationViewItemMetaClass);
            uMetaClassList.Add(ContextScopeRelationDataTemplateMetaClass);
            uMetaClassList.Add(ContextScopeRelationDataMetaClass);
            uMetaClassList.Add(ScopeClassificationRelationDataMetaClass);
            uMetaClassList.Add(ScopeMetaPropertyRelationDataTemplateMetaClass);
            uMetaClassList.Add(ScopeMetaPropertyRelationDataMetaClass);
            uMetaClassList.Add(ApplicationContextRelationDataMetaClass);
            uMetaClassList.Add(InfrastructureQueryRelationDataMetaClass);
            uMetaClassList.Add(InfrastructureRelationDataMetaClass);
            uMetaClassList.Add(ViewRootRelationDataMetaClass);
            uMetaClassList.Add(ViewRootQueryRelationDataMetaClass);
            uMetaClassList.Add(ViewItemRelationDataMetaClass);
            uMetaClassList.Add(ViewMetaClass);
            uMetaClassList.Add(CustomViewMetaClass);
            // The proxy and interface entries are grouped in this order: proxy entries first, then
            // the interface admin and execution entries, then four attribute entries, and finally
            // the three relation data entries whose names join these kinds.
            uMetaClassList.Add(MetaProxyMetaClass);
            uMetaClassList.Add(MetaProxyPropertyMetaClass);
            uMetaClassList.Add(ProxyRootMetaClass);
            uMetaClassList.Add(InterfaceAdminMetaClass);
            uMetaClassList.Add(InterfaceExecutionMetaClass);
            uMetaClassList.Add(ProxyAttributeMetaClass);
            uMetaClassList.Add(InterfaceAttributeMetaClass);
            uMetaClassList.Add(ComosAttributeMetaClass);
            uMetaClassList.Add(ComosCDeviceAttributeMetaClass);
            uMetaClassList.Add(MetaProxyMetaPropertyRelationDataMetaClass);
            uMetaClassList.Add(InterfaceAdminMetaProxyRelationDataMetaClass);
            uMetaClassList.Add(InterfaceExecutionProxyRelationDataMetaClass);
            // Live value and OPC data point entries come next, followed from
            // RfidTagScanQueryMetaClass onward by the two scan query kinds, each paired with its
            // Custom form. The spelling of the Custom forms differs in case (RFID, ID), and these
            // names must be used exactly as written.
            uMetaClassList.Add(LiveValueDataPointMetaClass);
            uMetaClassList.Add(LiveValueMetaPropertyMetaClass);
            uMetaClassList.Add(OpcDataPointMetaClass);
            uMetaClassList.Add(OpcServerMetaClass);
            uMetaClassList.Add(RfidTagScanQueryMetaClass);
            uMetaClassList.Add(CustomRFIDTagScanQueryMetaClass);
            uMetaClassList.Add(IdMarkerScanQueryMetaClass);
            uMetaClassList.Add(CustomIDMarkerScanQueryMetaClass);
            // LocationRootMetaClass is added before ReferenceLocationMetaClass. BeaconMetaClass is
            // added before its trilateration and proximity variants.
            uMetaClassList.Add(LocationRootMetaClass);
            uMetaClassList.Add(ReferenceLocationMetaClass);
            uMetaClassList.Add(BeaconMetaClass);
            uMetaClassList.Add(TrilaterationBeaconMetaClass);
            uMetaClassList.Add(ProximityBeaconMetaClass);
            uMetaClassList.Add(NumericSequenceMetaClass);
            uMetaClassList.Add(LDAPServiceMetaClass);
            uMetaClassList.Add(LDAPLoginMetaClass);
            uMetaClassList.Add(LDAPGroupMetaClass);
            // ServiceLoginMetaClass is added first, then its four authentication variants, and
            // then the four Custom variants in the same sequence: BasicAuth, OAuth2, TokenAuth,
            // WindowsAuth.
            uMetaClassList.Add(ServiceLoginMetaClass);
            uMetaClassList.Add(ServiceLoginBasicAuthMetaClass);
            uMetaClassList.Add(ServiceLoginOAuth2MetaClass);
            uMetaClassList.Add(ServiceLoginTokenAuthMetaClass);
            uMetaClassList.Add(ServiceLoginWindowsAuthMetaClass);
            uMetaClassList.Add(CustomServiceLoginBasicAuthMetaClass);
            uMetaClassList.Add(CustomServiceLoginOAuth2MetaClass);
            uMetaClassList.Add(CustomServiceLoginTokenAuthMetaClass);
            uMetaClassList.Add(CustomServiceLoginWindowsAuthMetaClass);
            uMetaClassList.Add(PoolMetaPropertyMetaClass);
            // Every entry from CustomMapLayerMetaClass to
            // CustomRelationReplicationConfigurationMetaClass carries the Custom prefix. Many of
            // them sit far from their base entry, for example CustomUnitMetaClass here while
            // UnitMetaClass is near the top.
            uMetaClassList.Add(CustomMapLayerMetaClass);
            uMetaClassList.Add(CustomImageMapOverlayMetaClass);
            uMetaClassList.Add(CustomWorkflowMetaClass);
            uMetaClassList.Add(CustomRedlinedFileDocumentMetaClass);
            uMetaClassList.Add(CustomRedlinedFileDocumentRelationDataMetaClass);
            uMetaClassList.Add(CustomFileDocumentRelationDataMetaClass);
            uMetaClassList.Add(CustomEditableFileDocumentMetaClass);
            uMetaClassList.Add(CustomTextDocumentMetaClass);
            uMetaClassList.Add(CustomRelationMetaClass);
            uMetaClassList.Add(CustomUnitMetaClass);
            uMetaClassList.Add(CustomUnitItemMetaClass);
            uMetaClassList.Add(CustomMetaClassDisplayDataMetaClass);
            uMetaClassList.Add(CustomInstanceDisplayDataMetaClass);
            uMetaClassList.Add(CustomMapLayerWithIconMetaClass);
            uMetaClassList.Add(CustomURLDocumentMetaClass);
            uMetaClassList.Add(CustomURLDocumentRelationDataMetaClass);
            uMetaClassList.Add(CustomSortedRelationDataMetaClass);
            uMetaClassList.Add(CustomPropertyValueValidationIntMetaClass);
            uMetaClassList.Add(CustomPropertyValueValidationDoubleMetaClass);
            uMetaClassList.Add(CustomUserGroupMetaClass);
            uMetaClassList.Add(CustomRuleMetaClass);
            uMetaClassList.Add(CustomRuleItemMetaClass);
            uMetaClassList.Add(CustomSelectiveListMetaClass);
            uMetaClassList.Add(CustomSelectiveItemMetaClass);
            uMetaClassList.Add(CustomQueryMetaClass);
            uMetaClassList.Add(CustomQueryItemMetaClass);
            uMetaClassList.Add(CustomLoginMetaClass);
            uMetaClassList.Add(CustomConsumerMetaClass);
            uMetaClassList.Add(CustomTextDocumentRelationDataMetaClass);
            uMetaClassList.Add(CustomAbstractScopeMetaClass);
            uMetaClassList.Add(CustomDocumentReplicationConfigurationMetaClass);
            uMetaClassList.Add(CustomInstanceReplicationConfigurationMetaClass);
            uMetaClassList.Add(CustomRelationReplicationConfigurationMetaClass);
            // ExclusiveAccessMetaClass and its query entries come next, then CodeSnippetMetaClass.
            // After that come the event entries, and then ServiceLogMetaClass before its Get,
            // Delete and Post log variants.
            uMetaClassList.Add(ExclusiveAccessMetaClass);
            uMetaClassList.Add(ExclusiveAccessQueryMetaClass);
            uMetaClassList.Add(CustomExclusiveAccessQueryMetaClass);
            uMetaClassList.Add(CodeSnippetMetaClass);
            uMetaClassList.Add(LoginEventsMetaClass);
            uMetaClassList.Add(CyvivexEventMetaClass);
            uMetaClassList.Add(ServiceLogMetaClass);
            uMetaClassList.Add(ServiceGetLogMetaClass);
            uMetaClassList.Add(ServiceDeleteLogMetaClass);
            uMetaClassList.Add(ServicePostLogMetaClass);
            uMetaClassList.Add(MetaPropertyClassificationRelationDataMetaClass);
            // The last six entries again form base/Custom pairs: DeleteConfigurationMetaClass,
            // DynSelectiveListMetaClass and DynSelectiveListCriterionMetaClass, each directly
            // followed by its Custom form.
            uMetaClassList.Add(DeleteConfigurationMetaClass);
            uMetaClassList.Add(CustomDeleteConfigurationMetaClass);
            uMetaClassList.Add(DynSelectiveListMetaClass);
            uMetaClassList.Add(CustomDynSelectiveListMetaClass);
            uMetaClassList.Add(DynSelectiveListCriterionMetaClass);
            uMetaClassList.Add(CustomDynSelectiveListCriterionMetaClass);
            // The list goes to the caller as built, with no filtering, sorting or duplicate check
            // in this method. Whatever Add did with each value, including a null or repeated
            // property value, decides the final content.
            return uMetaClassList;
        }
    }
}
