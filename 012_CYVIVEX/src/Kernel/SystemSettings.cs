/*
 * Lists the system-wide setting keys; each member's integer is the key. A Display attribute from
 * DataAnnotations gives each member a label, a description and a sort Order, read through
 * reflection on that member's field. The attributed members come first, followed by alias names
 * used elsewhere in the program and a few keys of their own. Aliases carry no attribute, so
 * attribute lookup works only from the attributed member's field.
 */
using System.ComponentModel.DataAnnotations;

namespace CYVIVEX.Kernel {
  /// <summary>
  /// System undependable settings (System settings preferences).
  /// </summary>
  public enum SystemSettings {
    [Display(Name = "FilePath", Description = "Data Path", Order = 6)]
    FilePath = 1,

    [Display(Name = "Languages", Description = "Languages", Order = 9)]
    Languages = 5,

    [Display(Name = "RefLanguage", Description = "Reference Language", Order = 11)]
    RefLanguage = 6,

    [Display(Name = "DateTimeFormatString", Description = "DateTime Format String", Order = 8)]
    DateTimeFormatString = 7,

    /// <summary>
    /// Order 1 puts DatabaseVersion first when sorting by Order, followed by WebServiceBaseUrl (2)
    /// and then the two Order 3 entries.
    /// </summary>
    [Display(Name = "DatabaseVersion", Description = "Database Version", Order = 1)]
    DatabaseVersion = 9,

    [Display(Name = "CloudStorageAccount", Description = "Cloud Storage Account", Order = 50)]
    CloudStorageAccount = 15,

    [Display(Name = "CloudStorageKey", Description = "Cloud Storage Key", Order = 51)]
    CloudStorageKey = 16,

    [Display(Name = "CloudStorageContainer", Description = "Cloud Storage Container", Order = 52)]
    CloudStorageContainer = 17,

    [Display(Name = "FileStorageMode", Description = "File Storage Mode", Order = 5)]
    FileStorageMode = 18,

    /// <summary>
    /// Order 3 is also used by SesssionServiceUrl, so with a sort by Order alone, the relative
    /// order of these two depends on the sort used.
    /// </summary>
    [Display(Name = "SessionManagementType", Description = "Session Management Type", Order = 3)]
    SessionManagementType = 19,

    /// <summary>
    /// Value 26 is declared before 20. Enum.GetValues lists members by value, so SesssionServiceUrl
    /// comes first there, while Order puts this member ahead.
    /// </summary>
    [Display(Name = "WebServiceBaseUrl", Description = "Web Service Base Url", Order = 2)]
    WebServiceBaseUrl = 26,

    /// <summary>
    /// Member and Name both spell Sesssion with three s's, so text lookups must use that spelling.
    /// </summary>
    [Display(Name = "SesssionServiceUrl", Description = "USAM Url", Order = 3)]
    SesssionServiceUrl = 20,

    [Display(Name = "BinariesDeployment", Description = "Binaries Deployment", Order = 4)]
    BinariesDeployment = 22,

    [Display(Name = "DatabaseTimeZone", Description = "Database TimeZone", Order = 7)]
    DatabaseTimeZone = 24,

    /// <summary>
    /// Unlike most entries, Name here is not the member name, so Enum.Parse on the Name text fails;
    /// LicenseKey below is an alias with value 25.
    /// </summary>
    [Display(Name = "Usam - Archon Key", Description = "Enycrypted Archon Key", Order = 200)]
    ArchonKey = 25,

    /// <summary>
    /// The view-creation keys 50 to 58 have an Order equal to their value plus 50; for example,
    /// ViewCreationDBPwd is 53 with Order 103.
    /// </summary>
    [Display(Name = "ViewCreationStatus", Description = "View Creation Status", Order = 100)]
    ViewCreationStatus = 50,

    [Display(Name = "ViewCreationTargetInstance", Description = "View Creation Target", Order = 101)]
    ViewCreationTargetInstance = 51,

    [Display(Name = "ViewCreationDBLogin", Description = "View Creation Database Login", Order = 102)]
    ViewCreationDBLogin = 52,

