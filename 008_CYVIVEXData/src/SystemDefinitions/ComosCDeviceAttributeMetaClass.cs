using CYVIVEX.Kernel;
using System.Collections.Generic;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// The meta class of Comos CDevice interface attributes, derived from the Comos interface attributes.
  /// </summary>
  public class ComosCDeviceAttributeMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("658f5be2-1ac6-4be8-94ca-733041949890");

    /// <summary>
    /// Comos interface attributes's name
    /// </summary>
    private const string NAME = "COMOS_CDEVICE_ATTRIBUTE";

    /// <summary>
    /// Comos interface attributes's namespace.
    /// </summary>
    private const string NAMESPACE = "System.Interface";

    /// <summary>
    /// Comos interface attributes's description.
    /// </summary>
    private const string DESCRIPTION = "Comos interface attributes";

    #endregion


    #region Constructors

    /// <summary>
    /// Registers the class with the template UID, class, system full name and classification
    /// properties, on top of what it inherits from the Comos attribute class.
    /// </summary>
    public ComosCDeviceAttributeMetaClass(CYVIVEXEnvironment environment)
    {
      this.InitUidAndEnvironment(UID, environment);
      // Shares namespace and description with the Comos attribute class; only the name and UID
      // tell the two apart.
      this.InitStrings(ComosCDeviceAttributeMetaClass.NAME, ComosCDeviceAttributeMetaClass.NAMESPACE, ComosCDeviceAttributeMetaClass.DESCRIPTION);
      this.DefineMetaProperties(new List<System.Guid>
        {
          ComosMetaProperties.PROPERTY_UID_TEMPLATE_UID,
          ComosMetaProperties.PROPERTY_UID_CLASS,
          ComosMetaProperties.PROPERTY_UID_SYSTEMFULLNAME,
          ComosMetaProperties.PROPERTY_UID_CLASSIFICATION
        });
    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // The parent is resolved through the predefined COMOS_ATTRIBUTE system object, so that
        // class must be registered in the environment before this getter is read.
        return this.Environment.GetSystemMetaClass(SystemObjects.Predefined_COMOS_ATTRIBUTE);
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }

    public override MetaClassTypes ClassType
    {
      get
      {
        // Reports the same class type as its parent Comos attribute class.
        return MetaClassTypes.CLASSTYPE_PREDEFINED_COMOS_ATTRIBUTE;
      }
      // Writes are ignored so the class type stays fixed.
      set
      {
        //do nothing
      }
    }
    #endregion
  }//end class ComosCDeviceAttributeMetaClass
}
