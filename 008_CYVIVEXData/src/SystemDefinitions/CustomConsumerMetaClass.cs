using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom consumer is a customization of the consumer meta class.
  /// </summary>
  public class CustomConsumerMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("0F273D2D-7410-4081-925D-E4C19BFDE896");


    /// <summary>
    /// The custom consumer's name
    /// </summary>
    private const string NAME = "CONSUMER";

    /// <summary>
    /// The custom consumer's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Main.User";

    /// <summary>
    /// The custom consumer's description.
    /// </summary>
    private const string DESCRIPTION = "Custom consumer objects";

    /// <summary>
    /// The custom consumer's parent.
    /// </summary>
    private ConsumerMetaClass _parent;

    #endregion


    #region Constructors

    /// <summary>
    /// Shares the name CONSUMER with the system consumer class; only the Custom.Main.User namespace
    /// and the UID tell them apart.
    /// </summary>
    public CustomConsumerMetaClass(CYVIVEXEnvironment environment, ConsumerMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomConsumerMetaClass.NAME, CustomConsumerMetaClass.NAMESPACE, CustomConsumerMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all properties come from the consumer parent.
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
  }//end class CustomConsumerMetaClass
}
