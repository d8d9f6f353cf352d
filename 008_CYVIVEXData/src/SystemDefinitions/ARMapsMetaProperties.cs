/*
 * Builds the map and point-of-interest meta property definitions: each property has a fixed Guid
 * field and a name constant, and DefineSystemMetaProperties passes these, with a value type and a
 * classification namespace, to SystemDesignMetaProperty.CreateSystemDesignMetaProperty. Each call
 * creates six new properties on a fresh list, gives each a description, and adds them in the order
 * width, z-level, location, rotation, geo, map icon. Five of the six sit in the map namespace;
 * only GEO uses the POI namespace.
 */
namespace CYVIVEX.Data.SystemDefinitions
{
  using CYVIVEX.Kernel;

  //-------------------------------------------------------------------
  public class ARMapsMetaProperties
  {
    //SYSTEM META PROPERTIES
    public static System.Guid PROPERTY_UID_WIDTH_METERS = System.Guid.Parse("55dd7e8a-9332-46c9-ae83-56cebf7603b8");
    public static System.Guid PROPERTY_UID_Z_LEVEL = System.Guid.Parse("aba5744d-ce22-4efc-9647-17845ac9fffc");
    public static System.Guid PROPERTY_UID_LOCATION = System.Guid.Parse("2846d249-df02-4838-9dde-105ba3469fe1");
    public static System.Guid PROPERTY_UID_ROTATION = System.Guid.Parse("cbebf798-380a-469a-8f0e-2b6d2aaccb99");

    public static System.Guid PROPERTY_UID_GEO = System.Guid.Parse("4a62ff4e-a836-4cfa-b1bf-ccc261c72d0f");

    public static System.Guid PROPERTY_UID_MAPICON = System.Guid.Parse("adbbb55b-aaaf-4156-9895-a2b7cbfa409d");

    //Constants
    public const string NS_CLASSIFICATIONS_MAP = "Classifications.Map";
    public const string NS_CLASSIFICATIONS_POI = "Classifications.POI";

    /// <summary>
    /// Each name constant is passed together with the Guid field of the same suffix in the create
    /// calls below, so the two form one property's definition and change as a pair.
    /// </summary>
    public const string PROPERTY_NAME_WIDTH_METERS = "WIDTH_METERS";
    public const string PROPERTY_NAME_Z_LEVEL = "Z_LEVEL";
    public const string PROPERTY_NAME_LOCATION = "LOCATION_CENTER";
    public const string PROPERTY_NAME_ROTATION = "ROTATION_CLOCKWISE_DEGREES";

    public const string PROPERTY_NAME_GEO = "GEO";

    public const string PROPERTY_NAME_MAPICON = "MAPICON";

    //System Meta Property Definitions
    public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
    {
      // A new list is built on every call, so callers never share one instance and the factory
      // runs again for each property.
      CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();

      MetaProperty property = null;

      property = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Double, PROPERTY_NAME_WIDTH_METERS, NS_CLASSIFICATIONS_MAP, PROPERTY_UID_WIDTH_METERS, false);
      property.Description = "Width (meter)";

      MetaProperty property2 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_Z_LEVEL, NS_CLASSIFICATIONS_MAP, PROPERTY_UID_Z_LEVEL, false);
      property2.Description = "Z-level";

      MetaProperty property3 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Coordinates, PROPERTY_NAME_LOCATION, NS_CLASSIFICATIONS_MAP, PROPERTY_UID_LOCATION, false);
      property3.Description = "Location center";

      MetaProperty property4 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Double, PROPERTY_NAME_ROTATION, NS_CLASSIFICATIONS_MAP, PROPERTY_UID_ROTATION, false);
      property4.Description = "Rotation (clockwise, in degrees)";

      // The four map layout properties are added only after all four have been created.
      metaProperties.Add(property);
      metaProperties.Add(property2);
      metaProperties.Add(property3);
      metaProperties.Add(property4);

      // GEO takes Coordinates values like LOCATION_CENTER, but it is filed under the POI namespace
      // instead of the map one.
      MetaProperty property5 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Coordinates, PROPERTY_NAME_GEO, NS_CLASSIFICATIONS_POI, PROPERTY_UID_GEO, false);
      property5.Description = "Coordinates";

      metaProperties.Add(property5);

      MetaProperty property6 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.ByteStream, PROPERTY_NAME_MAPICON, NS_CLASSIFICATIONS_MAP, PROPERTY_UID_MAPICON, false);
      // Unlike the other five, this ByteStream property also gets a ByteStreamType, which marks
      // its bytes as a PNG image.
      property6.ByteStreamType = ByteStreamTypes.PNGImage;
      property6.Description = "Map layer icon";

      metaProperties.Add(property6);
      
      return metaProperties;
    }
  }
}
