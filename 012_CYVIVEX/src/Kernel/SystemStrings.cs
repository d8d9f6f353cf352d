using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// System used strings.
  /// </summary>
  public enum SystemStrings
  {
    /// <summary>
    /// Not System String yet
    /// </summary>
    undefined = -1,

    /// <summary>
    /// CreationTimeStamp  
    /// </summary>   
    CTS = 0,

    /// <summary>
    /// UpdateTimeStamp
    /// </summary>
    UTS = 1,

    /// <summary>
    /// Description
    /// </summary>
    DESCRIPTION = 2,

    /// <summary>
    /// Icon
    /// </summary>
    ICON = 3,

    /// <summary>
    /// Inherit
    /// </summary>
    INHERIT = 4,

    /// <summary>
    /// MetaAttribute
    /// </summary>
    METAATTRIBUTE = 5,

    /// <summary>
    /// MultiLanguage
    /// </summary>
    MULTILANGUAGE = 6,

    /// <summary>
    /// Name
    /// </summary>
    NAME = 7,

    /// <summary>
    /// Owner
    /// </summary>
    OWNER = 8,

    /// <summary>
    /// Reference
    /// </summary>
    REFERENCE = 9,

    /// <summary>
    /// TargetType
    /// </summary>
    TARGETTYPE = 10,

    /// <summary>
    /// Type
    /// </summary>
    TYPE = 11,

    /// <summary>
    /// Unit
    /// </summary>
    UNIT = 12,

    /// <summary>
    /// Status of the Deleted Flag
    /// </summary>
    DELSTATUS = 13,

    /// <summary>
    /// Value
    /// </summary>
    VALUE = 14,

    /// <summary>
    /// Version
    /// </summary>
    VERSION = 15,

    /// <summary>
    /// Relation
    /// </summary>
    RELATION = 16,

    /// <summary>
    /// MetaClass
    /// </summary>
    METACLASS = 17,

    /// <summary>
    /// Type of a MetaClass (Attributes, System, Data, Inherit-Attributes, Document)
    /// </summary>
    CLASSTYPE = 18,

    /// <summary>
    /// IndexKeys
    /// </summary>
    INDEXKEYS = 19,

    /// <summary>
    /// IndexCount
    /// </summary>
    INDEXCOUNT = 20,

    /// <summary>
    /// Reference Language
    /// </summary>
    REFERENCELANG = 21,

    /// <summary>
    /// Order of Attributes
    /// </summary>
    ORDER = 22,

    /// <summary>
    /// Selective List
    /// </summary>
    SELECTIVELIST = 23,

    /// <summary>
    /// DisplayObject
    /// </summary>
    DISPLAYOBJECT = 24,

    /// <summary>
    /// Serialize
    /// </summary>
    SERIALIZE = 25,

    /// <summary>
    /// Namespace
    /// </summary>
    NAMESPACE = 26,

    /// <summary>
    /// DisplayObjectMetaClass
    /// </summary>
    DISPLAYOBJECTMETACLASS = 27,

    /// <summary>
    /// Configuration Xml Object
    /// </summary>
    CONFIG = 28,

    /// <summary>
    /// Format or Number Mask
    /// </summary>
    FORMAT = 29,

    /// <summary>
    /// String len
    /// </summary>
    STRLEN = 30,

    /// <summary>
    /// Default value
    /// </summary>
    DEFAULTVALUE = 31,

    /// <summary>
    /// Initial value for integers and doubles
    /// </summary>
    INITIALVALUE = 32,

    /// <summary>
    /// Rule PropertyName
    /// </summary>
    RULEPROPERTYNAME = 33,

    /// <summary>
    /// The filter value for an equals condition.
    /// </summary>
    FILTERVALUE = 34,

    /// <summary>
    /// Comparison operator
    /// </summary>
    OPERATOR = 35,

    /// <summary>
    /// RuleCondition
    /// </summary>
    RULECONDITION = 36,

    /// <summary>
    /// FilterIndex
    /// </summary>
    FILTERINDEX = 37,

    /// <summary>
    /// LogicalAnd
    /// </summary>
    LOGICALAND = 38,

    /// <summary>
    /// IsNull
    /// </summary>
    ISNULL = 39,

    /// <summary>
    /// LikeComparison
    /// </summary>
    LIKECOMPARISON = 40,
    /* EMPTY 41 */

    /// <summary>
    /// VersionMajor
    /// </summary>
    VERSIONMAJOR = 42,

    /// <summary>
    /// VersionMinor
    /// </summary>
    VERSIONMINOR = 43,

    /// <summary>
    /// VersionRevision
    /// </summary>
    VERSIONREVISION = 44,

    /// <summary>
    /// Comment
    /// </summary>
    COMMENT = 45,

    /// <summary>
    /// Assembly Filename
    /// </summary>
    ASSEMBLYFILE = 46,

    /// <summary>
    /// Assembly Filename for user interface
    /// </summary>
    ASSEMBLYUIFILE = 47,

    /// <summary>
    /// Sourcecode
    /// </summary>
    SOURCECODE = 48,

    /// <summary>
    /// Released
    /// </summary>
    RELEASED = 49,

    /// <summary>
    /// ORIGIN REFERENCE
    /// </summary>
    ORIGINREFERENCE = 50,

    /// <summary>
    /// Filtermetaclass
    /// </summary>
    FILTERMETACLASS = 51,

    /// <summary>
    /// SiBaseReference
    /// </summary>
    SIBASEREFERENCE = 52,

    /// <summary>
    /// SiFactor
    /// </summary>
    SIFACTOR = 53,

    /// <summary>
    /// SiUnit
    /// </summary>
    SIUNIT = 54,

    SYMBOL = 55,

    /// <summary>
    /// Relation left uid
    /// </summary>
    RELLEFTUID = 56,

    /// <summary>
    /// Relation right uid
    /// </summary>
    RELRIGHTUID = 57,

    /// <summary>
    /// Local path
    /// </summary>
    LOCALPATH = 58,

    /// <summary>
    /// Server file path
    /// </summary>
    FILEPATH = 59,

    /// <summary>
    /// LocalDoc
    /// </summary>
    LOCALDOC = 60,

    /// <summary>
    /// Target type (left side of relation)
    /// </summary>
    TARGETTYPELEFT = 61,

    /// <summary>
    /// Target type (right side of relation)
    /// </summary>
    TARGETTYPERIGHT = 62,

    /// <summary>
    /// Meta relation connection
    /// </summary>
    RELATIONDATA = 63,

    /// <summary>
    /// Metarelation MetaClass
    /// </summary>
    RELATIONDATAMETACLASS = 64,

    /// <summary>
    /// Delete Upon Deletion on left Side
    /// </summary>
    DELETECASCADE = 65,

    /// <summary>
    /// Predefined Content MetaClass
    /// </summary>
    DEFMETACLASS = 66,

    /// <summary>
    /// There is no member with the value 67, so REVERSE follows DEFMETACLASS (66) with a gap.
    /// </summary>
    REVERSE = 68,

    REVERSEREFTYPE = 69,

    ISMETARULE = 70,

    ISSYSTEMRULE = 71,

    SORTID = 72,

    SORTDESCENDING = 73,

    UNITITEM = 74,

    /// <summary>
    /// The values 75 and 76 are unused.
    /// </summary>
    DATETIMEFORMAT = 77,

    FILETYPE = 78,

    READONLY = 79,

    WRITEENABLED = 80,

    CREATIONENABLED = 81,
    /// <summary>
    /// Priority
    /// </summary>
    PRIORITY = 82,

    /// <summary>
    /// View String
    /// </summary>
    VIEW = 84,

    /// <summary>
    /// Predefined key reference string.
    /// </summary>
    KEY = 85,

    /// <summary>
    /// Predefined object key reference string.
    /// </summary>
    SYSOBJECTUID = 86,

    /// <summary>
    /// Predefined object MetaClass key reference string.
    /// </summary>
    SYSOBJECT_METAUID = 87,

    /// <summary>
    /// METATYPE
    /// </summary>
    METATYPE = 88,

    /// <summary>
    /// ID
    /// </summary>
    ID = 89,

    /// <summary>
    /// Unsigned
    /// </summary>
    ORDERID = 90,

    /// <summary>
    /// Preloading of Relations
    /// </summary>
    PRELOAD = 91,

    /// <summary>
    /// The value 92 is unused.
    /// </summary>
    STATICCODE = 93,

    METAPROPERTYTEMPLATE = 94,

    /// <summary>
    /// XML Files for Template
    /// </summary>
    XAML = 95,

    /// <summary>
    /// Predefined properties category.
    /// </summary>
    CATEGORY = 96,

    /// <summary>
    /// Property login
    /// </summary>
    LOGIN = 97,

    /// <summary>
    /// Property logint timestamp
    /// </summary>
    LOGINTS = 98,

    /// <summary>
    /// Property logout timestamp
    /// </summary>
    LOGOUTTS = 99,

    /// <summary>
    /// Consumer reference to UUID.
    /// </summary>
    CONSUMER = 100,

    //SATELLITE
    SATELLITE = 101,

    /// <summary>
    /// The value 104 is unused before GEODATA (105).
    /// </summary>
    UPDATESESSION = 102,

    DEVICESTATUS = 103,

    /// <summary>
    /// GeoData
    /// </summary>
    GEODATA = 105,

    CODE = 106,

    //REPORT
    REPORTTYPE = 107,

    //REPORT
    REPORTTEMPLATE = 108,

    //REPORT
    REPORTOBJECT = 109,

    //REPORT
    REPORTQUERY = 110,

    //EXPORT
    EXPORTTIMESTAMP = 111,

    //IMPORT
    IMPORTSTATUS = 112,

    //VIEW
    REPORTVIEW = 113,

    INDEXTYPE = 114,

    // Property can be released to live mode 21.07.2010
    RELEASEDTOLIVEMODE = 115,

    //System Content
    SYSTEMCONTENT = 116,

    BYTESTREAMTYPE = 117,

    THUMBNAIL = 118,

    QUERYINSTANCE = 119,

    RUN_ON_METACLASS = 120,

    RUN_ON_INSTANCE = 121,

    MIN_LIMIT = 122,

    MIN_WARNING = 123,

    MAX_WARNING = 124,

    MAX_LIMIT = 125,

    VALUEVALIDATION = 126,

    /// <summary>
    /// Marks localized value references.
    /// </summary>
    LOCALIZEDOBJECT = 127,

    /// <summary>
    /// Serializes values from the metachange matrix.
    /// </summary>
    METADEFINITION = 128,

    /// <summary>
    /// Are all Metachanges persistent or not?
    /// </summary>
    PERSISTENTMETADEFS = 129,

    /// <summary>
    /// Specifies the visibility of an object for ACM (ACM1 and ACM2).
    /// </summary>
    ACM_VISIBILITY = 130,

    /// <summary>
    /// Proxy type: Sender or Receiver
    /// </summary>
    PROXY_TYPE = 131,

    /// <summary>
    /// Primary key of a proxy referenced object on foreign system
    /// </summary>
    PROXY_EXTERNAL_PRIMARYKEY = 132,

    /// <summary>
    /// Unique Target Property Name of proxy
    /// </summary>
    PROXY_TARGET_PROPERTYNAME = 133,

    /// <summary>
    /// Unique Target Property Id of proxy
    /// </summary>
    PROXY_TARGET_PROPERTINDEX = 134,

    /// <summary>
    /// Proxy import status
    /// </summary>
    PROXY_IMPORT_STATUS = 135,

    /// <summary>
    /// Last import timestamp
    /// </summary>
    PROXY_IMPORT_TIMESTAMP = 136,

    /// <summary>
    /// Version stamp of last processed import interface
    /// </summary>
    PROXY_IMPORT_VERSION = 137,

    /// <summary>
    /// Version of the target value during last import interface processing
    /// </summary>
    PROXY_IMPORT_TARGETVERSION = 138,

    /// <summary>
    /// Execution type UUID of the currently processed import interface
    /// </summary>
    PROXY_IMPORT_TARGET = 139,

    /// <summary>
    /// Specityfies if object can be used by the image manager system object
    /// </summary>
    IMAGEMANAGER = 140,

    /// <summary>
    /// Specifies the kernel version string for version compatibility checks.
    /// </summary>
    KERNEL_VERSION = 141,

    /// <summary>
    /// Tells if a user object requires a password or not.
    /// </summary>
    PASSWORD = 142,

    /// <summary>
    /// Flag whether a user is a admin or not.
    /// </summary>
    ADMINRIGHTS = 143,

    /// <summary>
    /// Enry name for ACM2 filtering
    /// </summary>
    APP_NAME = 144,

    /// <summary>
    /// Entry name for ACM2 filtering
    /// </summary>
    CONTEXT_NAME = 145,

    /// <summary>
    /// Flag for defining if compare mode for proxy system is active
    /// </summary>
    COMPARE_VALUE = 146,

    /// <summary>
    /// Specifies if changelog is active or not >>> Value of the attri represents the value from CompareValueModeGCacheKeys 
    /// </summary>
    CHANGELOG_ACTIVE = 147,

    /// <summary>
    /// Holds the export interface status of the interface
    /// </summary>
    PROXY_EXPORT_STATUS = 148,

    /// <summary>
    /// Holds the export version number for the export interface
    /// </summary>
    PROXY_EXPORT_VERSION = 149,

    /// <summary>
    /// Time of most recent export
    /// </summary>
    PROXY_EXPORT_TIMESTAMP = 150,

    /// <summary>
    /// Version of the object property that was 
    /// exported the last time
    /// </summary>
    PROXY_EXPORT_TARGETVERSION = 151,

    /// <summary>
    /// Specifies the logging type for changelog handling
    /// </summary>
    UPDATE_TYPE = 152,

    /// <summary>
    ///  Creation Session UID String Holder
    /// </summary>
    CREATESESSION = 153,

    BARCODE = 154,

    QRCODE = 155,

    /// <summary>
    /// Special content marker ID referencing RFID, QR-Code, Barcode
    /// </summary>
    MARKERID = 156,

    /// <summary>
    /// Export hash value
    /// </summary>
    PROXY_EXPORT_HASH = 157,

    /// <summary>
    /// Import hash value
    /// </summary>
    PROXY_IMPORT_HASH = 158,

    HANDSHAKE = 159,

    INTERFACETYPE = 160,

    HANDSHAKE_MODE = 161,

    INTERFACE_EXECUTION_STATUS = 162,

    INTERFACE_UPDATE_TYPE = 163,

    PROXY_EXPORT_DELETE_STATUS = 164,

    PROXY_IMPORT_DELETE_STATUS = 165,

    PROXY_EXTERNAL_EXPORT_TS = 166,

    PROXY_EXTERNAL_IMPORT_TS = 167,

    CUSTOM_SYSOBJECTUID = 168,

    CUSTOM_SYSOBJECT_METAUID = 169,

    ENABLED = 170,

    ACTION_KEY = 171,

    NAME_RULE = 172,

    PARAMETER_KEY = 173,

    EVALUATION_TYPE = 174,

    REF_REFERENCERULE = 175,

    REF_RELATIONRULE = 176,

    REF_METAPROPRULE = 177,

    REF_CONTEXTRULE = 178,

    REF_VIEWITEMRULE = 179,

    PARENT_USERGROUP = 180,

    RIGHTS = 181,

    XML_USERGROUPS = 182,

    /// <summary>
    /// The value 183 is unused.
    /// </summary>
    PASSWORDHASH = 184,

    PROXY_CYVIVEX_UID = 185,

    RFIDTAG = 186,

    VALIDATIONUSER = 187,

    VALIDATION_TS = 188,

    QUALITY = 189,

    LK_PROXYREFERENCE = 190,

    INTERFACE_TS = 191,

    SYSTEM_MAINTENANCE = 192,

    MODULE = 193,

    TENANT = 194,

    /// <summary>
    /// TENANT (194) is followed by RESTRICTION (198); 195 to 197 are declared further down.
    /// </summary>
    RESTRICTION = 198,

    VALUE_STRING = 199,

    VALUE_INT = 200,

    VALUE_BOOL = 201,

    VALUE_DOUBLE = 202,

    GLOBAL = 203,

    REF_PRESET = 204,

    LIVEVALUE_DATAPOINT = 205,

    ACM_DELETE_CONFIGURATION = 206,

    REPLICATION = 207,

    CUSTOM_INHERIT = 208,

    /// <summary>
    /// DOMAINNAME, LOGINNAME and SYSADMINRIGHTS fill 195 to 197, out of order in the list.
    /// </summary>
    DOMAINNAME = 195,

    LOGINNAME = 196,

    SYSADMINRIGHTS = 197,

    USE_DOMAIN_CREDENTIALS = 210,

    OFFLINE_AVAILABLE = 211,

    SIOFFSET = 212,

    LOCKSTATUS = 213,

    /// <summary>
    /// EXTERNAL_KEY takes 209, which lies between REPLICATION (207) and USE_DOMAIN_CREDENTIALS
    /// (210) but is declared after them.
    /// </summary>
    EXTERNAL_KEY = 209,

    IMP_SYSMP_UID = 214,

    IMP_REF_SYSMP_UID = 215,

    EXP_SYSMP_UID = 216,

    EXP_REF_SYSMP_UID = 217,

    METHODOWNER = 218,

    METHODNAME = 219,
    /// <summary>
    /// The MIN and MAX import and export members use the 1220 range, while VALUE_TYPE below takes
    /// 220; a new member in the low range must skip every value already taken.
    /// </summary>
    IMP_MIN_SYSMP_UID = 1220,
    EXP_MIN_SYSMP_UID = 1221,
    IMP_MAX_SYSMP_UID = 1222,
    EXP_MAX_SYSMP_UID = 1223,
    VALUE_TYPE = 220,
    /// <summary>
    /// Names the data layer (008) uses, most of them aliases of the members above (by their use,
    /// under the names its files use); those with numbers of their own (from 1300) are values only
    /// the data layer has.
    /// </summary>
    ACMVISIBILITY = ACM_VISIBILITY,
    ATT_ATTRIBUT_OBJECTID = OWNER,
    ATT_BO_NAME = NAME,
    ATT_CUSTOMIZING_INTERNALVERSION = VERSIONREVISION,
    ATT_CUSTOMIZING_VERSIONMAJOR = VERSIONMAJOR,
    ATT_CUSTOMIZING_VERSIONMINOR = VERSIONMINOR,
    ATT_METACLASS_INHERITANCE = INHERIT,
    ATT_METACLASS_TYPE = CLASSTYPE,
    ATT_RELATIONDATA_LEFT_UID = RELLEFTUID,
    ATT_RELATIONDATA_RIGHT_UID = RELRIGHTUID,
    ATT_RELATIONSHIP_LEFT_METACLASS = TARGETTYPELEFT,
    ATT_RELATIONSHIP_RIGHT_METACLASS = TARGETTYPERIGHT,
    CONDITION = RULECONDITION,
    CREATE_SESSION = CREATESESSION,
    CREATINGTIMESTAMP = CTS,
    CUSTOMINHERIT = CUSTOM_INHERIT,
    CUSTOMIZED_METACLASS_UID = CUSTOM_SYSOBJECT_METAUID,
    CUSTOMIZED_UID = CUSTOM_SYSOBJECTUID,
    DELETE_CONFIG = ACM_DELETE_CONFIGURATION,
    Data = RELATIONDATAMETACLASS,
    Description = DESCRIPTION,
    EXPORT_DELETE_STATUS = PROXY_EXPORT_DELETE_STATUS,
    EXPORT_HASH = PROXY_EXPORT_HASH,
    EXPORT_STATUS = PROXY_EXPORT_STATUS,
    EXPORT_TARGETVERSION = PROXY_EXPORT_TARGETVERSION,
    EXPORT_VERSION = PROXY_EXPORT_VERSION,
    EXTERNAL_EXPORT_TS = PROXY_EXTERNAL_EXPORT_TS,
    EXTERNAL_IMPORT_TS = PROXY_EXTERNAL_IMPORT_TS,
    EXTERNAL_PK = PROXY_EXTERNAL_PRIMARYKEY,
    IMPORT_DELETE_STATUS = PROXY_IMPORT_DELETE_STATUS,
    IMPORT_HASH = PROXY_IMPORT_HASH,
    IMPORT_STATUS = PROXY_IMPORT_STATUS,
    IMPORT_TARGET = PROXY_IMPORT_TARGET,
    IMPORT_TARGETVERSION = PROXY_IMPORT_TARGETVERSION,
    IMPORT_VERSION = PROXY_IMPORT_VERSION,
    ITS = INTERFACE_TS,
    LEFTUID = RELLEFTUID,
    LK_SUPERGROUP = PARENT_USERGROUP,
    LeftTargetType = TARGETTYPELEFT,
    MAX_VALUE = MAX_LIMIT,
    METACLASS_UID = SYSOBJECT_METAUID,
    METADISPLAYOBJECT = DISPLAYOBJECT,
    META_SELECTIVELIST = SELECTIVELIST,
    MIN_VALUE = MIN_LIMIT,
    ModeAddressing = ORDER,
    Owner = OWNER,
    PROPERTYNAME = RULEPROPERTYNAME,
    PROXYTYPE = PROXY_TYPE,
    Password = PASSWORD,
    QUERY = QUERYINSTANCE,
    RIGHTUID = RELRIGHTUID,
    RUNONINSTANCE = RUN_ON_INSTANCE,
    RUNONMETACLASS = RUN_ON_METACLASS,
    Relation_RelationDataClass = RELATIONDATAMETACLASS,
    RightTargetType = TARGETTYPERIGHT,
    SIBASE = SIBASEREFERENCE,
    SYSTEMPROPERTY_CYVIVEX_UID = PROXY_CYVIVEX_UID,
    SYS_MNTC = SYSTEM_MAINTENANCE,
    TARGET_PROPERTYINDEX = PROXY_TARGET_PROPERTINDEX,
    TARGET_PROPERTYNAME = PROXY_TARGET_PROPERTYNAME,
    UID = SYSOBJECTUID,
    UPDATE_SESSION = UPDATESESSION,
    UPDATINGTIMESTAMP = UTS,
    VTS = VALIDATION_TS,
    Version = VERSION,
    ATT_METAPROPERTY_METACLASSID = 1300,
    ATT_RELATIONDATA_RELATION_SESSION = 1301,
    AuditUser = 1302,
    Audit_ClassName = 1303,
    Audit_UID = 1304,
    Audit_Version = 1305,
    BASEUNIT = 1306,
    CLASSNAME_INTEGER = 1307,
    CTX_DESTINATIONCLASS = TARGETTYPERIGHT,
    CTX_RELATIONDATACLASS = RELATIONDATAMETACLASS,
    CTX_SOURCECLASS = TARGETTYPELEFT,
    CTX_TARGETDATACLASS = RELATIONDATA,
    Component = 1312,
    Copies = 1313,
    DeviceToken = 1314,
    DisplayName = 1315,
    DisplayObject_DisplayName = 1316,
    DisplayObject_OperatingSystem = 1317,
    DisplayObject_SortOrder = 1318,
    Email = 1319,
    FILTEROBJECT = FILTERMETACLASS,
    FULLPATH = FILEPATH,
    FileDate = 1322,
    FileSize = 1323,
    FileTime = 1324,
    Firstname = 1325,
    ForceReload = 1326,
    GeoLocation_Accuracy = 1327,
    GeoLocation_X = 1328,
    GeoLocation_Y = 1329,
    GeoLocation_Z = 1330,
    INDEX = 1331,
    LINE_0 = 1332,
    LK_METAPROPERTY = 1333,
    LOWER_BOUND = 1334,
    Lastname = 1335,
    Layout_Extension = 1336,
    LogonUser = 1337,
    Milestone = 1338,
    ORIGIN = 1339,
    PR_SELECTIVELIST = 1340,
    PR_SELECTIVELISTDET = 1341,
    Paper = 1342,
    PersistencyType = 1343,
    Port = 1344,
    PreferencesKeyValuePair_Key = 1345,
    Printer = 1346,
    ProcessId = 1347,
    REFERENCED_METACLASS = 1348,
    Relation_FirstRole = TARGETTYPELEFT,
    Relation_RelationInheritanceMetaClass = RELATIONDATA,
    Relation_SecondRole = TARGETTYPERIGHT,
    SESSION = 1352,
    ScheduleTime = 1353,
    SharingEngineCredential = 1354,
    SharingEngineMailServerPW = 1355,
    SharingH63Credential = 1356,
    SharingHost = 1357,
    Sleep = 1358,
    SsoProvider = 1359,
    SsoUser = 1360,
    State = 1361,
    System_Active = 1362,
    System_MultilangName = 1363,
    UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID = 1364,
    UserBehavior_TFA_Expires = 1365,
    index = 1366,

    // The web service's names of the display object link and the image manager link.
    DisplayData = DISPLAYOBJECT,
    SystemImageManager = IMAGEMANAGER,

    // The modelling UI's (015) names of the properties its object finder queries models by.
    PROP_SMobject_namespace = NAMESPACE,
    PROP_SMobject_name = NAME,
    PROP_SMobject_description = DESCRIPTION,
    PROP_SMConObject_uid = SYSOBJECTUID
  }
}
