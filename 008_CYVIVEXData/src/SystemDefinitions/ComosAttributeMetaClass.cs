using CYVIVEX.Kernel;
using System.Collections.Generic;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// The meta class of Comos interface attributes, providing the Comos UID and name.
  /// </summary>
  public class ComosAttributeMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("d9e44912-b593-4a31-b809-44ea37317283");

    /// <summary>
    /// Comos interface attributes's name
    /// </summary>
    private const string NAME = "COMOS_ATTRIBUTE";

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
    /// Registers the class under the fixed UID and binds it to the predefined COMOS_ATTRIBUTE
    /// system object, with the Comos UID and Comos name properties.
    /// </summary>
    public ComosAttributeMetaClass(CYVIVEXEnvironment environment)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(ComosAttributeMetaClass.NAME, ComosAttributeMetaClass.NAMESPACE, ComosAttributeMetaClass.DESCRIPTION);
      // Binding the system object lets other classes resolve this one via GetSystemMetaClass, as
      // the CDevice attribute class does for its parent.
      this.SetSystemObject(SystemObjects.Predefined_COMOS_ATTRIBUTE);

      this.DefineMetaProperties(new List<System.Guid>
      {
        ComosMetaProperties.PROPERTY_UID_COMOS_UID,
        ComosMetaProperties.PROPERTY_UID_COMOS_NAME
      });
    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // Comos attributes always derive from the predefined interface attribute class.
        return this.Environment.GetSystemMetaClass(SystemObjects.Predefined_INTERFACE_ATTRIBUTE);
      }
      set
      {
        // The parent is fixed by the class definition; assigning a different inheritance is
        // rejected.
        throw new System.NotSupportedException();
      }
    }

    public override MetaClassTypes ClassType
    {
      get
      {
        return MetaClassTypes.CLASSTYPE_PREDEFINED_COMOS_ATTRIBUTE;
      }
      // Writes are ignored so the class type stays fixed.
      set
      {
        //do nothing
      }
    }
    #endregion
  }//end class ComosAttributeMetaClass
}
