using System;
namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// 11 and 12 are unused; numbers are shared codes, so never reuse or renumber them.
    /// </summary>
    public enum PropertyTypes
    {
        Undefined = 0,
        Bool = 1,
        String = 2,
        Int = 3,
        Double = 4,
        DateTime = 5,
        Guid = 6,
        FileReference = 7,

        GeoData = 8,

        XML = 9,

        ByteStream = 10,

        Geography = 13,
        Signature = 14,
        Chart = 15,

        // Names of the content model's earlier revision (006); DEVICE is a type of its own.
        // Types only the clients know take codes from 200 up, clear of the codes the service sends (001: 16 and up).
        UNDEFINED = Undefined,
        YESNO = Bool,
        TEXT = String,
        INTEGER = Int,
        NUMERICAL = Double,
        DATE = DateTime,
        CHALLENGE = Guid,
        GUID = Guid,
        FILEREFERENCE = FileReference,
        GEODATA = GeoData,
        ICON21 = ByteStream,
        ICON32 = Signature,
        GEOGRAPHY = Geography,
        CHART = Chart,
        DEVICE = 200,

        // Name of the client library (013) for the icon type.
        Icon = ICON21,

        // Names the classification part (017) uses.
        Integer = Int,
        Document = FileReference,
        Test = Double,

        // Name the WinX classification part (024) gives lists of floating-point values.
        TFloat = Double,

        // Names the service proxies (010) switch on: Geo is the geo point; the file kinds are types of their own.
        Geo = GeoData,
        File = 201,
        Image = 202,
        FileWithThumbnail = 203,

        // Names the data provider (009) creates and copies properties by: the three png kinds and the chart.
        PngData = DEVICE,
        PngIcon = ICON21,
        LargePngData = ICON32,
        ChartData = Chart,

        // Names the WinX service proxies (019) switch on: the bool and the png icon; the link-like kinds are types of their own.
        Boolean = Bool,
        PNGIcon = PngIcon,
        Reference = 17,
        Link = 204,
        FileLink = 205,

        // Names the WinX data provider's content manager (020) creates properties by: Char is the text; Color is a type of its own.
        Char = String,
        Color = 206,

        // Names the web client (018) switches on.
        ptBool = Bool,
        ptText = String,
        ptInt = Int,
        ptDouble = Double,
        ptDate = DateTime,
        ptRef = Guid,
        type_boolean = Bool,
        type_string = String,
        type_integer = Int,
        type_double = Double,
        type_dateTime = DateTime,
        type_geoData = GeoData,
        type_guid = Guid
    }
}
