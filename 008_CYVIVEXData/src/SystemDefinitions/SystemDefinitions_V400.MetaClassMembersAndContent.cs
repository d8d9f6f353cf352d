using CYVIVEX.Kernel;
using CYVIVEX.Data;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Contains all static classes for the definition of heap content for version 4.0.0.0
    /// </summary>
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        /// <summary>
        /// Assigns every metaclass property from one environment. Many constructors take a second
        /// metaclass as well, and that argument is read from its property at the moment of the
        /// call. If a line moved above the line that assigns its argument, the constructor would
        /// get whatever the property held before, not the new instance. Eleven entries go through
        /// virtual Create hooks instead of direct construction. This method is virtual itself, so
        /// an override can call base and then replace single properties.
        /// </summary>
        protected virtual void SetMetaClassMembers(CYVIVEXEnvironment env)
        {
            //System
            SystemRootMetaClass = new SystemRootMetaClass(env);
            SystemStringMetaClass = new SystemStringMetaClass(env);
            SystemObjectsMappingMetaClass = new SystemObjectMappingMetaClass(env);
            // Takes the standard mapping metaclass assigned on the line above, so these two lines
            // must stay in this order.
            CustomizedSystemObjectMappingMetaClass = new CustomizedSystemObjectMappingMetaClass(env, SystemObjectsMappingMetaClass);
            SystemObjectMetaClass = new SystemObjectMetaClass(env);
            MetaClassMetaClass = new MetaClassMetaClass(env);
            MetaPropertyRootMetaClass = new MetaPropertyRootMetaClass(env);
            MetaPropertyMetaClass = new MetaPropertyMetaClass(env);
            QueryMetaClass = new QueryMetaClass(env);
            QueryItemMetaClass = new QueryItemMetaClass(env);
            SessionMetaClass = new SessionMetaClass(env);
            // Built through an overridable hook rather than with new, so a subclass can supply a
            // derived metaclass here. The same pattern is used for the login, custom
            // meta-property, application, proxy-property, live-value, OPC, scan-query and
            // editable-document entries.
            MobileSessionMetaClass = CreateMobileSessionMetaClass(env);
            TeamSessionMetaClass = new TeamSessionMetaClass(env);
            LoginMetaClass = CreateLoginMetaClass(env);
            LDAPLoginMetaClass = new LDAPLoginMetaClass(env);
            LDAPServiceMetaClass = new LDAPServiceMetaClass(env);
            RelationMetaClass = new RelationMetaClass(env);
            RelationDataMetaClass = new RelationDataMetaClass(env);
            ReferenceMetaClass = new ReferenceMetaClass(env);
            CustomReferenceMetaClass = new CustomReferenceMetaClass(env);
            AttributeMetaClass = new AttributeMetaClass(env);
            BaseClassMetaClass = new BaseClassMetaClass(env);
            NamedBaseClassMetaClass = new NamedBaseClassMetaClass(env);
            CustomMetaClassMetaClass = new CustomMetaClassMetaClass(env);
            CustomMetaPropertyMetaClass = CreateCustomMetaPropertyMetaClass(env);
            SelectiveListMetaClass = new SelectiveListMetaClass(env);
            SelectiveItemMetaClass = new SelectiveItemMetaClass(env);
            UnitMetaClass = new UnitMetaClass(env);
            UnitItemMetaClass = new UnitItemMetaClass(env);
            LanguageMetaClass = new LanguageMetaClass(env);
            LocalizationMetaClass = new LocalizationMetaClass(env);
            DisplayDataMetaClass = new DisplayDataMetaClass(env);
            InstanceDisplayDataMetaClass = new InstanceDisplayDataMetaClass(env);
            MetaClassDisplayDataMetaClass = new MetaClassDisplayDataMetaClass(env);
            RuleMetaClass = new RuleMetaClass(env);
            RuleItemMetaClass = new RuleItemMetaClass(env);
            CustomizingMetaClass = new CustomizingMetaClass(env);
            WorkflowMetaClass = new WorkflowMetaClass(env);
            ConsumerMetaClass = new ConsumerMetaClass(env);
            ReleaseInfoMetaClass = new ReleaseInfoMetaClass(env);
            UiActionConfigurationMetaClass = new UIActionConfigurationMetaClass(env);
            UserGroupMetaClass = new UserGroupMetaClass(env);
            LDAPGroupMetaClass = new LDAPGroupMetaClass(env);
            PresetRootMetaClass = new PresetRootMetaClass(env);
            // The preset and shared preset metaclasses both receive the same PresetRootMetaClass
            // instance from the line above, so that root must be assigned before either of them.
            PresetMetaClass = new PresetMetaClass(env, PresetRootMetaClass);
            SharedPresetMetaClass = new SharedPresetMetaClass(env, PresetRootMetaClass);
            PresetSettingRootMetaClass = new PresetSettingRootMetaClass(env);
            // The same rule as for presets: both setting metaclasses receive the
            // PresetSettingRootMetaClass assigned on the line above and share that instance.
            PresetSettingMetaClass = new PresetSettingMetaClass(env, PresetSettingRootMetaClass);
            UserPresetSettingMetaClass = new UserPresetSettingMetaClass(env, PresetSettingRootMetaClass);
            PropertyValueValidationMetaClass = new PropertyValueValidationMetaClass(env);
            ModuleMetaClass = new ModuleMetaClass(env);
            TenantMetaClass = new TenantMetaClass(env);
            TenantConsumerRelationDataMetaClass = new TenantConsumerRelationDataMetaClass(env);

            //CMDB
            DocumentMetaClass = new DocumentMetaClass(env);
            // FileDocumentMetaClass is built on DocumentMetaClass from the line above. Several
            // later constructors and CreateCustomEditableFileDocumentMetaClass then read it, so it
            // has to stay ahead of all of them.
            FileDocumentMetaClass = new FileDocumentMetaClass(env, DocumentMetaClass);

            CustomFileDocumentMetaClass = new CustomFileDocumentMetaClass(env, FileDocumentMetaClass);
            UICustomizingMetaClass = new UICustomizingMetaClass(env, FileDocumentMetaClass);
            ApplicationMetaClass = CreateApplicationMetaClass(env);
            CustomApplicationMetaClass = new CustomApplicationMetaClass(env);

            ContextMetaClass = new ContextMetaClass(env);
            CustomContextMetaClass = new CustomContextMetaClass(env);
            SatelliteMetaClass = new SatelliteMetaClass(env);
            CustomSatelliteMetaClass = new CustomSatelliteMetaClass(env);
            ContextScopeMetaClass = new ContextScopeMetaClass(env);
            AbstractScopeMetaClass = new AbstractScopeMetaClass(env);

            QueryScopeMetaClass = new QueryScopeMetaClass(env);
            CustomQueryScopeMetaClass = new CustomQueryScopeMetaClass(env);
            MetaClassScopeMetaClass = new MetaClassScopeMetaClass(env);
            CustomMetaClassScopeMetaClass = new CustomMetaClassScopeMetaClass(env);
            MetaQueryScopeMetaClass = new MetaQueryScopeMetaClass(env);
            CustomMetaQueryScopeMetaClass = new CustomMetaQueryScopeMetaClass(env);

            ViewMetaClass = new ViewMetaClass(env);
            CustomViewMetaClass = new CustomViewMetaClass(env);
            ViewItemMetaClass = new ViewItemMetaClass(env);

            QueryViewItemMetaClass = new QueryViewItemMetaClass(env);
            CustomQueryViewItemMetaClass = new CustomQueryViewItemMetaClass(env);
            RelatedViewItemMetaClass = new RelatedViewItemMetaClass(env);

            RelationViewItemMetaClass = new RelationViewItemMetaClass(env);
            CustomRelationViewItemMetaClass = new CustomRelationViewItemMetaClass(env);

            ReferenceViewItemMetaClass = new ReferenceViewItemMetaClass(env);
            CustomReferenceViewItemMetaClass = new CustomReferenceViewItemMetaClass(env);

            MetaQueryViewItemMetaClass = new MetaQueryViewItemMetaClass(env);
            CustomMetaQueryViewItemMetaClass = new CustomMetaQueryViewItemMetaClass(env);

            MetaProxyMetaClass = new MetaProxyMetaClass(env);
            InterfaceAdminMetaClass = new InterfaceAdminMetaClass(env);
            InterfaceExecutionMetaClass = new InterfaceExecutionMetaClass(env);
            MetaProxyPropertyMetaClass = CreateMetaProxyPropertyMetaClass(env);
            ProxyRootMetaClass = new ProxyRootMetaClass(env);
            ProxyAttributeMetaClass = new ProxyAttributeMetaClass(env);
            InterfaceAttributeMetaClass = new InterfaceAttributeMetaClass(env);

            ComosAttributeMetaClass = new ComosAttributeMetaClass(env);
            ComosCDeviceAttributeMetaClass = new ComosCDeviceAttributeMetaClass(env);

            LiveValueDataPointMetaClass = CreateLiveValueDataPointMetaClass(env);
            LiveValueMetaPropertyMetaClass = new LiveValueMetaPropertyMetaClass(env);
            OpcDataPointMetaClass = CreateOPCDataPointMetaClass(env);
            OpcServerMetaClass = CreateOPCServerMetaClass(env);

            RfidTagScanQueryMetaClass = CreateRFIDTagScanQueryMetaClass(env);
            // The custom scan-query metaclasses receive the values the Create hooks have just
            // returned. An override of either hook therefore also changes the base these custom
            // metaclasses are built on.
            CustomRFIDTagScanQueryMetaClass = new CustomRFIDTagScanQueryMetaClass(env, RfidTagScanQueryMetaClass);
            IdMarkerScanQueryMetaClass = CreateIDMarkerScanQueryMetaClass(env);
            CustomIDMarkerScanQueryMetaClass = new CustomIDMarkerScanQueryMetaClass(env, IdMarkerScanQueryMetaClass);

            CustomMapLayerMetaClass = new CustomMapLayerMetaClass(env);
            CustomMapLayerWithIconMetaClass = new CustomMapLayerWithIconMetaClass(env);
            LocationRootMetaClass = new LocationRootMetaClass(env);
            // Location types form a chain. LocationRootMetaClass feeds BeaconMetaClass and
            // ReferenceLocationMetaClass, and BeaconMetaClass in turn feeds the proximity and
            // trilateration variants, so these lines keep root-before-child order.
            BeaconMetaClass = new BeaconMetaClass(env, LocationRootMetaClass);
            ProximityBeaconMetaClass = new ProximityBeaconMetaClass(env, BeaconMetaClass);
            TrilaterationBeaconMetaClass = new TrilaterationBeaconMetaClass(env, BeaconMetaClass);
            ReferenceLocationMetaClass = new ReferenceLocationMetaClass(env, LocationRootMetaClass);

            ReplicationConfigurationMetaClass = new ReplicationConfigurationMetaClass(env);
            InstanceReplicationConfigurationMetaClass = new InstanceReplicationConfigurationMetaClass(env, ReplicationConfigurationMetaClass);
            // The chain has three levels: the document replication configuration takes the
            // instance replication configuration, which takes ReplicationConfigurationMetaClass.
            // The relation variant on the next line shares that same root.
            DocumentReplicationConfigurationMetaClass = new DocumentReplicationConfigurationMetaClass(env, InstanceReplicationConfigurationMetaClass);
            RelationReplicationConfigurationMetaClass = new RelationReplicationConfigurationMetaClass(env, ReplicationConfigurationMetaClass);

            CustomRelationDataMetaClass = new CustomRelationDataMetaClass(env);
            SortedRelationDataMetaClass = new SortedRelationDataMetaClass(env);
            QueryItemRelationDataMetaClass = new QueryItemRelationDataMetaClass(env);
            SelectiveItemRelationDataMetaClass = new SelectiveItemRelationDataMetaClass(env);
            MetaClassMetaPropertyRelationDataMetaClass = new MetaClassMetaPropertyRelationDataMetaClass(env);
            ClassificationRelationDataMetaClass = new ClassificationRelationDataMetaClass(env);
            PresetUserGroupRelationDataMetaClass = new PresetUserGroupRelationDataMetaClass(env);
            TeamMemberRelationDataMetaClass = new TeamMemberRelationDataMetaClass(env);
            RuleItemRelationDataMetaClass = new RuleItemRelationDataMetaClass(env);
            MetaClassRuleRelationDataMetaClass = new MetaClassRuleRelationDataMetaClass(env);
            MetaClassWorkflowRelationDataMetaClass = new MetaClassWorkflowRelationDataMetaClass(env);
            UiActionWorkflowRelationDataMetaClass = new UIActionWorkflowRelationDataMetaClass(env);
            UiActionParameterRelationDataMetaClass = new UIActionParameterRelationDataMetaClass(env);
            UserGroupLoginRelationDataMetaClass = new UserGroupLoginRelationDataMetaClass(env);

            DocumentRelationDataMetaClass = new DocumentRelationDataMetaClass(env);
            ContextScopeRelationDataTemplateMetaClass = new ContextScopeRelationDataTemplateMetaClass(env);
            // Takes the template metaclass assigned on the line above, so the template must be
            // created first.
            ContextScopeRelationDataMetaClass = new ContextScopeRelationDataMetaClass(env, ContextScopeRelationDataTemplateMetaClass);

            ScopeClassificationRelationDataMetaClass = new ScopeClassificationRelationDataMetaClass(env);
            ScopeMetaPropertyRelationDataTemplateMetaClass = new ScopeMetaPropertyRelationDataTemplateMetaClass(env);
            // Same pairing as the context scope relation data: the template assigned just above is
            // passed into this constructor.
            ScopeMetaPropertyRelationDataMetaClass = new ScopeMetaPropertyRelationDataMetaClass(env, ScopeMetaPropertyRelationDataTemplateMetaClass);

            ApplicationContextRelationDataMetaClass = new ApplicationContextRelationDataMetaClass(env);

            InfrastructureQueryRelationDataMetaClass = new InfrastructureQueryRelationDataMetaClass(env);
            InfrastructureRelationDataMetaClass = new InfrastructureRelationDataMetaClass(env);
            ViewRootRelationDataMetaClass = new ViewRootRelationDataMetaClass(env);
            ViewRootQueryRelationDataMetaClass = new ViewRootQueryRelationDataMetaClass(env);
            ViewItemRelationDataMetaClass = new ViewItemRelationDataMetaClass(env);

            MetaProxyMetaPropertyRelationDataMetaClass = new MetaProxyMetaPropertyRelationDataMetaClass(env);
            InterfaceAdminMetaProxyRelationDataMetaClass = new InterfaceAdminMetaProxyRelationDataMetaClass(env);
            InterfaceExecutionProxyRelationDataMetaClass = new InterfaceExecutionProxyRelationDataMetaClass(env);

            MetaPropertyClassificationRelationDataMetaClass = new MetaPropertyClassificationRelationDataMetaClass(env);

            ReplicationPropertiesRelationDataMetaClass = new ReplicationPropertiesRelationDataMetaClass(env);
            ReplicationReferenceRelationDataMetaClass = new ReplicationReferenceRelationDataMetaClass(env);
            ReplicationRelationRelationDataMetaClass = new ReplicationRelationRelationDataMetaClass(env);
            // Assigned here but read much later, when CyvivexEventMetaClass is constructed, so it
            // must stay before that line.
            NumericSequenceMetaClass = new NumericSequenceMetaClass(env);

            ServiceLoginMetaClass = new ServiceLoginMetaClass(env);
            // ServiceLoginMetaClass is passed to all four authentication variants. Each custom
            // variant further down then takes its matching variant, which makes a three-level
            // order that has to be kept.
            ServiceLoginBasicAuthMetaClass = new ServiceLoginBasicAuthMetaClass(env, ServiceLoginMetaClass);
            ServiceLoginOAuth2MetaClass = new ServiceLoginOAuth2MetaClass(env, ServiceLoginMetaClass);
            ServiceLoginTokenAuthMetaClass = new ServiceLoginTokenAuthMetaClass(env, ServiceLoginMetaClass);
            ServiceLoginWindowsAuthMetaClass = new ServiceLoginWindowsAuthMetaClass(env, ServiceLoginMetaClass);

            CustomServiceLoginBasicAuthMetaClass = new CustomServiceLoginBasicAuthMetaClass(env, ServiceLoginBasicAuthMetaClass);
            CustomServiceLoginOAuth2MetaClass = new CustomServiceLoginOAuth2MetaClass(env, ServiceLoginOAuth2MetaClass);
            CustomServiceLoginTokenAuthMetaClass = new CustomServiceLoginTokenAuthMetaClass(env, ServiceLoginTokenAuthMetaClass);
            CustomServiceLoginWindowsAuthMetaClass = new CustomServiceLoginWindowsAuthMetaClass(env, ServiceLoginWindowsAuthMetaClass);

            PoolMetaPropertyMetaClass = new PoolMetaPropertyMetaClass(env);

            CustomImageMapOverlayMetaClass = new CustomImageMapOverlayMetaClass(env, FileDocumentMetaClass);

            CustomWorkflowMetaClass = new CustomWorkflowMetaClass(env);

            CustomRedlinedFileDocumentMetaClass = new CustomRedlinedFileDocumentMetaClass(env, FileDocumentMetaClass);
            // The custom relation data metaclasses for redlined, file, URL and text documents all
            // take CustomRelationDataMetaClass, which is assigned at the start of the
            // relation-data group.
            CustomRedlinedFileDocumentRelationDataMetaClass = new CustomRedlinedFileDocumentRelationDataMetaClass(env, CustomRelationDataMetaClass);
            CustomFileDocumentRelationDataMetaClass = new CustomFileDocumentRelationDataMetaClass(env, CustomRelationDataMetaClass);
            // The hook reads FileDocumentMetaClass itself instead of receiving it as a parameter.
            // Calling it before that property is assigned would build the editable document
            // metaclass on an unassigned base.
            CustomEditableFileDocumentMetaClass = CreateCustomEditableFileDocumentMetaClass(env);

            // From here on, each custom metaclass is constructed with the matching standard
            // metaclass assigned earlier in this method. When adding a new pair, assign the
            // standard one first.
            CustomTextDocumentMetaClass = new CustomTextDocumentMetaClass(env, DocumentMetaClass);
            CustomRelationMetaClass = new CustomRelationMetaClass(env, RelationMetaClass);
            CustomUnitMetaClass = new CustomUnitMetaClass(env, UnitMetaClass);
            CustomUnitItemMetaClass = new CustomUnitItemMetaClass(env, UnitItemMetaClass);
            CustomMetaClassDisplayDataMetaClass = new CustomMetaClassDisplayDataMetaClass(env, MetaClassDisplayDataMetaClass);
            CustomInstanceDisplayDataMetaClass = new CustomInstanceDisplayDataMetaClass(env, InstanceDisplayDataMetaClass);
            CustomURLDocumentMetaClass = new CustomURLDocumentMetaClass(env, DocumentMetaClass);
            CustomURLDocumentRelationDataMetaClass = new CustomURLDocumentRelationDataMetaClass(env, CustomRelationDataMetaClass);
            CustomSortedRelationDataMetaClass = new CustomSortedRelationDataMetaClass(env, SortedRelationDataMetaClass);
            CustomPropertyValueValidationIntMetaClass = new CustomPropertyValueValidationIntMetaClass(env, PropertyValueValidationMetaClass);
            CustomPropertyValueValidationDoubleMetaClass = new CustomPropertyValueValidationDoubleMetaClass(env, PropertyValueValidationMetaClass);
            CustomUserGroupMetaClass = new CustomUserGroupMetaClass(env, UserGroupMetaClass);
            CustomRuleMetaClass = new CustomRuleMetaClass(env, RuleMetaClass);
            CustomRuleItemMetaClass = new CustomRuleItemMetaClass(env, RuleItemMetaClass);
            CustomSelectiveListMetaClass = new CustomSelectiveListMetaClass(env, SelectiveListMetaClass);
            CustomSelectiveItemMetaClass = new CustomSelectiveItemMetaClass(env, SelectiveItemMetaClass);
            CustomQueryMetaClass = new CustomQueryMetaClass(env, QueryMetaClass);
            CustomQueryItemMetaClass = new CustomQueryItemMetaClass(env, QueryItemMetaClass);
            CustomLoginMetaClass = new CustomLoginMetaClass(env, LoginMetaClass);
            CustomConsumerMetaClass = new CustomConsumerMetaClass(env, ConsumerMetaClass);

            CustomTextDocumentRelationDataMetaClass = new CustomTextDocumentRelationDataMetaClass(env, CustomRelationDataMetaClass);
            CustomAbstractScopeMetaClass = new CustomAbstractScopeMetaClass(env, AbstractScopeMetaClass);
            CustomDocumentReplicationConfigurationMetaClass = new CustomDocumentReplicationConfigurationMetaClass(env, DocumentReplicationConfigurationMetaClass);
            CustomInstanceReplicationConfigurationMetaClass = new CustomInstanceReplicationConfigurationMetaClass(env, InstanceReplicationConfigurationMetaClass);
            CustomRelationReplicationConfigurationMetaClass = new CustomRelationReplicationConfigurationMetaClass(env, RelationReplicationConfigurationMetaClass);

            ExclusiveAccessMetaClass = new ExclusiveAccessMetaClass(env);
            ExclusiveAccessQueryMetaClass = new ExclusiveAccessQueryMetaClass(env);
            CustomExclusiveAccessQueryMetaClass = new CustomExclusiveAccessQueryMetaClass(env, ExclusiveAccessQueryMetaClass);

            CodeSnippetMetaClass = new CodeSnippetMetaClass(env);

            // Takes NumericSequenceMetaClass, which is assigned earlier in this method. The event
            // metaclasses below in turn take the instance created here.
            CyvivexEventMetaClass = new CyvivexEventMetaClass(env, NumericSequenceMetaClass);
            // LoginEventsMetaClass and ServiceLogMetaClass derive from CyvivexEventMetaClass. The
            // Get, Delete and Post log classes derive from ServiceLogMetaClass, so it must be set
            // before them.
            LoginEventsMetaClass = new LoginEventsMetaClass(env, CyvivexEventMetaClass);
            ServiceLogMetaClass = new ServiceLogMetaClass(env, CyvivexEventMetaClass);
            ServiceGetLogMetaClass = new ServiceGetLogMetaClass(env, ServiceLogMetaClass);
            ServiceDeleteLogMetaClass = new ServiceDeleteLogMetaClass(env, ServiceLogMetaClass);
            ServicePostLogMetaClass = new ServicePostLogMetaClass(env, ServiceLogMetaClass);

            DeleteConfigurationMetaClass = new DeleteConfigurationMetaClass(env);
            CustomDeleteConfigurationMetaClass = new CustomDeleteConfigurationMetaClass(env, DeleteConfigurationMetaClass);

            DynSelectiveListCriterionMetaClass = new DynSelectiveListCriterionMetaClass(env);
            CustomDynSelectiveListCriterionMetaClass = new CustomDynSelectiveListCriterionMetaClass(env, DynSelectiveListCriterionMetaClass);
            // Takes QueryMetaClass from the System block. CustomDynSelectiveListMetaClass on the
            // next line then takes this instance, so the two lines must stay in order.
            DynSelectiveListMetaClass = new DynSelectiveListMetaClass(env, QueryMetaClass);
            CustomDynSelectiveListMetaClass = new CustomDynSelectiveListMetaClass(env, DynSelectiveListMetaClass);
        }

        /// <summary>
        /// Factory hook for the meta proxy property metaclass. The base version constructs the
        /// default type from env alone. An override may return a derived type, because the declared
        /// return type accepts subclasses.
        /// </summary>
        protected virtual MetaProxyPropertyMetaClass CreateMetaProxyPropertyMetaClass(CYVIVEXEnvironment env)
        {
            return new MetaProxyPropertyMetaClass(env);
        }

        /// <summary>
        /// Overridable factory for the custom meta-property metaclass; the base version builds it
        /// from env only.
        /// </summary>
        protected virtual CustomMetaPropertyMetaClass CreateCustomMetaPropertyMetaClass(CYVIVEXEnvironment env)
        {
            return new CustomMetaPropertyMetaClass(env);
        }

        /// <summary>
        /// Unlike the other hooks, this one depends on member state: it reads FileDocumentMetaClass
        /// when called. An override that keeps this dependency is only valid after that property is
        /// set.
        /// </summary>
        protected virtual CustomEditableFileDocumentMetaClass CreateCustomEditableFileDocumentMetaClass(CYVIVEXEnvironment env)
        {
            return new CustomEditableFileDocumentMetaClass(env, FileDocumentMetaClass);
        }

        /// <summary>
        /// The returned instance becomes the base argument for CustomIDMarkerScanQueryMetaClass, so
        /// an override here changes both properties.
        /// </summary>
        protected virtual IDMarkerScanQueryMetaClass CreateIDMarkerScanQueryMetaClass(CYVIVEXEnvironment env)
        {
            return new IDMarkerScanQueryMetaClass(env);
        }

        /// <summary>
        /// The returned instance becomes the base argument for CustomRFIDTagScanQueryMetaClass, so
        /// an override here changes both properties.
        /// </summary>
        protected virtual RFIDTagScanQueryMetaClass CreateRFIDTagScanQueryMetaClass(CYVIVEXEnvironment env)
        {
            return new RFIDTagScanQueryMetaClass(env);
        }

        /// <summary>
        /// Overridable factory for the OPC server metaclass; the base version builds it from env
        /// only.
        /// </summary>
        protected virtual OPCServerMetaClass CreateOPCServerMetaClass(CYVIVEXEnvironment env)
        {
            return new OPCServerMetaClass(env);
        }

        /// <summary>
        /// Overridable factory for the OPC data point metaclass; it is called just before the OPC
        /// server hook.
        /// </summary>
        protected virtual OPCDataPointMetaClass CreateOPCDataPointMetaClass(CYVIVEXEnvironment env)
        {
            return new OPCDataPointMetaClass(env);
        }

        /// <summary>
        /// Overridable factory for the live-value data point metaclass; it is called before
        /// LiveValueMetaPropertyMetaClass is constructed.
        /// </summary>
        protected virtual LiveValueDataPointMetaClass CreateLiveValueDataPointMetaClass(CYVIVEXEnvironment env)
        {
            return new LiveValueDataPointMetaClass(env);
        }

        /// <summary>
        /// Overridable factory for the application metaclass; CustomApplicationMetaClass is
        /// constructed separately and does not receive its result.
        /// </summary>
        protected virtual ApplicationMetaClass CreateApplicationMetaClass(CYVIVEXEnvironment env)
        {
            return new ApplicationMetaClass(env);
        }

        /// <summary>
        /// Overridable factory for the mobile session metaclass, called right after
        /// SessionMetaClass is assigned.
        /// </summary>
        protected virtual MobileSessionMetaClass CreateMobileSessionMetaClass(CYVIVEXEnvironment env)
        {
            return new MobileSessionMetaClass(env);
        }

        /// <summary>
        /// Overridable factory for the login metaclass. CustomLoginMetaClass later receives
        /// whatever this returns.
        /// </summary>
        protected virtual LoginMetaClass CreateLoginMetaClass(CYVIVEXEnvironment env)
        {
            return new LoginMetaClass(env);
        }

        /// <summary>
        /// Merges the meta-property definitions of twenty-three sources into one newly built list,
        /// passing the same environment to each source. Results are appended through AddRangeUnique
        /// in the fixed order written here. Document properties come through the virtual
        /// CreateDocumentMetaProperties, the only source a subclass can replace without overriding
        /// this whole method. A fresh list is built on every call.
        /// </summary>
        public override CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment env)
        {
            CYVIVEXClassList<MetaProperty> returnValue = new CYVIVEXClassList<MetaProperty>();
            returnValue.AddRangeUnique(MainSystemMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(MetaPropertyMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(MetaClassMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(CustomizingMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(ACMMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(BeaconMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(ComosMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(CreateDocumentMetaProperties(env));
            returnValue.AddRangeUnique(ARMapsMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(InterfacingMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(LiveValueMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(SessionMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(RuleMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(ValueValidationMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(QueryMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(MetaProxyPropertyMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(ServiceLoginMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(CodeSnippetMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(LoginEventsMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(ServiceLogginMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(DynSelectiveListMetaProperties.DefineSystemMetaProperties(env));
            returnValue.AddRangeUnique(ClassificationMetaProperties.DefineSystemMetaProperties(env));
            // Adds the autonomous classification definitions from the V400a namespace after the
            // general classification set on the line above.
            returnValue.AddRangeUnique(V400a.AutonomousClassificationMetaProperties.DefineSystemMetaProperties(env));
            return returnValue;
        }

        /// <summary>
        /// Hook for the document meta-property source. Its result is merged in
        /// DefineSystemMetaProperties after the COMOS set and before the AR maps set.
        /// </summary>
        protected virtual CYVIVEXClassList<MetaProperty> CreateDocumentMetaProperties(CYVIVEXEnvironment env)
        {
            return DocumentMetaProperties.DefineSystemMetaProperties(env);
        }

        /// <summary>
        /// Creates a new V440 selective list initializer on each call and returns its
        /// SystemSelectiveLists property. Nothing is cached here, so each call builds the
        /// initializer again.
        /// </summary>
        public override CYVIVEXClassList<SelectiveList> DefineSystemSelectiveLists(CYVIVEXEnvironment environment)
        {
            var selectiveListInitializer = new Initialize.SelectiveListInitializer_V440(environment);
            return selectiveListInitializer.SystemSelectiveLists;
        }

        /// <summary>
        /// Fills the string, customized object mapping, object mapping and language metaclasses
        /// with their system content, in that order. Each call is given a metaclass property, so
        /// SetMetaClassMembers must have run first; otherwise the helpers would receive unassigned
        /// values. The customized mapping is filled before the standard mapping that was passed to
        /// its constructor.
        /// </summary>
        public override void InitializeSystemContent(CYVIVEXEnvironment env)
        {
            InitializeSystemStrings(SystemStringMetaClass, env);
            InitializeCustomSystemObjectAssignments(CustomizedSystemObjectMappingMetaClass, env);
            InitializeSystemObjectAssignments(SystemObjectsMappingMetaClass, env);
            InitializeSystemLanguages(LanguageMetaClass, env);
        }

        /// <summary>
        /// Runs the update steps in a fixed sequence: references, relations, queries, units, custom
        /// defaults, then the release record. References take ReferenceMetaClass, and units take
        /// UnitMetaClass and UnitItemMetaClass, so the metaclass properties must already be set.
        /// The release record comes last, so it is only written and saved after every earlier step
        /// has returned without throwing.
        /// </summary>
        public override void UpdateSystemContent(CYVIVEXEnvironment env)
        {
            //Set references
            DefineSystemReferences(env, ReferenceMetaClass);

            //Set relations
            DefineSystemRelations(env);

            //Define queries
            DefineQueries(env);

            //Define units
            DefineUnits(env, UnitMetaClass, UnitItemMetaClass);

            // define defaults
            DefineCustomDefaultObjects(env);

            //define ReleaseInfo
            DefineReleaseInfo(env);
        }

        /// <summary>
        /// Writes the release record identified by RELEASE_INFO_ID. The instance is fetched or
        /// created, its kernel version is set, the code library is transferred with the same
        /// metaclass and instance, and the result is saved.
        /// </summary>
        private void DefineReleaseInfo(CYVIVEXEnvironment env)
        {
            MetaClass releaseInfoMetaClass = ReleaseInfoMetaClass;
            // The explicit cast throws InvalidCastException if the object returned for
            // RELEASE_INFO_ID is not a ReleaseInfo.
            ReleaseInfo releaseInfo = (ReleaseInfo)releaseInfoMetaClass.GetOrCreateInstance(RELEASE_INFO_ID);
            // Overwrites any kernel version already held by the record with Version400 on every
            // update, before TransferCodeLibrary and the save.
            releaseInfo.KernelVersion = KernelVersions.Version400;
            // no update of OtherReleaseInfos
            
            TransferCodeLibrary(releaseInfoMetaClass, releaseInfo);

            // last operation => Save
            releaseInfo.Save();
        }
    }
}
