using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom delete configuration is a customization of the delete configuration meta class.
  /// </summary>
  public class CustomDeleteConfigurationMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("6C73B677-B167-472D-9F4F-253309018A4F");

    /// <summary>
    /// The custom delete configuration's name
    /// </summary>
    private const string NAME = "DELETE_CONFIGURATION";

    /// <summary>
    /// The custom delete configuration's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Main";

    /// <summary>
    /// The custom delete configuration's description.
    /// </summary>
    private const string DESCRIPTION = "Delete Configuration";

    /// <summary>
    /// The custom delete configuration's parent.
    /// </summary>
    private DeleteConfigurationMetaClass m_parent;

    #endregion


    #region Constructors

    /// <summary>
    /// The delete configuration parent is supplied by the caller and returned unchanged by
    /// Inheritance.
    /// </summary>
    public CustomDeleteConfigurationMetaClass(CYVIVEXEnvironment environment, DeleteConfigurationMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomDeleteConfigurationMetaClass.NAME, CustomDeleteConfigurationMetaClass.NAMESPACE, CustomDeleteConfigurationMetaClass.DESCRIPTION);
      this.m_parent = parent;

      // The list is empty, so all properties come from the delete configuration parent.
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
        return m_parent;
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
  }//end class CustomDeleteConfigurationMetaClass
}
