namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Members carry explicit numbers that are persisted, so never renumber one; 125 is unused and
  /// LIVEVALUE_SERVER (164) sits out of order before 160 to 163.
  /// </summary>
  public enum MetaClassTypes
  {
    Undefined = 0,
    MetaClass = 1,
    ContentClass = 2,
    SystemRoot = 3,
    Inherited = 10,
    /// <summary>
    /// System and SystemModule use 42 and 43, apart from the block of types that starts at 100.
    /// </summary>
    System = 42,
    SystemModule = 43,
    Abstract = 50,
    Reference = 100,
    View = 101,
    /// <summary>
    /// The old-technique view item keeps 102 while the newer kinds take 136 to 138.
    /// </summary>
    ViewItem_OLD_TECHNIQUE = 102,
    Relation = 103,
    SelectiveList = 104,
    SelectiveItem = 105,
    Language = 106,
    Attribute = 107,
    Query = 108,
    QueryItem = 109,
    RelationData = 110,
    DisplayObject = 111,
    DisplayObjectMetaClass = 112,
    Application = 113,
    Satellite = 114,
    Rule = 115,
    RuleItem = 116,
    Document = 117,
    Context = 118,
    MetaClassScope = 119,
    Unit = 120,
    UnitItem = 121,
    CustomizingObject = 122,
    CustomMetaClass = 123,
    CustomMetaProperty = 124,
    PoolMetaProperty = 126,
    Workflow = 127,
    Consumer = 128,
    Login = 129,
    CYVIVEXSession = 130,
    ClassificationInterface = 131,
    ReportTemplate = 132,
    ReportDocument = 133,
    DataExchangeSource = 134,
    DataExchangeBluePrint = 135,
    ViewItem_Reference = 136,
    ViewItem_Relation = 137,
    ViewItem_Query = 138,
    QueryScope = 139,
    PropertyValueValidation = 140,
    MetaProxy = 141,
    Proxy = 142,
    SystemImageManager = 143,
    CYVIVEXMobileSession = 144,
    MetaProxyProperty = 145,
    RFIDMarkerScanQuery = 146,
    InterfaceAdministration = 147,
    InterfaceExecution = 148,
    ReleaseInfo = 149,
    UI_Setting = 150,
    /// <summary>
    /// The misspelled names UserGruop and MetaQueyScope are part of the public enum; renaming them
    /// breaks every caller and any string stored from the name.
    /// </summary>
    UserGruop = 151,
    PROXY_ATTRIBUTE = 152,
    MODULES = 153,
    DEFINED_IN_PLUGIN = 154,
    TENANT = 155,
    PRESET = 156,
    PRESET_SETTING = 157,
    SHARED_PRESET = 158,
    LIVEVALUE_DATAPOINT = 159,
    LIVEVALUE_SERVER = 164,
    LIVEVALUE_METAPROPERTY = 160,
    MetaQueyScope = 161,
    MetaQueyViewItem = 162,
    OpticalMarkerScanQuery = 163,
    Action = 165,
    Dispatching = 166,
    OCRScanQuery = 167,
    Icon = 168,
    /// <summary>
    /// Core class types the code generator (005) names, from an older kernel.
    /// </summary>
    RootSystem = SystemRoot,
    CYVIVEXObject = 500,
    CoreBusines = 501,
    Logging = 502
  }
}
