using System;
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V220;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Set of property value types (serializable):
    /// </summary>
    public enum PropertyTypes
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Boolean value, Value stored in property.data.bool
        /// </summary>
        Bool = 1,
        /// <summary>
        /// Text value, Value stored in property.data.string
        /// </summary>
        String = 2,
        /// <summary>
        /// Numeric value, stored in property.data.int
        /// </summary>
        Int = 3,
        /// <summary>
        /// Numeric value with float point, stored in property.data.double
        /// </summary>
        Double = 4,
        /// <summary>
        /// Date and Time value, stored in property.data.dateTime
        /// </summary>
        DateTime = 5,
        /// <summary>
        /// GUID stored in property._Guid1
        /// </summary>
        Guid = 6,
        /// <summary>
        /// Guid of a document in the DMS, stored in property._Guid1
        /// </summary>
        FileReference = 7,
        /// <summary>
        /// An object of GeoPoint
        /// </summary>
        GeoData = 8,
        /// <summary>
        /// XML Data, stored in property.data.xml
        /// </summary>
        XML = 9,
        /// <summary>
        /// A byte array, stored in property.data.byteStream
        /// </summary>
        ByteStream = 10,
        /// <summary>
        /// A program identifier, stored in property.data.program
        /// </summary>
        Code = 11,
        /// <summary>
        /// An encrypted string, stored in property.data.string
        /// </summary>
        EncryptedText = 12,
        /// <summary>
        /// Geographic shape data
        /// </summary>
        Geography = 13,
        /// <summary>
        /// These values are the persisted and serialized type codes. Append new types with new
        /// numbers rather than renumbering, or stored properties will be read as the wrong type.
        /// </summary>
        Signature = 14,
        /// <summary>
        /// serialized chart information
        /// </summary>
        Chart = 15,
        /// <summary>
        /// 64 bit integer value (the kernel's Long / LongInteger properties)
        /// </summary>
        Long = 16,
        /// <summary>
        /// Reference to another content object (resolved through the meta property's MetaReference)
        /// </summary>
        Reference = 17,
        /// <summary>
        /// Value taken from a selective list
        /// </summary>
        Selective = 18,
        /// <summary>
        /// HTML text, held as a text stream
        /// </summary>
        textHTML = 19,
        /// <summary>
        /// Image held as base64 text
        /// </summary>
        IMAGE_BASE64 = 20,
        /// <summary>
        /// Long (unicode) text, as opposed to the length-limited String
        /// </summary>
        Text = 21,
        AudioVideo = 22,
        complexProperty = 23,
        Json = 24,
        Char = 25,
        /// <summary>
        /// The proxy types that rules and meta proxies distinguish from the plain value types
        /// </summary>
        BaseClass = 26,
        Query = 27,
        QueryHost = 28,
        ReferenceListReference = 29,
        ReferenceListValue = 30,
        ReferenceListValueReference = 31,
        /// <summary>
        /// Interface framework target types that are synchronised as text
        /// </summary>
        IID = 32,
        Url = 33,
        Schema = 34,
        IntArrayProperty = 35,
        DoubleArrayProperty = 36,
        DateTimeArrayProperty = 37,
        cuint = 38,
        cnumber = 39,
        ctranslatedString = 40,
        CompletenessType = 41,
        ListUserMetaclassType = 42,
        /// <summary>
        /// Meta property that stands for a meta proxy (live values)
        /// </summary>
        MetaProxy = 43,
        InheritanceTable = 44,
        Relation = 45,
        /// <summary>
        /// Custom meta property codes of which only MEA, PRI and VEC carry a value type
        /// </summary>
        FNR = 46,
        SND = 47,
        TMP = 48,
        RPR = 49,
        STS = 50,
        SCT = 51,
        BVL = 52,
        SEC = 53,
        CAL = 54,
        ACC = 55,
        MEA = 56,
        PRI = 57,
        VEC = 58,
        /// <summary>
        /// Data value properties, for which the code generator (005) writes no control
        /// </summary>
        DataValue = 59,
        // The storage-type names the code generator (005) uses.
        NVarchar = String,

        // Other spellings the kernel's files use for the members above.
        undefined = Undefined, UNDEFINED = Undefined, Unknown = Undefined, NONE = Undefined, cnotdefined = Undefined, Void = Undefined,
        boolean = Bool, Boolean = Bool, BOOLEAN = Bool, BoolProperty = Bool, cbool = Bool, BoolType = Bool, boolType = Bool, BOL = Bool,
        STRING = String, StringProperty = String, cstring = String, StringType = String, stringType = String, text250CharMax = String, STR = String,
        integer = Int, Integer = Int, INTEGER = Int, IntegerProperty = Int, cint = Int, IntType = Int, intType = Int, PT_INT = Int, NUM = Int,
        real = Double, DOUBLE = Double, DoubleProperty = Double, cdouble = Double, DoubleType = Double, doubleType = Double, Decimal = Double,
        dateTime = DateTime, DATETIME = DateTime, DateTimeProperty = DateTime, cdatetime = DateTime, DateTimeType = DateTime, TYPE_DATETIME = DateTime, Date = DateTime,
        guid = Guid, GuidProperty = Guid, cguid = Guid, ObjectIdType = Guid,
        FILE_REFERENCE = FileReference, cfile = FileReference,
        GeoInformation = GeoData, GEODATA = GeoData, GeoInformationProperty = GeoData, cgeoInformation = GeoData, geoInformation = GeoData, Geo = GeoData, GeoLocation = GeoData,
        IMAGE_ONLINE = ByteStream, Byte = ByteStream, image = ByteStream, PT_IMAGE = ByteStream,
        ENCRYPTED_STRING = EncryptedText,
        geography = Geography, GEOGRAPHY = Geography,
        CHART = Chart, ChartData = Chart,
        LONG = Long, LongProperty = Long, LongType = Long, longType = Long, LongInteger = Long,
        REFERENCE = Reference, ccontentObjectLink = Reference, Link = Reference, LocalObjectReferenceProperty = Reference, MetaReference = Reference, MetaReferenceType = Reference,
        stringList = Selective, ListType = Selective,
        HTML_ONLINE = textHTML,
        textUnicode = Text, TextType = Text, UnicodeTns = Text,
        baseClass = Reference,
        /// <summary>
        /// Names the data layer (008) uses: the members above under the names its files use, then
        /// the types only the data layer uses.
        /// </summary>
        AutoCounter = Int,
        BINARY = ByteStream,
        BLOB = ByteStream,
        BOOL = Bool,
        Binaries = ByteStream,
        Binary = ByteStream,
        CONTENT_OBJECT = Reference,
        CharacterProperty = String,
        Coordinates = GeoData,
        Create = DateTime,
        DATE = DateTime,
        DBReference = Reference,
        Datetime = DateTime,
        Encrypted = EncryptedText,
        FLOAT = Double,
        File = FileReference,
        FloatingPointNumber = Double,
        GEO = GeoData,
        GUID = Guid,
        GeoStream = Geography,
        HYPERLINK = Url,
        INT = Int,
        Image = ByteStream,
        Index_String = String,
        Integer64 = Long,
        Language = Int,
        Lookup = Selective,
        MULTI_REF = Reference,
        MultilanguageString = String,
        PASSWORD = EncryptedText,
        Password = EncryptedText,
        PropertyEnum = Int,
        SELECT = Selective,
        Select = Selective,
        SelectiveList = Selective,
        SourceCode = Code,
        StringValue = String,
        TEXT = Text,
        TIME = DateTime,
        TYPE_BLOB = ByteStream,
        TYPE_BOOL = Bool,
        TYPE_DOUBLE = Double,
        TYPE_INTEGER = Int,
        TYPE_METAREFERENCETYPE = Reference,
        TYPE_STRING = String,
        Tag = String,
        Thumbnail = ByteStream,
        TimeStamp = DateTime,
        TimeStampProperty = DateTime,
        Timestamp = DateTime,
        UID = Guid,
        UTC_TimeStamp = DateTime,
        Xml = XML,
        YESNO = Bool,
        pBlob = Geography,
        pBoolean = Bool,
        pDateTime = DateTime,
        pDouble = Double,
        pGuid = Guid,
        pHTML = textHTML,
        pInteger = Int,
        pLongInteger = Long,
        pString = String,
        pXml = XML,
        ptGeography = Geography,
        relation = Reference,
        string_property = String,
        xBulkMetaData = XML,
        ANNOTATION = 100,
        CLOB = 101,
        COLORREF_CODE = 102,
        Collection = 103,
        EXPRESSION = 104,
        MultiText = 105,
        MultiValue = 106,
        NettoList = 107,
        Timespan = 108,
        pMultiDouble = 109,
        pMultiGuid = 110,
        pMultiInteger = 111,
        pMultiString = 112,
        /// <summary>
        /// The database type names the WPF controls (026) use.
        /// </summary>
        DBBOOLEAN = Bool, DBCHAR = String, DBINT32 = Int, DBINT = Long, DBREAL = Double, DBDATETIME = DateTime, DBUUID = Guid,
        DBFILEPATH = FileReference, DBGEOJSON = GeoData, DBTEXT = Text,

        // The modelling UI's (015) names: no type chosen yet, a link to another (smart) model,
        // and a value measured in a unit.
        None = Undefined, SMObject = Reference,
        UNIT = 113
    }

    /// <summary>
    /// Indicator for the token's validity
    /// </summary>
    public enum TokenValidity
    {
        /// <summary>
        /// Token is valid to perform anything
        /// </summary>
        ok = 0,
        /// <summary>
        /// Token is out of date
        /// </summary>
        expired = 2,
        /// <summary>
        /// Token is still valid, but something on satellite level or multifactor auth
        /// </summary>
        locked = 3,
        /// <summary>
        /// Something went wrong ??
        /// </summary>
        unknownError = 4,

        /// <summary>
        /// The session is about to disconnect
        /// </summary>
        Disconnecting = 1,

        // The kernel's names for the valid and the out-of-date token.
        Valid = ok,
        Invalid = expired
    }

    /// <summary>
    /// Selects which limit IPropertyValueValidation&lt;T&gt;.ValidationValue returns. The numbers
    /// are spaced by 10 and ascend in range order: hard minimum, lower warning, upper warning, hard
    /// maximum.
    /// </summary>
    public enum ValidationValueType
    {
        /// <summary>
        /// Hard lower bound; a value below it fails ValidValue.
        /// </summary>
        MinLimit = 0,

        /// <summary>
        /// Lower warning threshold, which lies inside the hard limits; it feeds CheckValueWarning
        /// rather than ValidValue.
        /// </summary>
        MinWarning = 10,

        /// <summary>
        /// Upper warning threshold, which lies inside the hard limits.
        /// </summary>
        MaxWarning = 20,
        
        /// <summary>
        /// Hard upper bound; a value above it fails ValidValue.
        /// </summary>
        MaxLimit = 30
    }
    
    /// <summary>
    /// Content kernel object interface for displaying streamed bytes
    /// </summary>
    public enum ByteStreamTypes
    {
        /// <summary>
        /// Zero is the default for a stream whose type has not been set.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Text payload; the image formats are grouped from 20 upward, so new image kinds can
        /// follow Jpeg.
        /// </summary>
        String  = 1,
        /// <summary>
        /// Image formats begin at 20, leaving room below for non-image kinds.
        /// </summary>
        Png = 20,
        Jpeg = 21,
        /// <summary>
        /// XML text payload
        /// </summary>
        XML = 2,
        /// <summary>
        /// Raw binary payload
        /// </summary>
        BINARY = 3,

        // Other spellings the kernel's files use for the members above.
        NONE = Unknown, TEXT = String, PNG_IMAGE = Png, PNGIMAGE = Png, JPG_IMAGE = Jpeg, JPGIMAGE = Jpeg,
        /// <summary>
        /// Names the data layer (008) uses.
        /// </summary>
        NotUsedByteStream = Unknown,
        Annotation = 30,
        PNGImage = Png,
        Image = Png,
        ImageMediumSize = 22,
        Compressed = 31,
        Binary = 32,
        Folder = 33
    }

    /// <summary>
    /// Base class of all content kernel objects
    /// </summary>
    public interface IBaseClass
    {
        /// <summary>
        /// The UID of the underlying content object
        /// </summary>
        Guid UID { get; }

        /// <summary>
        /// The cached meta class of the content
        /// </summary>
        IMetaClass MetaClass { get; }

        /// <summary>
        /// The content's version number
        /// </summary>
        Int32 Version { get; }

        /// <summary>
        /// The deleted flag of the content
        /// </summary>
        Boolean IsDeleted { get; }

        /// <summary>
        /// the cached display strings for the content object
        /// </summary>
        String[] DisplayStrings { get; }
    }
    /// <summary>
    /// Operator codes are grouped by the high nibble: 0x0 for single-value match, 0x1 for set
    /// membership, 0x2 for comparisons and ranges. Keep a new operator inside its group.
    /// </summary>
    public enum QueryPropertyOperator
    {
        SingleValue = 0,
        /// <summary>
        /// Matches when the property value equals any element of a supplied collection.
        /// </summary>
        CollectionIn = 0x10,

        /// <summary>
        /// Inclusive and exclusive variants sit next to each other and differ only in the low bit,
        /// e.g. 0x20 versus 0x21.
        /// </summary>
        InclusiveGreater = 0x20,
        ExclusiveGreater = 0x21,
        InclusiveLess = 0x22,
        ExclusiveLess = 0x23,

        /// <summary>
        /// Range operators need two bounds; Inclusive includes both ends, Exclusive excludes both.
        /// </summary>
        InclusiveBetween = 0x24,
        ExclusiveBetween = 0x25
    };

    /// <summary>
    /// Base property class that represents a value and links to its meta property description
    /// </summary>
    public interface IBaseProperty
    {
        /// <summary>
        /// The property name equals the MetaProperty's name.<br/>
        /// If this base property is populated by the hash table the property type is not already resolved. This means that a non-string base property's value may contain a MetaProperty id instead of a name.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Determines whether  property value is undefined. Same to GetValue() == null but faster.
        /// </summary>
        /// <returns></returns>
        Boolean IsNull();

        /// <summary>
        /// Determines whether indexed property value is undefined. Same to GetValue() == null but faster.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        Boolean IsNull(Int32 index);

        /// <summary>
        /// Return the value.
        /// </summary>
        /// <returns>A value of a system supported primitive value type.<br/>
        /// (UInt16, Int32, String, Double, Boolean, DateTime or null)</returns>
        /// <exception cref="InvalidCastException">If metaproperty ist undefined or garbage to cast.</exception>
        Object GetValue();

        /// <summary>
        /// Return the value of a distinct index of a property with indexed MetaProperty
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>On system supported primitive value type.<br/>
        /// (UInt16, Int32, String, Double, Boolean, DateTime or null)</returns>
        /// <exception cref="InvalidCastException">If metaproperty ist undefined or garbage to cast.</exception>
        Object GetValue(Int32 index);

        /// <summary>
        /// The value intialization time stamp, If a round trip is performed.
        /// </summary>
        DateTime? ValidationTimeStamp { get; }

        /// <summary>
        /// The login validating the property value.
        /// </summary>
        Guid? ValidationLoginUID { get; }

        /// <summary>
        /// display string
        /// </summary>
        /// <returns></returns>
        String DisplayValue();

        /// <summary>
        /// Returns the maximum index, which is initialised by MetaProperty 
        /// If i.e. maximum index is 10 you can call this.GetValue(0) .. this.GetValue(9)
        /// </summary>
        /// <returns></returns>
        Int32 MaxIndex { get; }

        /// <summary>
        /// Meta property cache object.
        /// </summary>
        IMetaProperty MetaProperty { get; }

        /// <summary>
        /// Returns the content of the underliing property
        /// </summary>
        PropertyValueRecord[] ValueRecords { get; }


        /// <summary>
        /// The locked status of the property
        /// </summary>
        Boolean Locked { get; }
    }


    /// <summary>
    /// Represents the meta definition of properties
    /// </summary>
    public interface IMetaProperty
    {
        /// <summary>
        /// The UID
        /// </summary>
        Guid UID { get; }

        /// <summary>
        /// The displayname
        /// </summary>
        String Name { get; }

        /// <summary>
        /// The the type of the property
        /// </summary>
        PropertyTypes PropertyType { get; }

        /// <summary>
        /// The content object that validates the property.
        /// </summary>
        IContentClass PropertyValueValidationObject { get; } 

        /// <summary>
        /// Description about the property
        /// </summary>
        String Description { get; }

        /// <summary>
        /// Internation description, can be null
        /// </summary>
        string[] InternationalDescriptions { get; }
    
        /// <summary>
        /// Legacy display ordering; IACMMetaProperty marks OrderID as deprecated, and display
        /// string order follows Priority.
        /// </summary>
        int OrderID { get; }

        /// <summary>
        /// Format string for display generation
        /// </summary>
        /// <returns>The MetaPropertys display format string.</returns>
        String SystemFormatString();

        /// <summary>
        /// Default value of non indexed properties and default value of index 0 of the first index array.
        /// </summary>
        String DefaultValue { get; }

        /// <summary>
        /// Intial value of non indexed properties and default value of index 0 of the first index array.
        /// </summary>
        String InitialValue { get; }

        /// <summary>
        /// Returns the default value of a distict index value in the FIRST index array
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The value initalization string if index exists. String.Empty (If metaproperty type is primitive) If property is of a value type, which is a reference type (0..* indexed) null is returned.</returns>
        string GetInitialIndexValue(Int32 index);

        /// <summary>
        /// Returns the default value of a distict index value in the FIRST index array
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The value initalization string if index exists. String.Empty (If metaproperty type is primitive) If property is of a value type, which is a reference type (0..* indexed) null is returned.</returns>
        string GetDefaultIndexValue(Int32 index);

        /// <summary>
        /// Amount of indices of the first array.
        /// </summary>
        Int32 IndexCount { get; }

        /// <summary>
        /// Returns the type of the stream type.
        /// </summary>
        ByteStreamTypes ByteStreamType { get; } 

        /// <summary>
        /// The selective list if this meta property is of selective list index type. Alternatively flag IsReference reprented in METAPROPERTYOPTIONS table must be true.
        /// </summary>
        ISelectiveList SelectiveList { get; }

        /// <summary>
        /// Unit item
        /// </summary>
        IUnitItem UnitItem { get; }

        /// <summary>
        /// Marks a meta property to check the plausibility when content object get validated
        /// </summary>
        bool NeedsValidation { get; }
    }
    
    /// <summary>
    /// Customer independand configuration interface. This Interface supports configuration if a property value is valid.
    /// </summary>
    public interface IPropertyValueValidation
    {
        /// <summary>
        /// This method dectects, if a value is valid based on the MetaProperty PropertyValueValidation for BaseProperty localy loaded.
        /// </summary>
        /// <param name="value">The value to be validated</param>
        /// <param name="owner">The owner of the property to be validated or the owner of the property distributing the PropertyValueValidation.</param>
        /// <returns>true if successful</returns>
        bool ValidValue(Object value, IContentClass owner);

        /// <summary>
        /// Checks wheather the validating object is supported for a content object
        /// </summary>
        /// <param name="cyvivexContentObject"></param>
        /// <returns></returns>
        bool EnabledForContentObject(IContentClass cyvivexContentObject);

        /// <summary>
        /// This method dectects, if a value is valid based on the MetaProperty PropertyValueValidation for BaseProperty localy loaded.
        /// </summary>
        /// <param name="value">The value to be validated</param>
        /// <param name="owner">The owner of the property to be validated or the owner of the property distributing the PropertyValueValidation.</param>
        /// <returns>true if successful</returns>
        bool CheckValueWarning(Object value, IContentClass owner);
    }

    /// <summary>
    /// Type safe property value validation
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IPropertyValueValidation<T> : IPropertyValueValidation
    {
        /// <summary>
        /// This method determines the min or max value as defined by the IPropertyValueValidation implementation
        /// </summary>
        /// <param name="validationType">The limit type (max / min)</param>
        /// <param name="limit">Output param</param>
        /// <returns>True if a numeric limit was set.</returns>
        bool ValidationValue(ValidationValueType validationType, out T limit);

        /// <summary>
        /// This method determines the min or max value as defined by the IPropertyValueValidation implementation
        /// </summary>
        /// <param name="validationType">The limit type (max / min)</param>
        /// <param name="cyvivexContentObject">The content that should be validated</param>
        /// <param name="limit">Output param</param>
        /// <returns>True if a numeric limit was set.</returns>
        bool ValidationValue(ValidationValueType validationType, IContentClass cyvivexContentObject, out T limit);

        /// <summary>
        /// This method dectects, if a value is valid based on the MetaProperty PropertyValueValidation for BaseProperty localy loaded.
        /// </summary>
        /// <param name="value">The value to be validated</param>
        /// <param name="owner">The owner of the property to be validated or the owner of the property distributing the PropertyValueValidation.</param>
        /// <returns>true if successful</returns>
        bool ValidValue(T value, IContentClass owner);

        /// <summary>
        /// This method dectects, if a value is valid based on the MetaProperty PropertyValueValidation for BaseProperty localy loaded.
        /// </summary>
        /// <param name="value">The value to be validated</param>
        /// <param name="owner">The owner of the property to be validated or the owner of the property distributing the PropertyValueValidation.</param>
        /// <returns>true if successful. False of value is no validation value</returns>
        bool CheckValueWarning(T value, IContentClass owner);
    }
    
    /// <summary>
    /// Interface to item in selective lists
    /// </summary>
    public interface ISelectiveItem : IContentClass
    {
        /// <summary>
        /// The Value of this item.
        /// </summary>
        Object Value { get; }

        /// <summary>
        /// Getter for description property entry.
        /// </summary>
        /// <returns>Instance of IBaseProperty with property.data equals this.Description</returns>
        IBaseProperty GetDescriptionProperty();

        /// <summary>
        /// Getter for description metaproperty entry.
        /// </summary>
        /// <returns>Instance of IMetaProperty representing the the meta property entry.</returns>
        IMetaProperty GetDescriptionMetaProperty();
    }

    /// <summary>
    /// Interface to selective lists
    /// </summary>
    public interface ISelectiveList : IContentClass
    {
        /// <summary>
        /// The type of this registered list. See enum SelectiveListTypes
        /// </summary>
        int Type { get; }

        /// <summary>
        /// Fast and direct access to all items of selective list.<br/>
        /// Within one selective list all items have the same value type.
        /// </summary>
        /// <returns>An IEnumerable of ISelectiveItem implementing. From this interface the value type could be determined.</returns>
        List<ISelectiveItem> Items();

        /// <summary>
        /// Represents the data types of the items of this list.
        /// </summary>
        PropertyTypes ItemValueType { get; }
    }

    /// <summary>
    /// FOR CYVIVEX 2.6.0 INTERNAL USE ONLY! This interface is scheduled for depricating
    /// </summary>
    public interface ISystemMetaProperty : IMetaProperty
    {
        /// <summary>
        /// The content object that validates the property.
        /// </summary>
        IContentClass PoolPropertyValueValidationObject(IMetaClass metaClass);

        /// <summary>
        /// Description about the property
        /// </summary>
        String PoolDescription(IMetaClass metaClass);

        /// <summary>
        /// Internation description, can be null
        /// </summary>
        string[] PoolInternationalDescriptions(IMetaClass owner);
    
        /// <summary>
        /// Default value of non indexed properties and default value of index 0 of the first index array.
        /// </summary>
        String PoolDefaultValue(IMetaClass metaClass);

        /// <summary>
        /// Intial value of non indexed properties and default value of index 0 of the first index array.
        /// </summary>
        String PoolInitialValue(IMetaClass metaClass);

        /// <summary>
        /// Per-meta-class counterpart of OrderID. The same pooled meta property can carry a
        /// different order for each class that uses it.
        /// </summary>
        Int32 PoolOrderID(IMetaClass metaClass);
        

        /// <summary>
        /// Returns the default value of a distict index value in the FIRST index array
        /// </summary>
        /// <param name="metaClass"></param>
        /// <param name="index">The index</param>
        /// <returns>The value initalization string if index exists. String.Empty (If metaproperty type is primitive) If property is of a value type, which is a reference type (0..* indexed) null is returned.</returns>
        string PoolInitialIndexValue(IMetaClass metaClass, int index);

        /// <summary>
        /// Returns the default value of a distict index value in the FIRST index array
        /// </summary>
        /// <param name="metaClass"></param>
        /// <param name="index">The index</param>
        /// <returns>The value initalization string if index exists. String.Empty (If metaproperty type is primitive) If property is of a value type, which is a reference type (0..* indexed) null is returned.</returns>
        string PoolDefaultIndexValue(IMetaClass metaClass, int index);
    }
    

    /// <summary>
    /// Provides information about the client that has been connecting
    /// </summary>
    public interface IClientInformation
    {
        /// <summary>
        /// Retrives the kernel version of a CYVIVEX client
        /// </summary>
        /// <returns>The version number</returns>
        Version GetKernelVersion();

        /// <summary>
        /// Retrives the customizing version a client is based on.
        /// </summary>
        /// <returns>The version number</returns>
        Version GetCustomizingVersion();

        /// <summary>
        /// Retrives the name of the client as it has been supplied to CYVIVEX
        /// </summary>
        /// <returns></returns>
        string ClientName { get; }
    }

    /// <summary>
    /// Provides access to enviroment variables of an CYVIVEX Environment
    /// </summary>
    public interface IUBIKEnvironment
    {
        /// <summary>
        /// returns the version number of the CYVIVEX customizing
        /// </summary>
        string VersionNumber { get; }
        /// <summary>
        /// The deploy timestamp of the StateProcessor
        /// </summary>
        DateTime CreationTimeStamp { get; }
    }
    /// <summary>
    /// Contextual session informaion for an CYVIVEX client
    /// </summary>
    public interface IUBIKSession
    {
        /// <summary>
        /// The session's UID
        /// </summary>
        Guid UID { get; }
        /// <summary>
        /// The UID of the login, the session is performed for
        /// </summary>
        Guid? LoginID { get; }
        /// <summary>
        /// Hte UID of the satllite, the session is 
        /// </summary>
        Guid? SatelliteID { get; }
        /// <summary>
        /// Indicator is the session is running as an administrator
        /// NOTE: this feature is obsolete in CYVIVEX 2.36++
        /// </summary>
        bool AdminSession { get; }
    }

    /// <summary>
    /// Additional interface for CYVIVEX.Kernel.PublicSession
    /// Allows to set the extended version information of a CYVIVEX client (CYVIVEX V2.62++)
    /// </summary>
    public interface IUBIKSession_262
    {
        /// <summary>
        /// Sets extended version information of the client 
        /// </summary>
        /// <param name="osType">Platform</param>
        /// <param name="osVersionCode"></param>
        /// <param name="model">Optinal model information of client device model</param>
        /// <param name="manufacturer">Optinal information of manufacturer of client device</param>
        void SetAdditionalInformation(OSTypes osType, string osVersionCode, string model, string manufacturer);
    }

    /// <summary>
    /// Informative context class for online users
    /// </summary>
    public interface ICyvivexSessionInformation
    {
        /// <summary>
        /// The actual session
        /// </summary>
        IUBIKSession Session { get;}
        /// <summary>
        /// Application identifier of CYVIVEX client application
        /// </summary>
        string Application { get; }
        /// <summary>
        /// Context identifier of CYVIVEX client application
        /// </summary>
        string Context { get; }
        /// <summary>
        /// Provides the time of online
        /// </summary>
        DateTime? OnlineSince { get; }
        /// <summary>
        /// Returns the date related to the client pings
        /// </summary>
        DateTime? LastPing { get; }
        /// <summary>
        /// Contains the actual location of the session, if geodata was provided before.
        /// </summary>
        GeoInformation GeoData { get; }
        /// <summary>
        /// True if sessison is about to disconnect
        /// </summary>
        bool Disconnecting { get; }
        /// <summary>
        /// Provides extended information about the client
        /// </summary>
        IClientInformation ClientInformation { get; }
        /// <summary>
        /// Validity status of the session's token
        /// </summary>
        TokenValidity TokenValidity { get; }
    }


    /// <summary>
    /// Customer independend configuration interface. This Interface supports the possibility to configure different unit items.
    /// </summary>
    public interface IUnitItem : IContentClass
    {
        /// <summary>
        /// Represents the symbol. E.g. for 1.5KWh this is KWh.
        /// </summary>
        String Symbol { get; }
    }
}
