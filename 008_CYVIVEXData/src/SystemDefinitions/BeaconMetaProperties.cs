/*
 * Builds the beacon meta property definitions, all under the System.Geo namespace: each has a
 * fixed Guid field and a name constant, which DefineSystemMetaProperties passes with a value type
 * to SystemDesignMetaProperty.CreateSystemDesignMetaProperty. Each call creates eight properties,
 * gives each a description, and adds them to a fresh list only after all are built, in the order
 * they were created. Seven hold plain text, integer or double values; the last is a reference
 * property, indexed by the referred object's ID and tied to the reference-location definition from
 * SystemDefinitions_V400.
 */
namespace CYVIVEX.Data.SystemDefinitions
{
  using CYVIVEX.Kernel;

  //-------------------------------------------------------------------
  public class BeaconMetaProperties
  {
    //SYSTEM META PROPERTIES
    public static System.Guid PROPERTY_UID_UUID = System.Guid.Parse("da608268-c010-48e8-8010-d3e22cd4a633");
    public static System.Guid PROPERTY_UID_TRANS_POWER = System.Guid.Parse("742838d8-9491-4dc9-89fc-6b3ee557f024");
    public static System.Guid PROPERTY_UID_PROPAGATION_FACTOR = System.Guid.Parse("7450d820-57cb-42ec-b5d4-27fbec14d4ae");
    public static System.Guid PROPERTY_UID_MAJOR = System.Guid.Parse("bfea9949-03ca-4379-abfe-1f858bdbb180");
    public static System.Guid PROPERTY_UID_MINOR = System.Guid.Parse("57e8c08d-7cb7-42b4-85f9-94120bbf446f");
    public static System.Guid PROPERTY_UID_PROXIMITY_DISTANCE = System.Guid.Parse("05c74d4a-a22b-43af-b060-8aaee1983c67");
    public static System.Guid PROPERTY_UID_ORIENTATION = System.Guid.Parse("44c91ded-863d-4471-9573-d61966257842");
    public static System.Guid PROPERTY_UID_REFERENCE_LOCATION = System.Guid.Parse("a4e68430-608f-4241-9512-8789275f6bf8");

    //Constants
    public const string NS_SYSTEM_GEO = "System.Geo";
    /// <summary>
    /// Name constants pair with the Guid fields of the same suffix in the create calls below;
    /// NS_SYSTEM_GEO is the namespace every one of them uses.
    /// </summary>
    public const string PROPERTY_NAME_UUID = "UUID";
    public const string PROPERTY_NAME_TRANS_POWER = "TRANS_POWER";
    public const string PROPERTY_NAME_PROPAGATION_FACTOR = "PROPAGATION_FACTOR";
    public const string PROPERTY_NAME_MAJOR = "MAJOR";
    public const string PROPERTY_NAME_MINOR = "MINOR";
    public const string PROPERTY_NAME_PROXIMITY_DISTANCE = "PROXIMITY_DISTANCE";
    public const string PROPERTY_NAME_ORIENTATION = "ORIENTATION";
    public const string PROPERTY_NAME_REFERENCE_LOCATION = "REFERENCE_LOCATION";

    //System Meta Property Definitions
    public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
    {
      // A new list is built on every call, so callers never share one instance.
      CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();

      MetaProperty property = null;

      // The beacon UUID is kept as a Text value.
      property = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Text, PROPERTY_NAME_UUID, NS_SYSTEM_GEO, PROPERTY_UID_UUID, false);
      property.Description = "Beacon UUID";

      // Trans power, major and minor are Integer properties, while propagation factor, distance
      // and orientation are Double.
      MetaProperty property2 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_TRANS_POWER, NS_SYSTEM_GEO, PROPERTY_UID_TRANS_POWER, false);
      property2.Description = "Beacon Trans Power";

      MetaProperty property3 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Double, PROPERTY_NAME_PROPAGATION_FACTOR, NS_SYSTEM_GEO, PROPERTY_UID_PROPAGATION_FACTOR, false);
      property3.Description = "Beacon Propagation factor";

      MetaProperty property4 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_MAJOR, NS_SYSTEM_GEO, PROPERTY_UID_MAJOR, false);
      property4.Description = "Beacon Major";

      MetaProperty property5 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Integer, PROPERTY_NAME_MINOR, NS_SYSTEM_GEO, PROPERTY_UID_MINOR, false);
      property5.Description = "Beacon Minor";

      MetaProperty property6 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Double, PROPERTY_NAME_PROXIMITY_DISTANCE, NS_SYSTEM_GEO, PROPERTY_UID_PROXIMITY_DISTANCE, false);
      property6.Description = "Distance";

      MetaProperty property7 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Double, PROPERTY_NAME_ORIENTATION, NS_SYSTEM_GEO, PROPERTY_UID_ORIENTATION, false);
      property7.Description = "Orientation";

      // Held as SystemDesignMetaProperty instead of MetaProperty, so IndexType and
      // SetMetaReferenceID are set through that type.
      SystemDesignMetaProperty property8 = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_REFERENCE_LOCATION, NS_SYSTEM_GEO, PROPERTY_UID_REFERENCE_LOCATION, false);
      // The property is indexed by the ID of the object it refers to.
      property8.IndexType = PropertyIndexTypes.IsReferedObjectID;
      property8.Description = "Reference location";
      // Links this reference property to the reference-location definition through its Guid.
      property8.SetMetaReferenceID(SystemDefinitions_V400.REF_REFERENCE_LOCATION_GUID);

      // The eight Add calls follow creation order, so the reference property comes last in the
      // returned list.
      metaProperties.Add(property);
      metaProperties.Add(property2);
      metaProperties.Add(property3);
      metaProperties.Add(property4);
      metaProperties.Add(property5);
      metaProperties.Add(property6);
      metaProperties.Add(property7);
      metaProperties.Add(property8);

      return metaProperties;
    }
  }
}
