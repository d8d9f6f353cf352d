using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom ACM application is a customization of an application in the ACM.
  /// </summary>
  public class CustomApplicationMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("1f629a84-6f76-42e0-b7f5-3424abdfc2a8");

    /// <summary>
    /// The custom application's name
    /// </summary>
    private const string NAME = "APPLICATION";

    /// <summary>
    /// The custom application's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.ACM";

    /// <summary>
    /// The custom application's description.
    /// </summary>
    private const string DESCRIPTION = "Custom application objects";

    #endregion


    #region Constructors

    /// <summary>
    /// Registers the custom application class, adding no properties of its own.
    /// </summary>
    public CustomApplicationMetaClass(CYVIVEXEnvironment environment)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomApplicationMetaClass.NAME, CustomApplicationMetaClass.NAMESPACE, CustomApplicationMetaClass.DESCRIPTION);

      // The list is empty, so all properties come from the predefined ACM application class.
      CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
      this.DefineMetaProperties(metaProperties);
    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // The parent is resolved through the predefined ACM application system object, which must
        // be registered before this is read.
        return this.Environment.GetSystemMetaClass(SystemObjects.Predefined_ACM_APPLICATION);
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
        // Writes are ignored so the class type stays instance completion.
        return MetaClassTypes.CLASSTYPE_META_INSTANCE_COMPLETION;
      }
      set
      {
        //do nothing
      }
    }
    #endregion
  }//end class CustomApplicationMetaClass
}
