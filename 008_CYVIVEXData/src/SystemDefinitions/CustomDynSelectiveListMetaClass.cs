using CYVIVEX.Kernel;
using System.Collections.Generic;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom dynamic selective list is a customization of the dynamic selective list meta class.
  /// </summary>
  public class CustomDynSelectiveListMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("a775e6e0-3a3f-487c-82d1-b6760b5c76bf");

    /// <summary>
    /// The custom picking list's name
    /// </summary>
    private const string NAME = "CUSTOM_DYNAMIC_SELECTIVE_LIST";

    /// <summary>
    /// The custom picking list's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.List";

    /// <summary>
    /// The custom picking list's description.
    /// </summary>
    private const string DESCRIPTION = "Custom dynamic selective list";

    /// <summary>
    /// The picking list's parent.
    /// </summary>
    private DynSelectiveListMetaClass _parent;

    #endregion


    #region Constructors

    /// <summary>
    /// Shares the Custom.List namespace with the custom criterion class and is kept apart by name
    /// and UID.
    /// </summary>
    public CustomDynSelectiveListMetaClass(CYVIVEXEnvironment environment, DynSelectiveListMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomDynSelectiveListMetaClass.NAME, CustomDynSelectiveListMetaClass.NAMESPACE, CustomDynSelectiveListMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all list properties come from the parent.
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
  }//end class CustomDynSelectiveListMetaClass
}
