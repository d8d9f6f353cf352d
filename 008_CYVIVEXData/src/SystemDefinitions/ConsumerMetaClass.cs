using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// The meta class of consumer objects.
  /// </summary>
  public class ConsumerMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("5456ff20-3696-4799-be19-0e27a317ddfd");

    /// <summary>
    /// The consumer's name
    /// </summary>
    private const string NAME = "CONSUMER";

    /// <summary>
    /// The consumer's namespace.
    /// </summary>
    private const string NAMESPACE = "System.Main.User";

    /// <summary>
    /// The consumer's description.
    /// </summary>
    private const string DESCRIPTION = "Consumer objects";

    #endregion


    #region Constructors

    /// <summary>
    /// Registers the consumer class under the fixed UID and binds it to the predefined system
    /// consumer object.
    /// </summary>
    public ConsumerMetaClass(CYVIVEXEnvironment environment)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(ConsumerMetaClass.NAME, ConsumerMetaClass.NAMESPACE, ConsumerMetaClass.DESCRIPTION);
      this.SetSystemObject(SystemObjects.Predefined_SYSTEM_CONSUMER);

      // The list is empty, so the class defines no own properties beyond those inherited from
      // Structured.
      CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();

      this.DefineMetaProperties(metaProperties);

    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // Consumers always derive from the Structured system class.
        return this.Environment.GetSystemMetaClass(SystemObjects.Structured);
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
        return MetaClassTypes.CLASSTYPE_PREDEFINED_SYSTEM_CONSUMER;
      }
      // Writes are ignored so the class type stays fixed.
      set
      {
        //do nothing
      }
    }
    #endregion

    /// <summary>
    /// Instances of this class are materialized as Consumer objects.
    /// </summary>
    public override System.Type GetRuntimeType()
    {
      return typeof(Consumer);
    }

    /// <summary>
    /// The system runtime type matches the runtime type, so both resolve to Consumer.
    /// </summary>
    public override System.Type GetSystemRuntimeType()
    {
      return typeof(Consumer);
    }
  }//end class ConsumerMetaClass
}
