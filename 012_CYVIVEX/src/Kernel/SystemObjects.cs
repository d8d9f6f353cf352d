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
    /// The values are stored by number, so never renumber or reuse one. Gaps include 26 to 49, 153,
    /// 188 to 190 and 242 to 249.
    /// </summary>
    RELATION_CONTEXT_INFRASTRUCTURE = 101,
    /// <summary>
    /// Relation to Queries of MetaInfrastructures
    /// </summary>
    RELATION_CONTEXT_INFRASTRUCTUREQUERIES = 102,
    /// <summary>
    /// The relation members fill the 100 to 114 block one after another.
    /// </summary>
    RELATION_CONTEXT_SCOPE = 103,
    RELATION_SATELLITE = 104,
    /// <summary>
    /// Relation for MetaProperties on specific MetaClasses
    /// </summary>
    RELATION_SCOPE_METAPROPERTIES = 105,
    /// <summary>
    /// Relation for singly items in selective lists.
    /// </summary>
    RELATION_SELECTIVELIST_ITEM = 106,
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
    /// RELATION_VIEW_ROOT (114) is the last relation in the block before the system content members
    /// that start at SYSROOT (115).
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
    /// From here the values run on one after another, with mixed kinds of objects, so the name
    /// prefix, not the numeric range, tells the kind.
    /// </summary>
    SYSLIST_SYSOBJECTS = 119,
    SYSLIST_SYSPROPERTIES = 120,
    SYSLIST_PROPERTYTYPES = 121,
    METAPROPERTYROOT = 122,
    SYSLIST_RULEOPERATOR = 123,
    NAMEDBASECLASS = 124,
    // EXEC
    WORKFLOW = 125,
    RELATION_METACLASS_WORKFLOW = 126,
    /// <summary>
    /// UBIKSESSION (127) and CYVIVEX_MOBILE_SESSION (162) are separate objects with separate values.
    /// </summary>
    UBIKSESSION = 127,
    UBIKCONSUMER = 128,

    UBIKLOGIN = 129,
    SYSLIST_DEVICESTATUS = 130,
    RELATION_DATA = 131,
    METACLASSSCOPE = 132,
    POOL_METAPROPERTY = 133,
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
    SYSLIST_CATEGORY_PROPERTY = 145,
    SYSLIST_PROPERTY_INDEX_TYPES = 146,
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
    /// The value 153 is unused, between QUERYSCOPE and LOCALIZATION (154).
    /// </summary>
    QUERYSCOPE = 151,
    RELATION_SCOPE_CLASSIFICATION = 152,
    /// <summary>
    /// Storage entity for lokalization data
    /// </summary>
    LOCALIZATION = 154,
    SYSLIST_ACM_VISIBILITY = 155,
    SYSLIST_INTERFACE_PROXYTYPE = 156,
    RELATION_METAPROXY_PROPERTY = 157,
    METAPROXY = 158,
    SYSLIST_INTERFACE_PROXYIMPORTSTATUS = 159,
    SYSTEMIMAGEMANAGER = 160,
    SYSLIST_KERNEL_VERSION = 161,
    CYVIVEX_MOBILE_SESSION = 162,
    SYSLIST_VALUECOMPAREMODES = 163,
    METAPROXYPROPERTY = 164,
    SYSLIST_INTERFACE_PROXYEXPORTSTATUS = 165,
    SYSLIST_INTERFACE_PROXYUPDATEMODES = 166,
    IDMARKERSCANQUERY = 167,
    SYSLIST_INTERFACE_HANDSHAKEMODES = 168,
    INTERFACE_ADMINISTRATION = 169,
    INTERFACE_EXECUTION = 170,
    SYSLIST_INTERFACE_EXECUTION_STATUS = 171,
    RELATION_INTERFACE_ADMIN_METAPROXY = 172,
    RELATION_INTERFACE_EXECUTION_PROXY = 173,
    SYSLIST_INTERFACE_UPDATETYPE = 174,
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
    SYSLIST_USER_RIGHTS = 187,
    /// <summary>
    /// PROXYATTRIBUTE jumps from 187 to 191; 188 to 190 are unused.
    /// </summary>
    PROXYATTRIBUTE = 191,
    REFERENCE_MODULE = 192,
    REFERENCE_TASK = 193,
    REFERENCE_TENANT = 194,
    TENANT = 195,
    RELATION_TENANT_CONSUMER = 196,
    PRESET = 197,
    RELATION_PRESET_USERGROUP = 198,
    PRESET_KEYS = 199,
    PRESET_RESTRICTION_LEVEL = 200,
    PRESET_SETTINGS = 201,
    RELATION_USERGROUP_SHAREDPRESETS = 202,
    SHARED_PRESET = 203,
    USER_PRESET_SETTING = 204,
    /// <summary>
    /// LIVEVALUE_DATAPOINT is 205 here and 159 in MetaClassTypes, so convert between the two enums
    /// by mapping names, not by casting the numbers.
    /// </summary>
    LIVEVALUE_DATAPOINT = 205,
    LIVEVALUE_METAPROPERTY = 206,
    REF_LIVEVALUE_DATAPOINT = 207,
    ACM_DELETE_CONFIGURATION = 208,
    SYSREL_REPLICATION_PROPERTIES = 209,
    SYSREL_REPLICATION_REFERENCE = 210,
    SYSREL_REPLICATION_RELATION = 211,
    SYSREL_TEAM_MEMBERS = 212,
    SYSLIST_LOCKSTATUS = 213,
    SYSLIST_OSTYPES = 214,
    META_QUERY_SCOPE = 215,
    META_QUERY_VIEWITEM = 216,
    CONTEXTSCOPE = 217,
    VIEWITEM = 218,
    VIEWITEM_REL_REF = 219,
    SORTED_RELATION_DATA = 220,
    INTERFACE_ATTRIBUTE = 221,
    COMOS_ATTRIBUTE = 222,
    OFFLINE_SYNC_CONFIG = 223,
    RFIDTAGSCANQUERY = 224,
    METACLASS_DISPLAYDATA = 225,
    INSTANCE_DISPLAYDATA = 226,
    PROPERTYVALUEVALIDATION_INT = 227,
    PROPERTYVALUEVALIDATION_DBL = 228,
    ABSTRACT_SCOPE = 229,
    DOCUMENTREPLICATION = 230,
    INSTANCEREPLICATION = 231,
    RELATIONREPLICATION = 232,
    REPLICATIONCONFIGURATION = 233,
    FILEDOCUMENT = 234,
    MODULE = 235,
    CYVIVEX_EVENT = 236,
    LEVEL = 237,
    STATUS = 238,
    SYSLIST_CATEGORY_WORKFLOW = 239,
    SYSLIST_SCAN_MARKER_TYPE = 240,
    LIVEVALUE_SERVER = 241,
    /// <summary>
    /// DOCOBJS starts at 250, leaving 242 to 249 unused; ICON at 255 is the last value that still
    /// fits in a byte.
    /// </summary>
    DOCOBJS = 250,
    ACTION = 251,
    SYSREL_METACLASS_ACTION = 252,
    DISPATCHING = 253,
    OCRSCANQUERY = 254,
    ICON = 255,
    /// <summary>
    /// The root system classes the code generator (005) collects, under an older kernel's names:
    /// SysAny and Instance are the system root and the base class; the others have no object here.
    /// </summary>
    SysAny = SYSROOT,
    Instance = BASECLASS,
    Right = 500,
    UsersFolderRoot = 501,
    LogsFolder = 502,
    ContentFactory = 503,

    // The web service's name of the relation whose data (application to context) holds the display settings.
    Display = RELATION_APPLICATION_CONTEXTS
  }
}
