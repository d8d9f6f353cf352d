/*
 * Gives each predefined system object a fixed integer: -1 for none, core classes 0–25, reference
 * classes 50–55, and relations, system lists and other objects 100–255. Further down, names used
 * elsewhere are mapped onto those integers, so one value often has many names, and a second set of
 * members takes numbers of its own from 300 and from 500. Equality tests, casts and stored
 * integers work on the number alone, so every alias of a value behaves the same. Turning a value
 * back into text with ToString or Enum.GetName may yield any one of its names, while Enum.Parse
 * accepts every alias.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Predefined system objects.
  /// </summary>
  public enum SystemObjects
  {
    /// <summary>
    /// Undefined object
    /// </summary>
    undefined = -1,
    // Core Classes
    //Class which holds all additional attributes
    /// <summary>
    /// MetaClass
    /// </summary>
    METACLASS = 0,
    /// <summary>
    /// MetaProperty
    /// </summary>
    METAPROPERTY = 1,
    /// <summary>
    /// Reference
    /// </summary>
    REFERENCE = 2,
    /// <summary>
    /// Attribute
    /// </summary>
    ATTRIBUTE = 3,
    /// <summary>
    /// BaseClass
    /// </summary>
    BASECLASS = 4,
    /// <summary>
    /// Relation
    /// </summary>
    RELATION = 5,
    /// <summary>
    /// Language
    /// </summary>
    LANGUAGE = 6,
    /// <summary>
    /// SelectiveList
    /// </summary>
    SELECTIVELIST = 7,
    /// <summary>
    /// SelectiveItem
    /// </summary>
    SELECTIVEITEM = 8,
    /// <summary>
    /// View
    /// </summary>
    VIEW = 9,
    /// <summary>
    /// ViewItem_OLD_TECHNIQUE
    /// </summary>
    VIEWITEM_OLD_TECHNIQUE = 10,
    /// <summary>
    /// Query
    /// </summary>
    QUERY = 11,
    /// <summary>
    /// QueryItem
    /// </summary>
    QUERYITEM = 12,
    /// <summary> 
    /// This class tranlates MetaClass into DisplayObjects.
    /// </summary>
    REFERENCE_DISPLAYDATAMETACLASS = 13,
    /// <summary>
    /// DisplayData
    /// </summary>
    DISPLAYDATA = 14,
    /// <summary>
    /// Application
    /// </summary>
    APPLICATION = 15,
    /// <summary>
    /// Context
    /// </summary>
    CONTEXT = 16,
    /// <summary>
    /// Satellite
    /// </summary>
    SATELLITE = 17,
    /// <summary>
    /// Unit
    /// </summary>
    UNIT = 18,
    /// <summary>
    /// UnitItem
    /// </summary>
    UNITITEM = 19,
    /// <summary>
    /// Document
    /// </summary>
    DOCUMENT = 20,
    /// <summary>
    /// Rule
    /// </summary>
    RULE = 21,
    /// <summary>
    /// RuleItem
    /// </summary>
    RULEITEM = 22,
    // New Customizing Concept 
    /// <summary>
    /// CustomizingVersion
    /// </summary>
    CUSTOMIZINGVERSION = 23,
    /// <summary>
    /// PoolMetaClass
    /// </summary>
    POOL_METACLASS = 24,
    /// <summary>
    /// CustomMetaProperty
    /// </summary>
    CUSTOM_METAPROPERTY = 25,
    /// <summary>
    /// @Reference to Reference
    /// </summary>
    REFERENCE_METACLASS = 50,
    /// <summary>
    /// @Reference to Reference
    /// </summary>
    REFERENCE_REFERENCE = 51,
    /// <summary>
    /// @Reference to SelectiveList
    /// </summary>
    REFERENCE_SELECTIVELIST = 52,
    /// <summary>
    /// @Reference to UnitItem
    /// </summary>
    REFERENCE_UNITITEM = 53,
    /// <summary>
    /// @Reference to UpdateSession
    /// </summary>
    REFERENCE_UPDATESESSION = 54,
    /// <summary>
    /// @Reference to PropertyValueValidation
    /// </summary>
    REFERENCE_PROPERTYALUEVALIDATION = 55,
    // MetaRelations
    RELATION_APPLICATION_CONTEXTS = 100,
    /// <summary>
    /// Aliased below as ContextInfrastructure; together with its neighbours, the relation block
    /// runs from 100 to 114 without gaps.
    /// </summary>
    RELATION_CONTEXT_INFRASTRUCTURE = 101,
    /// <summary>
    /// Relation to Queries of MetaInfrastructures
    /// </summary>
    RELATION_CONTEXT_INFRASTRUCTUREQUERIES = 102,
    /// <summary>
    /// Aliased as ContextScope, value 103; the object CONTEXTSCOPE further down is a different
    /// value, 217.
    /// </summary>
    RELATION_CONTEXT_SCOPE = 103,
    /// <summary>
    /// Distinct from SATELLITE (17), which is the value SatelliteMetaClass and ALPHANUMERIC resolve
    /// to.
    /// </summary>
    RELATION_SATELLITE = 104,
    /// <summary>
    /// Relation for MetaProperties on specific MetaClasses
    /// </summary>
    RELATION_SCOPE_METAPROPERTIES = 105,
    /// <summary>
    /// Relation for singly items in selective lists.
    /// </summary>
    RELATION_SELECTIVELIST_ITEM = 106,
    /// <summary>
    /// Aliased as ViewDefinition2ViewItem; RELATION_QUERY_ITEM next is aliased as
    /// Query_to_QueryItem_Relation.
    /// </summary>
    RELATION_VIEW_ITEM = 107,
    RELATION_QUERY_ITEM = 108,
    /// <summary>
    /// Relation from Rules to RuleItems
    /// </summary>
    RELATION_RULE_ITEM = 109,
    /// <summary>
    /// Relation for MetaClasses to Rules
    /// </summary>
    RELATION_METACLASS_RULE = 110,
    /// <summary>
    /// Relation for MetaClasses to MetaRelation Templates
    /// </summary>
    RELATION_DOCUMENTS = 111,
    /// <summary>
    /// Relation to configure Sorting Parameters in Views
    /// </summary>
    RELATION_VIEW_SORT = 112,
    /// <summary>
    /// Relation for Root Queries (Queries without Parent)
    /// </summary>
    RELATION_VIEW_ROOTQUERIES = 113,
    /// <summary>
    /// Aliased as ViewRoot2RootObject (114), while ViewRoot2RootObjectQuery resolves to the
    /// preceding 113.
    /// </summary>
    RELATION_VIEW_ROOT = 114,
    // System Content Management
    /// <summary>
    /// SYSROOT
    /// </summary>
    SYSROOT = 115,
    /// <summary>
    /// SYSTEMOBJECT
    /// </summary>
    SYSTEMOBJECT = 116,
    /// <summary>
    /// Relation for System Objects to System Properties
    /// </summary>
    RELATION_METACLASS_METAPROPERTIES = 117,
    /// <summary>
    /// List of system Settings
    /// </summary>
    SYSLIST_SYSSETTINGS = 118,
    /// <summary>
    /// Aliased as SystemObjectsSelectiveList; each of the system lists 119 to 121 has a
    /// SelectiveList alias below.
    /// </summary>
    SYSLIST_SYSOBJECTS = 119,
    /// <summary>
    /// Aliased as SystemStringsSelectiveList.
    /// </summary>
    SYSLIST_SYSPROPERTIES = 120,
    /// <summary>
    /// Also reached as UDL_SYSTEM, MetaPropertyTypeSelectiveList and PropertyTypeSelectiveList.
    /// </summary>
    SYSLIST_PROPERTYTYPES = 121,
    /// <summary>
    /// Aliased as META_META_PROPERTY_ROOT.
    /// </summary>
    METAPROPERTYROOT = 122,
    /// <summary>
    /// Aliased as ConditionalOperatorSelectiveList (123).
    /// </summary>
    SYSLIST_RULEOPERATOR = 123,
    /// <summary>
    /// Value 124 carries the most generic aliases below, such as META_CLASS, Content, NamedObject
    /// and MetaRoot, so a check for 124 matches all of them.
    /// </summary>
    NAMEDBASECLASS = 124,
    // EXEC
    WORKFLOW = 125,
    /// <summary>
    /// Aliased as MetaClass_to_Workflow_Relation; WORKFLOW itself (125) is reached as
    /// WorkflowMetaClass, METACLASS_WORKFLOW and WORKFLOW_INSTANCE.
    /// </summary>
    RELATION_METACLASS_WORKFLOW = 126,
    /// <summary>
    /// UBIKSESSION (127) and CYVIVEX_MOBILE_SESSION (162) are separate objects with separate values.
    /// </summary>
    UBIKSESSION = 127,
    /// <summary>
    /// Aliased as ConsumerMetaClass and Predefined_SYSTEM_CONSUMER.
    /// </summary>
    UBIKCONSUMER = 128,

    /// <summary>
    /// Login objects use 129 under LoginMetaClass, META_LOGIN and UserMetaClass.
    /// </summary>
    UBIKLOGIN = 129,
    /// <summary>
    /// Aliased as DeviceStatusSelectiveList and UDL_DEVICESTATUS.
    /// </summary>
    SYSLIST_DEVICESTATUS = 130,
    /// <summary>
    /// RELATION_DATA (131) is the value behind RelationData, RELATIONDATA, MC_RELATION_DATA,
    /// VIEW_RELATIONDATA and several more aliases below.
    /// </summary>
    RELATION_DATA = 131,
    /// <summary>
    /// Reached as MetaClassScope, MetaClassScopeMetaClass and META_META_CLASS_SCOPE.
    /// </summary>
    METACLASSSCOPE = 132,
    POOL_METAPROPERTY = 133,
    /// <summary>
    /// Aliased as MetaClassToClassification; the alias Classification does not point here but to
    /// METACLASS (0).
    /// </summary>
    RELATION_CLASSIFICATION = 134,
    REPORTTEMPLATE = 135,
    REPORTDOCUMENT = 136,
    SYSLIST_REPORTTYPE = 137,
    DATAEXCHANGE_SOURCE = 138,
    DATAEXCHANGE_BLUEPRINT = 139,
    RELATION_DATAEXCHANGE_METACLASS = 140,
    RELATION_DATAEXCHANGE_SINGLECONTENT = 141,
    RELATION_DATAEXCHANGE_INSTANCES = 142,
    RELATION_DATAEXCHANGE_IMPORTRESULT = 143,
    SYSLIST_DATAEXCHANGE_IMPORTSTATUS = 144,
    /// <summary>
    /// Reached as PropertyCategory and PropertyCategorySelectiveList; 146 and 147 likewise have
    /// SelectiveList aliases.
    /// </summary>
    SYSLIST_CATEGORY_PROPERTY = 145,
    SYSLIST_PROPERTY_INDEX_TYPES = 146,
    /// <summary>
    /// Aliased twice, as ByteStreamTypeSelectiveList and BytestreamTypeSelectiveList. The two names
    /// differ only in case, so case-insensitive parsing matches both, yet yields 147 either way.
    /// </summary>
    SYSLIST_BYTESTREAM_TYPES = 147,
    /// <summary>
    /// ViewItems of View
    /// </summary>
    VIEWITEM_REFERENCE = 148,
    /// <summary>
    /// ViewItems of View
    /// </summary>
    VIEWITEM_RELATION = 149,
    /// <summary>
    /// ViewItems of View
    /// </summary>
    VIEWITEM_QUERY = 150,
    /// <summary>
    /// QueryScope resolves here (151), whereas MetaQueryScope and ACM_MetaQueryScope resolve to
    /// META_QUERY_SCOPE (215).
    /// </summary>
    QUERYSCOPE = 151,
    /// <summary>
    /// Numbering skips 153 next, so Enum.IsDefined(typeof(SystemObjects), 153) is false and
    /// (SystemObjects)153 prints as the number 153.
    /// </summary>
    RELATION_SCOPE_CLASSIFICATION = 152,
    /// <summary>
    /// Storage entity for lokalization data
    /// </summary>
    LOCALIZATION = 154,
    /// <summary>
    /// Aliased as ACMVisibilitySelectiveList and SELECTIVELIST_SELECTABLE_INTEGERS_VISIBILITY.
    /// </summary>
    SYSLIST_ACM_VISIBILITY = 155,
    /// <summary>
    /// Reached as DataProxyTypeSelectiveList and PROXYTYPE.
    /// </summary>
    SYSLIST_INTERFACE_PROXYTYPE = 156,
    RELATION_METAPROXY_PROPERTY = 157,
    /// <summary>
    /// Aliased as MetaProxy, MetaProxyMetaClass, MC_CLASSES__CODED_PROXYCLASSDESIGN and
    /// ViewMetaProxyMetaClass.
    /// </summary>
    METAPROXY = 158,
    /// <summary>
    /// Aliased as DataProxyImportStatusList and IMPORT_STATUS; the export list 165 is likewise
    /// aliased as DataProxyExportStatusList and EXPORT_STATUS.
    /// </summary>
    SYSLIST_INTERFACE_PROXYIMPORTSTATUS = 159,
    SYSTEMIMAGEMANAGER = 160,
    /// <summary>
    /// Aliased as KernelVersionsSelectiveList and SSL_KERNEL_VERSION.
    /// </summary>
    SYSLIST_KERNEL_VERSION = 161,
    /// <summary>
    /// Mobile sessions keep 162 under MobileSession and UbikTeamSession, apart from the 127 that
    /// UbikSession and CYVIVEXSession carry.
    /// </summary>
    CYVIVEX_MOBILE_SESSION = 162,
    /// <summary>
    /// Aliased as ValueCompareModesSelectiveList and SELECTIVELIST_SELECTABLE_INTEGERS_NULL.
    /// </summary>
    SYSLIST_VALUECOMPAREMODES = 163,
    METAPROXYPROPERTY = 164,
    SYSLIST_INTERFACE_PROXYEXPORTSTATUS = 165,
    SYSLIST_INTERFACE_PROXYUPDATEMODES = 166,
    IDMARKERSCANQUERY = 167,
    SYSLIST_INTERFACE_HANDSHAKEMODES = 168,
    /// <summary>
    /// INTERFACE_ADMIN and InterfaceAdminMetaClass resolve here (169), but INTERFACE_ADMIN_ROOT
    /// resolves to INTERFACE_EXECUTION (170).
    /// </summary>
    INTERFACE_ADMINISTRATION = 169,
    /// <summary>
    /// Also reached as MetaInterfaceExecutionMetaClass and MC_CLASSES__CODED_WORKFLOWOBJECT.
    /// </summary>
    INTERFACE_EXECUTION = 170,
    SYSLIST_INTERFACE_EXECUTION_STATUS = 171,
    /// <summary>
    /// Aliased as InterfaceAdminMetaProxy; the next relation, 173, is aliased as
    /// InterfaceAdminRootProxyRoot.
    /// </summary>
    RELATION_INTERFACE_ADMIN_METAPROXY = 172,
    RELATION_INTERFACE_EXECUTION_PROXY = 173,
    SYSLIST_INTERFACE_UPDATETYPE = 174,
    /// <summary>
    /// Aliased as RELEASEINFO.
    /// </summary>
    RELEASE_INFO = 175,
    PROXY_ROOT = 176,
    SYSLIST_DELETE_INFO = 177,
    SYSLIST_UI_ACTION_KEYS = 178,
    RELATION_UIACTION_WORKFLOW = 179,
    UI_ACTION_CONFIGURATION = 180,
    RELATION_UIACTION_PARAMETER = 181,
    SYSLIST_UI_ACTION_PARAM_KEY = 182,
    SYSLIST_UI_ACTION_EVALTYPE = 183,
    NAMERULE_OBJECT = 184,
    RELATION_USERGROUP_LOGIN = 185,
    USERGROUP = 186,
    /// <summary>
    /// The numbers skip 188 to 190 after this one, so those integers name no member.
    /// </summary>
    SYSLIST_USER_RIGHTS = 187,
    /// <summary>
    /// Reached as CPSAttribute and INFOCUBE.
    /// </summary>
    PROXYATTRIBUTE = 191,
    REFERENCE_MODULE = 192,
    REFERENCE_TASK = 193,
    REFERENCE_TENANT = 194,
    TENANT = 195,
    RELATION_TENANT_CONSUMER = 196,
    /// <summary>
    /// Aliased as Preset and UBIPresetMetaClass; the preset members run from 197 to 204 without
    /// gaps.
    /// </summary>
    PRESET = 197,
    RELATION_PRESET_USERGROUP = 198,
    PRESET_KEYS = 199,
    PRESET_RESTRICTION_LEVEL = 200,
    /// <summary>
    /// PresetSetting resolves here (201), while PRESETTING resolves to USER_PRESET_SETTING (204).
    /// </summary>
    PRESET_SETTINGS = 201,
    RELATION_USERGROUP_SHAREDPRESETS = 202,
    SHARED_PRESET = 203,
    USER_PRESET_SETTING = 204,
    LIVEVALUE_DATAPOINT = 205,
    LIVEVALUE_METAPROPERTY = 206,
    REF_LIVEVALUE_DATAPOINT = 207,
    /// <summary>
    /// Value 208; the data-layer name ACMDeleteConfigurationSelectiveList has its own 301 and does
    /// not equal this member.
    /// </summary>
    ACM_DELETE_CONFIGURATION = 208,
    SYSREL_REPLICATION_PROPERTIES = 209,
    SYSREL_REPLICATION_REFERENCE = 210,
    SYSREL_REPLICATION_RELATION = 211,
    SYSREL_TEAM_MEMBERS = 212,
    SYSLIST_LOCKSTATUS = 213,
    SYSLIST_OSTYPES = 214,
    META_QUERY_SCOPE = 215,
    META_QUERY_VIEWITEM = 216,
    /// <summary>
    /// Differs from the alias ContextScope (103) only in letter case, so text matched without
    /// regard to case fits both names; Predefined_ACM_CONTEXT_SCOPE resolves here (217).
    /// </summary>
    CONTEXTSCOPE = 217,
    /// <summary>
    /// ViewItemMetaClass, ACM_ViewItem and PROPERTYVIEWBASEDVIEWITEM resolve to 218, not to
    /// VIEWITEM_OLD_TECHNIQUE (10).
    /// </summary>
    VIEWITEM = 218,
    VIEWITEM_REL_REF = 219,
    SORTED_RELATION_DATA = 220,
    INTERFACE_ATTRIBUTE = 221,
    COMOS_ATTRIBUTE = 222,
    /// <summary>
    /// Value 223; UDL_CONFIGURATION does not resolve here but to OfflineConfigurationState (378).
    /// </summary>
    OFFLINE_SYNC_CONFIG = 223,
    RFIDTAGSCANQUERY = 224,
    METACLASS_DISPLAYDATA = 225,
    INSTANCE_DISPLAYDATA = 226,
    PROPERTYVALUEVALIDATION_INT = 227,
    PROPERTYVALUEVALIDATION_DBL = 228,
    ABSTRACT_SCOPE = 229,
    /// <summary>
    /// Reached as DOCUMENT_REPLICATION and DocumentReplicationConfigurationMetaClass; 231 and 232
    /// have similar ReplicationConfigurationMetaClass aliases.
    /// </summary>
    DOCUMENTREPLICATION = 230,
    INSTANCEREPLICATION = 231,
    RELATIONREPLICATION = 232,
    REPLICATIONCONFIGURATION = 233,
    /// <summary>
    /// Reached as FILE, FileDocumentClass and FileMetaClass.
    /// </summary>
    FILEDOCUMENT = 234,
    MODULE = 235,
    CYVIVEX_EVENT = 236,
    LEVEL = 237,
    STATUS = 238,
    SYSLIST_CATEGORY_WORKFLOW = 239,
    /// <summary>
    /// Aliased as Lst_MarkerTypeEnum and as ScanMarkerType, a member name equal to the name of the
    /// separate ScanMarkerType enum.
    /// </summary>
    SYSLIST_SCAN_MARKER_TYPE = 240,
    LIVEVALUE_SERVER = 241,
    /// <summary>
    /// Numbering jumps from 241 to 250 here, leaving 242 to 249 without a member.
    /// </summary>
    DOCOBJS = 250,
    ACTION = 251,
    SYSREL_METACLASS_ACTION = 252,
    DISPATCHING = 253,
    OCRSCANQUERY = 254,
    /// <summary>
    /// Highest primary value (255); the alias MC_CLASSES__CODED_ICONVIEWSETTINGS below reuses it.
    /// </summary>
    ICON = 255,
    /// <summary>
    /// Names the data layer (008) uses, most of them aliases of the members above (by their use,
    /// under the names its files use); those with numbers of their own (from 300) are values only
    /// the data layer has.
    /// </summary>
    ACMVisibilitySelectiveList = SYSLIST_ACM_VISIBILITY,
    AbstractScopeMetaClass = ABSTRACT_SCOPE,
    /// <summary>
    /// ActionMetaClass and MC_CLASSES__CODED_ACTION are both 251.
    /// </summary>
    ActionMetaClass = ACTION,
    Application = APPLICATION,
    /// <summary>
    /// Value 100, shared with RESOLVE and Display, so all three names compare equal to
    /// RELATION_APPLICATION_CONTEXTS.
    /// </summary>
    ApplicationContext = RELATION_APPLICATION_CONTEXTS,
    ApplicationMetaClass = APPLICATION,
    Attribute = ATTRIBUTE,
    BaseClass = BASECLASS,
    BaseClass2Document = RELATION_DOCUMENTS,
    BaseClassMetaClass = BASECLASS,
    ByteStreamTypeSelectiveList = SYSLIST_BYTESTREAM_TYPES,
    BytestreamTypeSelectiveList = SYSLIST_BYTESTREAM_TYPES,
    /// <summary>
    /// CLASS is 0 (METACLASS), while Class, which differs only in letter case, is 116
    /// (SYSTEMOBJECT).
    /// </summary>
    CLASS = METACLASS,
    CUSTOMMETAPROPERTY = CUSTOM_METAPROPERTY,
    CYVIVEXClass = METACLASS,
    CYVIVEXMetaClass = METACLASS,
    /// <summary>
    /// 127, the same number as UbikSession and UBIKSESSION, not the mobile session's 162.
    /// </summary>
    CYVIVEXSession = UBIKSESSION,
    ConditionalOperatorSelectiveList = SYSLIST_RULEOPERATOR,
    ConsumerMetaClass = UBIKCONSUMER,
    ContextInfrastructure = RELATION_CONTEXT_INFRASTRUCTURE,
    ContextInfrastructureQuery = RELATION_CONTEXT_INFRASTRUCTUREQUERIES,
    ContextMetaClass = CONTEXT,
    ContextScope = RELATION_CONTEXT_SCOPE,
    DOCUMENT_REPLICATION = DOCUMENTREPLICATION,
    DataExchangeStatusSelectiveList = SYSLIST_DATAEXCHANGE_IMPORTSTATUS,
    DataProxyExportStatusList = SYSLIST_INTERFACE_PROXYEXPORTSTATUS,
    DataProxyImportStatusList = SYSLIST_INTERFACE_PROXYIMPORTSTATUS,
    DataProxyTypeSelectiveList = SYSLIST_INTERFACE_PROXYTYPE,
    DataProxyUpdateModesList = SYSLIST_INTERFACE_PROXYUPDATEMODES,
    DeleteStatusSelectiveList = SYSLIST_DELETE_INFO,
    DeviceStatusSelectiveList = SYSLIST_DEVICESTATUS,
    DocumentReplicationConfigurationMetaClass = DOCUMENTREPLICATION,
    EXPORT_STATUS = SYSLIST_INTERFACE_PROXYEXPORTSTATUS,
    FileDocumentClass = FILEDOCUMENT,
    FileMetaClass = FILEDOCUMENT,
    Group_to_Login_Relation = RELATION_USERGROUP_LOGIN,
    IMPORT_STATUS = SYSLIST_INTERFACE_PROXYIMPORTSTATUS,
    INSTANCEDISPLAYDATA = INSTANCE_DISPLAYDATA,
    INSTANCE_REPLICATIONCONFIGURATION = INSTANCEREPLICATION,
    INTERFACE_ADMIN = INTERFACE_ADMINISTRATION,
    INTERFACE_EXECUTION_STATUS = SYSLIST_INTERFACE_EXECUTION_STATUS,
    INTERFACE_HANDSHAKE_MODE = SYSLIST_INTERFACE_HANDSHAKEMODES,
    INTERFACE_UPDATE_TYPE = SYSLIST_INTERFACE_UPDATETYPE,
    IndexTypeSelectiveList = SYSLIST_PROPERTY_INDEX_TYPES,
    InstanceDisplayDataMetaClass = INSTANCE_DISPLAYDATA,
    InstanceReplicationConfigurationMetaClass = INSTANCEREPLICATION,
    InterfaceAdminMetaClass = INTERFACE_ADMINISTRATION,
    InterfaceAdminMetaProxy = RELATION_INTERFACE_ADMIN_METAPROXY,
    InterfaceExecutionStatusList = SYSLIST_INTERFACE_EXECUTION_STATUS,
    InterfaceHandShakeModesList = SYSLIST_INTERFACE_HANDSHAKEMODES,
    InterfaceUpdateModesList = SYSLIST_INTERFACE_UPDATETYPE,
    KernelVersionsSelectiveList = SYSLIST_KERNEL_VERSION,
    LIVEVALUE_DATAPOINT_METACLASS = LIVEVALUE_DATAPOINT,
    LockStatus = SYSLIST_LOCKSTATUS,
    LoginMetaClass = UBIKLOGIN,
    Lst_MarkerTypeEnum = SYSLIST_SCAN_MARKER_TYPE,
    MAPPING_UPDATE_TYPE = SYSLIST_INTERFACE_PROXYUPDATEMODES,
    MCDisplayData = DISPLAYDATA,
    MC_ATTRIBUTE = ATTRIBUTE,
    MC_CLASSES__CODED_ACTION = ACTION,
    MC_CLASSES__CODED_DISPATCHING = DISPATCHING,
    MC_CLASSES__CODED_LIVEVALUE_SERVER = LIVEVALUE_SERVER,
    MC_CLASSES__CODED_OCRSCANQUERY = OCRSCANQUERY,
    MC_CLASSES__CODED_RELATION_DATA = RELATION_DATA,
    MC_CLASSES__CODED_WORKFLOWMETACLASS = WORKFLOW,
    MC_LANGUAGE = LANGUAGE,
    MC_METACLASS = METACLASS,
    MC_METAPROPERTY = METAPROPERTY,
    MC_REFERENCE = REFERENCE,
    MC_RELATION_DATA = RELATION_DATA,
    META2METAPROPERTY = RELATION_METACLASS_METAPROPERTIES,
    META_ACM_TENANT = TENANT,
    META_ATTRIBUTE = ATTRIBUTE,
    /// <summary>
    /// META_CLASS is 124 (NAMEDBASECLASS), while MetaClass, MC_METACLASS and META_META_CLASS are 0.
    /// </summary>
    META_CLASS = NAMEDBASECLASS,
    META_DISPLAYDATA = DISPLAYDATA,
    META_LANGUAGE = LANGUAGE,
    META_LIVE_VALUE_DATAPOINT = LIVEVALUE_DATAPOINT,
    META_LIVE_VALUE_METAPROPERTY = LIVEVALUE_METAPROPERTY,
    META_LOCALIZATION = LOCALIZATION,
    META_LOGIN = UBIKLOGIN,
    META_META_CLASS = METACLASS,
    META_META_CLASS_DISPLAYDATA = METACLASS_DISPLAYDATA,
    META_META_CLASS_SCOPE = METACLASSSCOPE,
    META_META_PROPERTY = METAPROPERTY,
    META_META_PROPERTY_ROOT = METAPROPERTYROOT,
    META_SELECTIVELIST = SELECTIVELIST,
    METACLASS_WORKFLOW = WORKFLOW,
    MODULE_METACLASS = REFERENCE_MODULE,
    MetaClass = METACLASS,
    MetaClass2Property = RELATION_METACLASS_METAPROPERTIES,
    MetaClassDisplayDataMetaClass = METACLASS_DISPLAYDATA,
    MetaClassMetaClass = METACLASS,
    MetaClassScope = METACLASSSCOPE,
    MetaClassScopeMetaClass = METACLASSSCOPE,
    MetaClassToClassification = RELATION_CLASSIFICATION,
    MetaClass_to_MetaProperty_Relation = RELATION_METACLASS_METAPROPERTIES,
    MetaClass_to_Rule_Relation = RELATION_METACLASS_RULE,
    MetaClass_to_Workflow_Relation = RELATION_METACLASS_WORKFLOW,
    MetaInterfaceExecutionMetaClass = INTERFACE_EXECUTION,
    /// <summary>
    /// MetaProperty is 133 (POOL_METAPROPERTY), whereas MetaPropertyClass and MetaPropertyMetaClass
    /// are 1; the names are similar but the numbers differ.
    /// </summary>
    MetaProperty = POOL_METAPROPERTY,
    MetaPropertyClass = METAPROPERTY,
    MetaPropertyMetaClass = METAPROPERTY,
    MetaPropertyTypeSelectiveList = SYSLIST_PROPERTYTYPES,
    MetaProxy = METAPROXY,
    MetaProxyMetaClass = METAPROXY,
    MetaProxyMetaPropertyList = RELATION_METAPROXY_PROPERTY,
    MetaProxyProperty = METAPROXYPROPERTY,
    MetaProxyPropertyMetaClass = METAPROXYPROPERTY,
    MetaQueryScope = META_QUERY_SCOPE,
    MetaQueryScopeMetaClass = META_QUERY_SCOPE,
    MetaQueryViewItem = META_QUERY_VIEWITEM,
    MetaQueryViewItemMetaClass = META_QUERY_VIEWITEM,
    MobileSession = CYVIVEX_MOBILE_SESSION,
    NamedBaseClass = NAMEDBASECLASS,
    OSType = SYSLIST_OSTYPES,
    OSTypes = SYSLIST_OSTYPES,
    PROXYROOT = PROXY_ROOT,
    PROXYROOTMETACLASS = PROXY_ROOT,
    PROXYTYPE = SYSLIST_INTERFACE_PROXYTYPE,
    ParameterEvaluationTypeSelectiveList = SYSLIST_UI_ACTION_EVALTYPE,
    ParameterKeySelectiveList = SYSLIST_UI_ACTION_PARAM_KEY,
    Predefined_COMOS_ATTRIBUTE = COMOS_ATTRIBUTE,
    Predefined_INTERFACE_ATTRIBUTE = INTERFACE_ATTRIBUTE,
    Preset = PRESET,
    PresetKeyDisplayNameSelectiveList = PRESET_KEYS,
    PresetRestrictionLevelSelectiveList = PRESET_RESTRICTION_LEVEL,
    PresetSetting = PRESET_SETTINGS,
    Preset_to_UserGroup_Relation = RELATION_PRESET_USERGROUP,
    /// <summary>
    /// Inside this enum the simple name PropertyCategory means this member (145), not the
    /// PropertyCategory enum type, so any reference to that type from here needs qualification.
    /// </summary>
    PropertyCategory = SYSLIST_CATEGORY_PROPERTY,
    PropertyCategorySelectiveList = SYSLIST_CATEGORY_PROPERTY,
    PropertyIndexTypeSelectiveList = SYSLIST_PROPERTY_INDEX_TYPES,
    PropertyTypeSelectiveList = SYSLIST_PROPERTYTYPES,
    QUERYVIEWITEM = VIEWITEM_QUERY,
    Query = QUERY,
    QueryItemMetaClass = QUERYITEM,
    QueryMetaClass = QUERY,
    QueryScope = QUERYSCOPE,
    QueryViewItem = VIEWITEM_QUERY,
    QueryViewItemMetaClass = VIEWITEM_QUERY,
    Query_to_QueryItem_Relation = RELATION_QUERY_ITEM,
    REFERENCEVIEWITEM = VIEWITEM_REFERENCE,
    RELATIONDATA = RELATION_DATA,
    RELATIONVIEWITEM = VIEWITEM_RELATION,
    RELEASEINFO = RELEASE_INFO,
    RFIDTagScanQuery = RFIDTAGSCANQUERY,
    RFIDTagScanQueryClass = RFIDTAGSCANQUERY,
    RFIDTagScanQueryMetaClass = RFIDTAGSCANQUERY,
    ReferenceMetaClass = REFERENCE,
    ReferenceViewItem = VIEWITEM_REFERENCE,
    ReferenceViewItemMetaClass = VIEWITEM_REFERENCE,
    Relation = RELATION,
    RelationData = RELATION_DATA,
    RelationDataMetaClass = RELATION_DATA,
    RelationMetaClass = RELATION,
    RelationMetaClassMC2RU_LeftRightToMETAACTION = SYSREL_METACLASS_ACTION,
    RelationReplicationConfigurationMetaClass = RELATIONREPLICATION,
    RelationViewItemMetaClass = VIEWITEM_RELATION,
    ReplicationToPropsReplication = SYSREL_REPLICATION_PROPERTIES,
    ReplicationToReferenceReplication = SYSREL_REPLICATION_REFERENCE,
    ReplicationToRelationReplication = SYSREL_REPLICATION_RELATION,
    ReportTypeSelectiveList = SYSLIST_REPORTTYPE,
    Rule = RULE,
    RuleItem = RULEITEM,
    RuleItemMetaClass = RULEITEM,
    RuleMetaClass = RULE,
    Rule_to_RuleItem_Relation = RELATION_RULE_ITEM,
    /// <summary>
    /// SELECTIVELIST_METACLASS is 52 (REFERENCE_SELECTIVELIST), not SELECTIVELIST (7).
    /// </summary>
    SELECTIVELIST_METACLASS = REFERENCE_SELECTIVELIST,
    SSL_KERNEL_VERSION = SYSLIST_KERNEL_VERSION,
    Satellite = SATELLITE,
    SatelliteMetaClass = SATELLITE,
    ScanMarkerType = SYSLIST_SCAN_MARKER_TYPE,
    ScopeClassificationList = RELATION_SCOPE_CLASSIFICATION,
    ScopeMetaPropertyList = RELATION_SCOPE_METAPROPERTIES,
    SelectiveItem = SELECTIVEITEM,
    SelectiveItemMetaClass = SELECTIVEITEM,
    SelectiveList = SELECTIVELIST,
    SelectiveListMetaClass = SELECTIVELIST,
    SelectiveListToSelectiveItem = RELATION_SELECTIVELIST_ITEM,
    SharedPreset = SHARED_PRESET,
    SortedRelationData = SORTED_RELATION_DATA,
    SortedRelationDataMetaClass = SORTED_RELATION_DATA,
    SystemObject = SYSTEMOBJECT,
    SystemObjectsSelectiveList = SYSLIST_SYSOBJECTS,
    SystemSettingsSelectiveList = SYSLIST_SYSSETTINGS,
    SystemStringsSelectiveList = SYSLIST_SYSPROPERTIES,
    TENANT_METACLASS = REFERENCE_TENANT,
    TeamToMember = SYSREL_TEAM_MEMBERS,
    Tenant = TENANT,
    /// <summary>
    /// UBIKSESSION_METACLASS is 54 (REFERENCE_UPDATESESSION), not the 127 of UBIKSESSION.
    /// </summary>
    UBIKSESSION_METACLASS = REFERENCE_UPDATESESSION,
    UBIPresetMetaClass = PRESET,
    UDL_DEVICESTATUS = SYSLIST_DEVICESTATUS,
    UIActionConfiguration = UI_ACTION_CONFIGURATION,
    UIActionKeySelectiveList = SYSLIST_UI_ACTION_KEYS,
    UIActionToParameterRelation = RELATION_UIACTION_PARAMETER,
    UIAction_to_Workflow_Relation = RELATION_UIACTION_WORKFLOW,
    /// <summary>
    /// UNITITEM_METACLASS is 53 (REFERENCE_UNITITEM), while UnitItem and UnitItemMetaClass are 19.
    /// </summary>
    UNITITEM_METACLASS = REFERENCE_UNITITEM,
    UbikEvent = CYVIVEX_EVENT,
    UbikSession = UBIKSESSION,
    UnitItem = UNITITEM,
    UnitItemMetaClass = UNITITEM,
    UnitMetaClass = UNIT,
    UserGroupMetaClass = USERGROUP,
    UserMetaClass = UBIKLOGIN,
    UserRightsSelectiveList = SYSLIST_USER_RIGHTS,
    ValueCompareModesSelectiveList = SYSLIST_VALUECOMPAREMODES,
    ViewDefinition2ViewItem = RELATION_VIEW_ITEM,
    ViewDefinitionMetaClass = VIEW,
    ViewItemMetaClass = VIEWITEM,
    ViewMetaClass = VIEW,
    ViewRoot2RootObject = RELATION_VIEW_ROOT,
    ViewRoot2RootObjectQuery = RELATION_VIEW_ROOTQUERIES,
    WorkflowCategory = SYSLIST_CATEGORY_WORKFLOW,
    WorkflowMetaClass = WORKFLOW,
    /// <summary>
    /// Own numbers in this run are 300 plus the member's position, counting ACMContent as 0. For
    /// example, ACMDeleteConfigurationSelectiveList, next, is 301 and systemProperty, last, is 432.
    /// </summary>
    ACMContent = NAMEDBASECLASS,
    ACMDeleteConfigurationSelectiveList = 301,
    ACMSCOPE = ABSTRACT_SCOPE,
    ACM_MetaQueryScope = META_QUERY_SCOPE,
    ACM_MetaQueryViewItem = META_QUERY_VIEWITEM,
    ACM_ViewItem = VIEWITEM,
    /// <summary>
    /// ALPHANUMERIC is 17, the same as SATELLITE and SatelliteMetaClass.
    /// </summary>
    ALPHANUMERIC = SATELLITE,
    ApproveStatus = 307,
    AttributeMetaProperty = 308,
    /// <summary>
    /// BACKLINK is 9, equal to VIEW, ViewMetaClass and ViewDefinitionMetaClass.
    /// </summary>
    BACKLINK = VIEW,
    BaseClassList = ATTRIBUTE,
    Boolean = 311,
    CALCULATED_VALUE = 312,
    CONTENTCONFIGURATIONOBJEKT = NAMEDBASECLASS,
    CPSAttribute = PROXYATTRIBUTE,
    CUSTOMMETACLASS = POOL_METACLASS,
    Cache = BASECLASS,
    /// <summary>
    /// Class is 116 (SYSTEMOBJECT), together with SYSTEM, MC_SYSTEMOBJ and SystemObject.
    /// </summary>
    Class = SYSTEMOBJECT,
    /// <summary>
    /// Classification and GenericClassificationMetaClass are 0, the same as METACLASS, not
    /// RELATION_CLASSIFICATION (134).
    /// </summary>
    Classification = METACLASS,
    ClassificationMetaClass = METACLASS,
    Collation = 320,
    Content = NAMEDBASECLASS,
    ContentGroup = 322,
    ContextType = 323,
    Culture = 324,
    Customizing = CUSTOMIZINGVERSION,
    CyvivexPropertyTree = 326,
    DELETE_OBJECT_BEHAVIOUR = SYSLIST_DELETE_INFO,
    DISPLAYDATAMETACLASS_METACLASS = REFERENCE_DISPLAYDATAMETACLASS,
    DatapointMetaClass = LIVEVALUE_DATAPOINT,
    DeleteableContent = 330,
    DeviceToken = 331,
    DisplayObject_ServiceMetaClass = 332,
    Document_Virtual = DOCUMENT,
    EncryptionMode = 334,
    ExtendableContent = 335,
    FILE = FILEDOCUMENT,
    FINALEXECUTABLE = BASECLASS,
    FolderTypes = 338,
    GenericClassificationMetaClass = METACLASS,
    GeoCoordinates = 340,
    INFOCUBE = PROXYATTRIBUTE,
    INTERFACE_ADMIN_ROOT = INTERFACE_EXECUTION,
    /// <summary>
    /// INVALID and None both equal undefined (-1), so a check against -1 covers all three.
    /// </summary>
    INVALID = undefined,
    InterfaceAdminRootProxyRoot = RELATION_INTERFACE_EXECUTION_PROXY,
    ItemType = 345,
    /// <summary>
    /// Own value 346; OBJ_SELL_LOGIN_RESULT below takes it through this member's name.
    /// </summary>
    LoginEventStatus = 346,
    /// <summary>
    /// MAINBASE is 4, one of many names for BASECLASS, among them Cache, Task, MiscObject and
    /// Instance.
    /// </summary>
    MAINBASE = BASECLASS,
    MC_ATTRIBUTEWITHVALUE = 348,
    MC_BASICCONTENT = BASECLASS,
    MC_CLASSES__CODED_ICONVIEWSETTINGS = ICON,
    MC_CLASSES__CODED_INTERFACE = NAMEDBASECLASS,
    MC_CLASSES__CODED_OBJECT = BASECLASS,
    MC_CLASSES__CODED_PROXYCLASSDESIGN = METAPROXY,
    MC_CLASSES__CODED_SCANQUERY = QUERY,
    MC_CLASSES__CODED_UNDELETABLEOBJECT = BASECLASS,
    MC_CLASSES__CODED_WORKFLOWOBJECT = INTERFACE_EXECUTION,
    MC_RELATIONSHIP = RELATION,
    MC_SYSTEMOBJ = SYSTEMOBJECT,
    META_BASECONFIGURATIONCLASS = NAMEDBASECLASS,
    META_INHERITED_SELECTIVELIST = 360,
    META_LDAP_SERVICE = 361,
    META_MAP_ROOT = NAMEDBASECLASS,
    META_METACLASS_PROPERTY_RELATION_DATA = RELATION_DATA,
    MapLayer = NAMEDBASECLASS,
    MetaBase = METACLASS,
    MetaPropertyDefinitionMetaClass = METAPROPERTY,
    MetaProxyMetaPropertyMetaClass = METAPROXYPROPERTY,
    MetaProxyPropertyToProxyTargetCLass = RELATION_METAPROXY_PROPERTY,
    MetaRoot = NAMEDBASECLASS,
    MiscObject = BASECLASS,
    NameRulesConfig = NAMERULE_OBJECT,
    NamedObject = NAMEDBASECLASS,
    NavigationType = 373,
    None = undefined,
    NormalMetaProperty = METAPROPERTY,
    /// <summary>
    /// SystemEventLevel here is this enum's member declared further down (411), not the
    /// SystemEventLevel enum; an enum member may refer to a later one as long as no cycle forms.
    /// </summary>
    OBJ_SELL_LOGIN_PRIORITY = SystemEventLevel,
    /// <summary>
    /// Resolves through the member LoginEventStatus to 346, not to the LoginEventStatus enum.
    /// </summary>
    OBJ_SELL_LOGIN_RESULT = LoginEventStatus,
    OfflineConfigurationState = 378,
    OperatingTypes = 379,
    PRESETTING = USER_PRESET_SETTING,
    PROPERTYVIEWBASEDVIEWITEM = VIEWITEM,
    PasswordEncryption = 382,
    PersistencyItem = 383,
    PersistentClass = NAMEDBASECLASS,
    Predefined_ACM_APPLICATION = APPLICATION,
    Predefined_ACM_CONTEXT = CONTEXT,
    Predefined_ACM_CONTEXT_SCOPE = CONTEXTSCOPE,
    Predefined_SYSTEM_CONSUMER = UBIKCONSUMER,
    PreferencesKeyValuePair_ServiceMetaClass = 389,
    PreferencesStatus = 390,
    ProxyInfoAttributeMetaProperty = 391,
    RELATEDVIEWITEMS = VIEWITEM_REL_REF,
    RESOLVE = RELATION_APPLICATION_CONTEXTS,
    /// <summary>
    /// ROOT, UBIKROOT and SysAny all equal SYSROOT (115).
    /// </summary>
    ROOT = SYSROOT,
    RelationCardinality = 395,
    RelationDataSystemRelation = RELATION_DATA,
    RelationDir = 397,
    RelationType = 398,
    RelationalObjectMetaClass = BASECLASS,
    RelationshipMetaClass = RELATION,
    SELECTIVELIST_SELECTABLE_INTEGERS_DB_CONFIGKEY = 401,
    /// <summary>
    /// These SELECTIVELIST_SELECTABLE_INTEGERS names map to the system lists 213, 163 and 155; only
    /// DB_CONFIGKEY has its own number, 401.
    /// </summary>
    SELECTIVELIST_SELECTABLE_INTEGERS_METALOCKSTATUS = SYSLIST_LOCKSTATUS,
    SELECTIVELIST_SELECTABLE_INTEGERS_NULL = SYSLIST_VALUECOMPAREMODES,
    SELECTIVELIST_SELECTABLE_INTEGERS_VISIBILITY = SYSLIST_ACM_VISIBILITY,
    SYSTEM = SYSTEMOBJECT,
    Schedule_ServiceMetaClass = 406,
    ScopeBaseClass = ABSTRACT_SCOPE,
    ScopeMetaClass = ABSTRACT_SCOPE,
    Structured = NAMEDBASECLASS,
    SyncStatus = 410,
    /// <summary>
    /// Own value 411, referenced earlier by OBJ_SELL_LOGIN_PRIORITY.
    /// </summary>
    SystemEventLevel = 411,
    Task = BASECLASS,
    Timezones = 413,
    /// <summary>
    /// UBIKOBJECT is 0 (METACLASS), while UBIKOBJECT_METACLASS is 4 (BASECLASS).
    /// </summary>
    UBIKOBJECT = METACLASS,
    UBIKOBJECT_METACLASS = BASECLASS,
    UBIKROOT = SYSROOT,
    UDL_ACTIONKEY_ENUM = SYSLIST_UI_ACTION_KEYS,
    UDL_CATEGORY = SYSLIST_CATEGORY_WORKFLOW,
    UDL_CONFIGURATION = OfflineConfigurationState,
    UDL_DELSTATUS_CONCRETE = SYSLIST_DELETE_INFO,
    UDL_EVALUATIONKEY_ENUM = SYSLIST_UI_ACTION_EVALTYPE,
    UDL_PARAMETERKEY_ENUM = SYSLIST_UI_ACTION_PARAM_KEY,
    UDL_SYSTEM = SYSLIST_PROPERTYTYPES,
    UIActionClass = UI_ACTION_CONFIGURATION,
    /// <summary>
    /// UbikTeamSession is 162 (CYVIVEX_MOBILE_SESSION), while UbikSession is 127.
    /// </summary>
    UbikTeamSession = CYVIVEX_MOBILE_SESSION,
    UserBehaviour = 426,
    VALUEVALIDATION_METACLASS = REFERENCE_PROPERTYALUEVALIDATION,
    VIEW_RELATIONDATA = RELATION_DATA,
    ViewMetaProxyMetaClass = METAPROXY,
    WORKFLOW_INSTANCE = WORKFLOW,
    relationPropertyToClass = 431,
    systemProperty = 432,
    /// <summary>
    /// The root system classes the code generator (005) collects, under an older kernel's names:
    /// SysAny and Instance are the system root and the base class; the others have no object here.
    /// </summary>
    SysAny = SYSROOT,
    /// <summary>
    /// Instance equals BASECLASS (4), sharing that value with the many base-class aliases above.
    /// </summary>
    Instance = BASECLASS,
    /// <summary>
    /// Right to ContentFactory take 500 to 503, above every other number in the enum, so they
    /// cannot collide with the 300-based run.
    /// </summary>
    Right = 500,
    UsersFolderRoot = 501,
    LogsFolder = 502,
    ContentFactory = 503,

    // The web service's name of the relation whose data (application to context) holds the display settings.
    Display = RELATION_APPLICATION_CONTEXTS
  }
}
