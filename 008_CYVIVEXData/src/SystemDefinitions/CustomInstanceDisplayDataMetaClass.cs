using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom display data is a customized display data for a specified active ACM scope.
  /// It defines the customization of the instance.
  /// </summary>
  public class CustomInstanceDisplayDataMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("9916B493-57A3-4ED2-B678-684A09E9090E");

    /// <summary>
    /// The display data's name
    /// </summary>
    private const string NAME = "DISPLAYDATAINSTANCE";

    /// <summary>
    /// The display data's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Display";

    /// <summary>
    /// The display data's description.
    /// </summary>
    private const string DESCRIPTION = "Custom display data for instances";

    /// <summary>
    /// The display data's parent.
    /// </summary>
    private InstanceDisplayDataMetaClass _parent;

    #endregion


    #region Constructors

    /// <summary>
    /// The instance display data parent is supplied by the caller and returned unchanged by
    /// Inheritance.
    /// </summary>
    public CustomInstanceDisplayDataMetaClass(CYVIVEXEnvironment environment, InstanceDisplayDataMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomInstanceDisplayDataMetaClass.NAME, CustomInstanceDisplayDataMetaClass.NAMESPACE, CustomInstanceDisplayDataMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all display properties come from the parent.
      CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
      this.DefineMetaProperties(metaProperties);
    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // Returns the parent given to the constructor, including null.
        return _parent;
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
  }//end class CustomInstanceDisplayDataMetaClass
}