    [Display(Name = "ViewCreationDBPwd", Description = "View Creation Database Password", Order = 103)]
    ViewCreationDBPwd = 53,

    [Display(Name = "ViewCreationDBUseWindowsAuth", Description = "View Creation Database Use Windows Authentication", Order = 104)]
    ViewCreationDBUseWindowsAuth = 54,

    [Display(Name = "ViewCreationPrefix", Description = "View Creation Prefix", Order = 105)]
    ViewCreationPrefix = 55,

    [Display(Name = "EnableChangeNotificationPolling", Description = "Enable change detection", Order = 106)]
    EnableChangeNotificationPolling = 56,

    [Display(Name = "MetaTableName", Description = "Meta Class Name", Order = 107)]
    MetaTableName = 57,

    [Display(Name = "MetaPropertyName", Description = "Meta Property Name", Order = 108)]
    MetaPropertyName = 58,

    /// <summary>
    /// Custom slots follow value = 1000 + n and Order = 200 + n; for example, Custom107 is 1007
    /// with Order 207.
    /// </summary>
    [Display(Name = "Custom101", Description = "Custom 1", Order = 201)]
    Custom101 = 1001,

    [Display(Name = "Custom102", Description = "Custom 2", Order = 202)]
    Custom102 = 1002,

    [Display(Name = "Custom103", Description = "Custom 3", Order = 203)]
    Custom103 = 1003,

    [Display(Name = "Custom104", Description = "Custom 4", Order = 204)]
    Custom104 = 1004,

    [Display(Name = "Custom105", Description = "Custom 5", Order = 205)]
    Custom105 = 1005,

    [Display(Name = "Custom106", Description = "Custom 6", Order = 206)]
    Custom106 = 1006,

    [Display(Name = "Custom107", Description = "Custom 7", Order = 207)]
    Custom107 = 1007,

    [Display(Name = "Custom108", Description = "Custom 8", Order = 208)]
    Custom108 = 1008,

    [Display(Name = "Custom109", Description = "Custom 9", Order = 209)]
    Custom109 = 1009,

    [Display(Name = "Custom110", Description = "Custom 10", Order = 210)]
    Custom110 = 1010,

    [Display(Name = "Custom111", Description = "Custom 11", Order = 211)]
    Custom111 = 1011,

    [Display(Name = "Custom112", Description = "Custom 12", Order = 212)]
    Custom112 = 1012,

    [Display(Name = "Custom113", Description = "Custom 13", Order = 213)]
    Custom113 = 1013,

    [Display(Name = "Custom114", Description = "Custom 14", Order = 214)]
    Custom114 = 1014,

    [Display(Name = "Custom115", Description = "Custom 15", Order = 215)]
    Custom115 = 1015,

    [Display(Name = "Custom116", Description = "Custom 16", Order = 216)]
    Custom116 = 1016,

    [Display(Name = "Custom117", Description = "Custom 17", Order = 217)]
    Custom117 = 1017,

    [Display(Name = "Custom118", Description = "Custom 18", Order = 218)]
    Custom118 = 1018,

    [Display(Name = "Custom119", Description = "Custom 19", Order = 219)]
    Custom119 = 1019,

