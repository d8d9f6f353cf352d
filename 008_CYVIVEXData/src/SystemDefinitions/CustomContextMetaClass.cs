using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom ACM context is a customization of a context in the ACM. It is not an aggregation node in the ACM tree and
  /// references the meta definition and provides settings for displaying and in- and export.
  /// </summary>
  public class CustomContextMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("14d140a4-167a-4191-b438-76a26f1613e2");

    /// <summary>
    /// The custom context's name
    /// </summary>
    private const string NAME = "CONTEXT";

    /// <summary>
    /// The custom context's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.ACM";

    /// <summary>
    /// The custom context's description.
    /// </summary>
    private const string DESCRIPTION = "Custom context objects";

    #endregion


    #region Constructors

    /// <summary>
    /// Shares the name CONTEXT with the system context class and is kept apart by the Custom.ACM
    /// namespace and UID.
    /// </summary>
    public CustomContextMetaClass(CYVIVEXEnvironment environment)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomContextMetaClass.NAME, CustomContextMetaClass.NAMESPACE, CustomContextMetaClass.DESCRIPTION);

      // The list is empty, so all properties come from the predefined context.
      CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
      this.DefineMetaProperties(metaProperties);
    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // Unlike the other custom classes, the parent is looked up from the environment instead of
        // passed in, so the predefined context must be registered first.
        return this.Environment.GetSystemMetaClass(SystemObjects.Predefined_ACM_CONTEXT);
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
  }//end class CustomContextMetaClass
}
