/*
 * Supplies one versioned set of system definitions by overriding members of SystemDefinitionsBase.
 * It reports its version, registers default system strings and system object assignments in a
 * given environment, and builds the list of system classifications. Each defining method passes
 * the same CYVIVEXEnvironment to every helper or classification constructor it calls, so
 * everything it registers or creates is tied to that one environment. String registration runs as
 * three steps in a fixed order, while the classification list is built anew on each call. A block
 * of protected properties holds typed references to individual meta classes for code in this class
 * or types derived from it.
 */
using System;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Content;
using SSO = CYVIVEX.Kernel.Classification.SSO;
using DynamicSelectiveLists = CYVIVEX.Kernel.Classification.DynamicSelectiveLists;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Implementation of system definitions for version 4.0.0   
    /// </summary>
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        /// <summary>
        /// Overrides the base member so that code holding only a SystemDefinitionsBase can tell
        /// which definition set it has. The getter does no work beyond reading VERSION, so each
        /// read returns whatever VERSION holds at that moment.
        /// </summary>
        public override Version Version
        {
            get
            {
                return VERSION;
            }
        }

        #region System Strings

        /// <summary>
        /// Registers the default system strings for this version by passing the environment
        /// straight on to the shared helper, then the default system object assignments (system
        /// relations and references, and the meta classes with their customizable counterparts),
        /// which the meta classes, relations and references defined later are bound to.
        /// </summary>
        public override void DefineDefaultSystemStrings(CYVIVEXEnvironment environment)
        {
            // The three helpers run in this fixed order against the same environment, and no
            // result is checked between them. If one throws, the exception leaves this method and
            // the later steps never run, so the environment can end up with strings but no object
            // assignments.
            AddDefaultSystemStrings(environment);
            // Runs only after the default strings from the previous call are registered in the
            // environment.
            AddDefaultSystemObjectAssignments(environment);
            // Comes last, so the customizable assignments are added once the standard assignments
            // from the previous call already exist.
            AddDefaultCustomSystemObjectAssignments(environment);
        }

        #endregion

        #region System Classifications

        /// <summary>
        /// Builds a fresh list and fresh classification objects on every call, so a caller that
        /// adds to or removes from the returned list does not change what the next call returns.
        /// Every classification receives the environment passed in. Nothing here filters or
        /// deduplicates entries, and a constructor that throws ends the method without returning a
        /// list.
        /// </summary>
        public override CYVIVEXClassList<MetaClass> DefineSystemClassifications(CYVIVEXEnvironment environment)
        {
            // Starts empty. Each line below adds exactly one classification with no condition, so
            // the contents never depend on the environment's state, apart from whatever each
            // constructor does with it.
            CYVIVEXClassList<MetaClass> classifications = new CYVIVEXClassList<MetaClass>();

            // Entries are created and added one at a time in source order. To add a classification
            // for this version, construct it with the same environment and add it in this block
            // before the return.
            classifications.Add(new TaskClassification(environment));
            classifications.Add(new MeasurementTaskClassification(environment));
            classifications.Add(new GeoClassification(environment));
            classifications.Add(new EventClassification(environment));
            classifications.Add(new EventOwnerClassification(environment));
            classifications.Add(new StatusColorClassification(environment));
            classifications.Add(new FileDocumentClassification(environment));
            classifications.Add(new MediaDocumentClassfication(environment));
            classifications.Add(new DocumentFitModeClassification(environment));
            classifications.Add(new ThumbnailedFileClassification(environment));
            classifications.Add(new QueryClassification(environment));
            classifications.Add(new OfflineQueryClassification(environment));
            classifications.Add(new RedlinedFileClassification(environment));
            classifications.Add(new IDMarkerQueryClassification(environment));
            classifications.Add(new MapLayerClassification(environment));
            classifications.Add(new MapLayerWithIconClassification(environment));
            classifications.Add(new MapItemClassification(environment));
            classifications.Add(new RootClassification(environment));
            classifications.Add(new SortedItemClassification(environment));
            classifications.Add(new MarkerIDClassification(environment));
            classifications.Add(new EditableDocumentClassification(environment));
            classifications.Add(new IDMarkerScanQueryClassification(environment));
            classifications.Add(new ObjectWithIdMarkerClassification(environment));
            classifications.Add(new ObjectWithIdMarkersClassification(environment));
            classifications.Add(new ObjectWithRFIDTagClassification(environment));
            classifications.Add(new ObjectWithRFIDTagsClassification(environment));
            classifications.Add(new PoiGroupClassification(environment));
            classifications.Add(new PoiGroupItemClassification(environment));
            classifications.Add(new UserGroupClassification(environment));
            classifications.Add(new LoginClassification(environment));
            classifications.Add(new ValueReportingClassification(environment));
            classifications.Add(new RFIDTagScanQueryClassification(environment));
            classifications.Add(new ObjectWithOCRTextClassification(environment));
            classifications.Add(new DocumentClassification(environment));
            classifications.Add(new UrlDocumentClassification(environment));
            classifications.Add(new TextDocumentClassification(environment));
            classifications.Add(new ThumbnailedDocumentClassification(environment));
            classifications.Add(new BuildingClassification(environment));
            classifications.Add(new BuildingLevelClassification(environment));
            classifications.Add(new DocumentOwnerClassification(environment));
            classifications.Add(new MapOverlayClassification(environment));
            classifications.Add(new MapShapeClassification(environment));
            classifications.Add(new InventoryCollectorClassification(environment));
            classifications.Add(new InventoryClassification(environment));
            classifications.Add(new OCRInventoryClassification(environment));
            classifications.Add(new ShowDocumentsClassification(environment));
            classifications.Add(new ShowPropertiesClassification(environment));
            classifications.Add(new StatusIconClassification(environment));
            classifications.Add(new ObjectWithStatusIconClassification(environment));
            classifications.Add(new UnlockByScanClassification(environment));
            classifications.Add(new UnlockGroupByScanClassification(environment));
            classifications.Add(new SafetyRelevantDocumentClassification(environment));
            classifications.Add(new SafetyRelevantObjectClassification(environment));
            classifications.Add(new GeographyClassification(environment));
            classifications.Add(new GeoLineClassification(environment));
            classifications.Add(new GeoMultiLineClassification(environment));
            classifications.Add(new GeoPolygonClassification(environment));
            classifications.Add(new RoutingGraphClassification(environment));
            classifications.Add(new BeaconClassification(environment));
            classifications.Add(new TrilaterationBeaconClassification(environment));
            classifications.Add(new ProximityBeaconClassification(environment));
            classifications.Add(new ReferenceLocationClassification(environment));
            classifications.Add(new ProximityMonitoringClassification(environment));
            classifications.Add(new AlternativeViewClassification(environment));
            classifications.Add(new HasAlternativeChildrenClassification(environment));
            classifications.Add(new ChildAreaTemplateClassification(environment));
            classifications.Add(new ChildItemTemplateClassification(environment));
            classifications.Add(new OfflineAvailableDocumentClassification(environment));
            classifications.Add(new WizardCreationClassification(environment));
            classifications.Add(new ObjectContainerClassification(environment));
            classifications.Add(new RemainAtCreationClassification(environment));
            classifications.Add(new ValueSeriesClassification(environment));
            classifications.Add(new IconClassification(environment));
            classifications.Add(new ObjectWithIconClassification(environment));
            classifications.Add(new HoloLensAnchorTransferBatchClassification(environment));
            classifications.Add(new PreloadChildrenClassification(environment));
            classifications.Add(new AnnotationClassification(environment));
            classifications.Add(new HotspotClassification(environment));
            classifications.Add(new UpdateOnChildChangedClassification(environment));
            classifications.Add(new ARContentRotationClassification(environment));
            classifications.Add(new ARContentScaleClassification(environment));
            classifications.Add(new ARContentTranslationClassification(environment));
            classifications.Add(new ARItemObjectVisibilityClassification(environment));
            classifications.Add(new ARContentReferenceClassifications(environment));
            classifications.Add(new ARMarkerClassification(environment));
            classifications.Add(new DirectARMarkerClassification(environment));
            classifications.Add(new GeoARMarkerClassification(environment));
            classifications.Add(new ScanQueryARMarkerClassification(environment));
            classifications.Add(new HierarchyFilterableClassification(environment));
            classifications.Add(new HierarchyFilterableFolderClassification(environment));
            classifications.Add(new GeoTagClassification(environment));
            classifications.Add(new OfflineTemplateQueryClassification(environment));
            classifications.Add(new TemplatableDataClassification(environment));
            classifications.Add(new ObjectWithLocationInfoClassification(environment));
            classifications.Add(new FreeTextQueryClassification(environment));
            classifications.Add(new FileDetailsClassification(environment));
            classifications.Add(new ArchiveClassification(environment));
            classifications.Add(new Archive3DModelClassification(environment));
            classifications.Add(new UICustomizingClassification(environment));
            classifications.Add(new OfflineSyncConfigClassification(environment));
            // SSO is a using alias for CYVIVEX.Kernel.Classification.SSO. These two types live in
            // that nested namespace, which the plain using of CYVIVEX.Kernel.Classification does
            // not bring into scope, because a namespace import does not include its child
            // namespaces.
            classifications.Add(new SSO.ExternalEntityClassification(environment));
            classifications.Add(new SSO.ExternalAuthConfigClassification(environment));
            // These are qualified through the DynamicSelectiveLists alias for the same reason: the
            // types sit in a nested namespace that is not imported directly.
            classifications.Add(new DynamicSelectiveLists.DynamicSelectiveListClassification(environment));
            classifications.Add(new DynamicSelectiveLists.DynamicSelectiveListCriterionClassification(environment));
            classifications.Add(new ExclusiveAccessClassification(environment));
            classifications.Add(new CustomExclusiveAccessClassification(environment));
            classifications.Add(new RequireAuthenticationClassification(environment));
            classifications.Add(new ContentAreaTemplateClassification(environment));
            classifications.Add(new LazyLoadingQueryClassification(environment));
            classifications.Add(new DocumentHighlightingClassification(environment));
            classifications.Add(new LiveValueAttributeClassification(environment));
            classifications.Add(new ScanCodeAffixClassification(environment));
            classifications.Add(new AutoZoomClassification(environment));

            // Returns 113 entries, one for each Add call above, on every call that completes.
            return classifications;
        }

        #endregion

        #region Properties for accessing specific meta classes
        /// <summary>
        /// Each property in this region is a protected auto-property with no initializer, so it
        /// holds null until code in this class or a derived class assigns it. Neither
        /// DefineDefaultSystemStrings nor DefineSystemClassifications reads or sets any of them, so
        /// the classification list and these properties are not linked.
        /// </summary>
        protected SystemRootMetaClass SystemRootMetaClass { get; set; }

        protected SystemStringMetaClass SystemStringMetaClass { get; set; }

        /// <summary>
        /// The property is named SystemObjectsMappingMetaClass while its type is
        /// SystemObjectMappingMetaClass. References must use the property name exactly as written
        /// here.
        /// </summary>
        protected SystemObjectMappingMetaClass SystemObjectsMappingMetaClass { get; set; }

        /// <summary>
        /// This is stored separately from SystemObjectsMappingMetaClass, and assigning one leaves
        /// the other unchanged. Code that needs both the standard and the customized mapping must
        /// set each one.
        /// </summary>
        protected CustomizedSystemObjectMappingMetaClass CustomizedSystemObjectMappingMetaClass { get; set; }

        protected SystemObjectMetaClass SystemObjectMetaClass { get; set; }

        protected MetaClassMetaClass MetaClassMetaClass { get; set; }

        protected MetaPropertyRootMetaClass MetaPropertyRootMetaClass { get; set; }

        protected MetaPropertyMetaClass MetaPropertyMetaClass { get; set; }

        protected QueryMetaClass QueryMetaClass { get; set; }

        protected QueryItemMetaClass QueryItemMetaClass { get; set; }

        /// <summary>
        /// MobileSessionMetaClass and TeamSessionMetaClass below are stored apart from this
        /// property. Assigning the general session meta class does not fill either of them.
        /// </summary>
        protected SessionMetaClass SessionMetaClass { get; set; }

        protected MobileSessionMetaClass MobileSessionMetaClass { get; set; }

        protected TeamSessionMetaClass TeamSessionMetaClass { get; set; }

        protected LoginMetaClass LoginMetaClass { get; set; }

        protected LDAPLoginMetaClass LDAPLoginMetaClass { get; set; }

        protected LDAPServiceMetaClass LDAPServiceMetaClass { get; set; }

        protected RelationMetaClass RelationMetaClass { get; set; }

        protected RelationDataMetaClass RelationDataMetaClass { get; set; }

        protected ReferenceMetaClass ReferenceMetaClass { get; set; }

        /// <summary>
        /// This is independent of ReferenceMetaClass above. A null here says nothing about whether
        /// the standard reference meta class has been assigned.
        /// </summary>
        protected CustomReferenceMetaClass CustomReferenceMetaClass { get; set; }

        protected AttributeMetaClass AttributeMetaClass { get; set; }

        protected BaseClassMetaClass BaseClassMetaClass { get; set; }

        protected NamedBaseClassMetaClass NamedBaseClassMetaClass { get; set; }

        /// <summary>
        /// CustomMetaClassMetaClass and CustomMetaPropertyMetaClass are independent of
        /// MetaClassMetaClass and MetaPropertyMetaClass. Each standard and custom property must be
        /// assigned on its own.
        /// </summary>
        protected CustomMetaClassMetaClass CustomMetaClassMetaClass { get; set; }

        protected CustomMetaPropertyMetaClass CustomMetaPropertyMetaClass { get; set; }

        protected SelectiveListMetaClass SelectiveListMetaClass { get; set; }

        protected SelectiveItemMetaClass SelectiveItemMetaClass { get; set; }

        protected UnitMetaClass UnitMetaClass { get; set; }

        protected UnitItemMetaClass UnitItemMetaClass { get; set; }

        protected LanguageMetaClass LanguageMetaClass { get; set; }

        protected LocalizationMetaClass LocalizationMetaClass { get; set; }

        protected DisplayDataMetaClass DisplayDataMetaClass { get; set; }

        protected InstanceDisplayDataMetaClass InstanceDisplayDataMetaClass { get; set; }

        protected MetaClassDisplayDataMetaClass MetaClassDisplayDataMetaClass { get; set; }

        protected RuleMetaClass RuleMetaClass { get; set; }

        protected RuleItemMetaClass RuleItemMetaClass { get; set; }

        protected CustomizingMetaClass CustomizingMetaClass { get; set; }

        protected WorkflowMetaClass WorkflowMetaClass { get; set; }

        protected ConsumerMetaClass ConsumerMetaClass { get; set; }

        protected ReleaseInfoMetaClass ReleaseInfoMetaClass { get; set; }

        /// <summary>
        /// The property name uses Ui while its type uses UI, so code must refer to it as
        /// UiActionConfigurationMetaClass.
        /// </summary>
        protected UIActionConfigurationMetaClass UiActionConfigurationMetaClass { get; set; }

        protected UserGroupMetaClass UserGroupMetaClass { get; set; }

        protected LDAPGroupMetaClass LDAPGroupMetaClass { get; set; }

        /// <summary>
        /// Each preset-related property stores its own instance. Setting PresetRootMetaClass does
        /// not fill PresetMetaClass, SharedPresetMetaClass or the preset setting properties that
        /// follow.
        /// </summary>
        protected PresetRootMetaClass PresetRootMetaClass { get; set; }

        protected PresetMetaClass PresetMetaClass { get; set; }

        protected SharedPresetMetaClass SharedPresetMetaClass { get; set; }

        protected PresetSettingRootMetaClass PresetSettingRootMetaClass { get; set; }

        protected PresetSettingMetaClass PresetSettingMetaClass { get; set; }

        protected UserPresetSettingMetaClass UserPresetSettingMetaClass { get; set; }

        protected PropertyValueValidationMetaClass PropertyValueValidationMetaClass { get; set; }

        protected ModuleMetaClass ModuleMetaClass { get; set; }

        protected TenantMetaClass TenantMetaClass { get; set; }

        protected TenantConsumerRelationDataMetaClass TenantConsumerRelationDataMetaClass { get; set; }

        protected DocumentMetaClass DocumentMetaClass { get; set; }

        protected FileDocumentMetaClass FileDocumentMetaClass { get; set; }

        protected CustomFileDocumentMetaClass CustomFileDocumentMetaClass { get; set; }

        protected UICustomizingMetaClass UICustomizingMetaClass { get; set; }

        protected ApplicationMetaClass ApplicationMetaClass { get; set; }

        protected CustomApplicationMetaClass CustomApplicationMetaClass { get; set; }

        protected ContextMetaClass ContextMetaClass { get; set; }

        protected CustomContextMetaClass CustomContextMetaClass { get; set; }

        protected SatelliteMetaClass SatelliteMetaClass { get; set; }

        protected CustomSatelliteMetaClass CustomSatelliteMetaClass { get; set; }

        protected ContextScopeMetaClass ContextScopeMetaClass { get; set; }

        /// <summary>
        /// The query, meta class and meta query scope properties after this one each come in a
        /// standard and a Custom form. That gives six properties besides ContextScopeMetaClass and
        /// this one.
        /// </summary>
        protected AbstractScopeMetaClass AbstractScopeMetaClass { get; set; }

        protected QueryScopeMetaClass QueryScopeMetaClass { get; set; }

        protected CustomQueryScopeMetaClass CustomQueryScopeMetaClass { get; set; }

        protected MetaClassScopeMetaClass MetaClassScopeMetaClass { get; set; }

        protected CustomMetaClassScopeMetaClass CustomMetaClassScopeMetaClass { get; set; }

        protected MetaQueryScopeMetaClass MetaQueryScopeMetaClass { get; set; }

        protected CustomMetaQueryScopeMetaClass CustomMetaQueryScopeMetaClass { get; set; }

        /// <summary>
        /// The view properties follow a similar split: ViewMetaClass and QueryViewItemMetaClass
        /// have Custom forms stored separately. ViewItemMetaClass, RelatedViewItemMetaClass and
        /// RelationViewItemMetaClass have none.
        /// </summary>
        protected ViewMetaClass ViewMetaClass { get; set; }

        protected CustomViewMetaClass CustomViewMetaClass { get; set; }

        protected ViewItemMetaClass ViewItemMetaClass { get; set; }

        protected QueryViewItemMetaClass QueryViewItemMetaClass { get; set; }

        protected CustomQueryViewItemMetaClass CustomQueryViewItemMetaClass { get; set; }

        protected RelatedViewItemMetaClass RelatedViewItemMetaClass { get; set; }

        /// <summary>
        /// Like every property in this region, this can be replaced at any time by code with
        /// protected access. A reader should not assume the instance stays the same between calls.
        /// </summary>
        protected RelationViewItemMetaClass RelationViewItemMetaClass { get; set; }

        #endregion
    }
}