    [Display(Name = "Custom120", Description = "Custom 20", Order = 220)]
    Custom120 = 1020,
    /// <summary>
    /// Names the data layer (008) uses: the members above under the names its files use, then
    /// the ones only the data layer uses.
    /// </summary>
    CYVIVEXDataVersion = DatabaseVersion,
    /// <summary>
    /// Aliases share their target's number, but their fields have no Display attribute. ToString on
    /// value 1 may return DEPOT_PATH or FileSystemServerRootPath, and an attribute lookup on that
    /// name then finds none.
    /// </summary>
    DEPOT_PATH = FilePath,
    DateFormatString = DateTimeFormatString,
    /// <summary>
    /// Language equals RefLanguage (6), not Languages (5), which is what LanguageCount equals.
    /// </summary>
    Language = RefLanguage,
    LanguageCount = Languages,
    LicenseKey = ArchonKey,
    MEMORY_SYNCHRONIZING_ENABLED = EnableChangeNotificationPolling,
    Timezone = DatabaseTimeZone,
    VIEW_CREATION_READ_DATABASE = ViewCreationTargetInstance,
    VIEW_CREATION_READ_PASSWORD = ViewCreationDBPwd,
    VIEW_CREATION_READ_USER = ViewCreationDBLogin,
    VIEW_CREATION_READ_WINDOWS_AUTHENTICATION = ViewCreationDBUseWindowsAuth,
    VIEW_CREATION_SCHEMA_PREFIX = ViewCreationPrefix,
    VIEW_CREATION_STATE = ViewCreationStatus,
    /// <summary>
    /// Own keys start at 100 and run to 136, then continue with 137 and 138 below; none overlaps
    /// 1–58 or 1001–1020 used above.
    /// </summary>
    AllowChangesToDatabase = 100,
    AuthenticationHandlerSettings = 101,
    CYVIVEXContentVersion = 102,
    CYVIVEXKernelVersion = 103,
    CYVIVEXMigratorVersion = 104,
    CipherSettings = 105,
    EFriendRetryCount = 106,
    EFriendRetryWaitTime = 107,
    EntriesPerPage = 108,
    FileExtensions = 109,
    JumpConfigurations = 110,
    MaxNumberClassificationProperties = 111,
    MaximumLogSize = 112,
    MinimumLogLevel = 113,
    PLACEHOLDER_DATEANDTIME = 114,
    RTSHostName = 115,
    SessionSetting = 116,
    WebserverAuthenticationMode = 117,
    WebserverCertificateThumbprint = 118,
    WebserverCompressionEnabled = 119,
    WebserverCorsOrigins = 120,
    WebserverHubServerCompleteUrl = 121,
    WebserverHubServerUrl = 122,
    WebserverListenerUrl = 123,
    WebserverLogPath = 124,
    WebserverMaxRequestSize = 125,
    WebserverNotificationListenerPort = 126,
    WebserverNotificationListenerSecurityPath = 127,
    WebserverPageRenderBasePath = 128,
    WebserverSessionTimeout = 129,
    WebserverSignalRCore = 130,
    WebserverSignalRCoreJsFile = 131,
    WebserverSignalRCoreJsFileDebug = 132,
    WebserverSignalRImplementation = 133,
    WebserverSignalRImplementationJsFile = 134,
    WebserverSignalRImplementationJsFileDebug = 135,
    WebserverStaticFilesPath = 136,

    // Names the cloud file system's initializer (004) uses for the members above, then its own: the
    // path inside the container (not the local FilePath) and an own blob endpoint (e.g. an emulator).
    CYVIVEX_FS_TYPE = FileStorageMode,
    CYVIVEX_AZURE_ACCOUNT_NAME = CloudStorageAccount,
    CYVIVEX_AZURE_ACCOUNT_KEY = CloudStorageKey,
    CYVIVEX_AZURE_CONTAINER_NAME = CloudStorageContainer,
    /// <summary>
    /// 137 and 138 continue the data layer's run that ends at 136, so these keys are unique too.
    /// </summary>
    CYVIVEX_FILE_STORAGE_PATH = 137,
    CYVIVEX_AZURE_BLOB_ENDPOINT = 138,

    // Names the studio (003) uses for the file system members above (URL: Cloud or UNC).
    FileSystemURL = FileStorageMode,
    /// <summary>
    /// The studio's names reuse keys 18, 15, 16, 17 and 1. FileSystemURL and CYVIVEX_FS_TYPE are
    /// therefore the same key, as are FileSystemRootPath and CYVIVEX_AZURE_CONTAINER_NAME.
    /// </summary>
    FileSystemLocation = CloudStorageAccount,
    FileSystemAuthentication = CloudStorageKey,
    FileSystemRootPath = CloudStorageContainer,
    /// <summary>
    /// Key 1, shared with FilePath and DEPOT_PATH, not with the container path
    /// CYVIVEX_FILE_STORAGE_PATH (137).
    /// </summary>
    FileSystemServerRootPath = FilePath
  }
}
