using CYVIVEX.Kernel;
using System.Collections.Generic;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom dynamic selective list criterion is a customization of the dynamic selective list criterion meta class.
  /// </summary>
  public class CustomDynSelectiveListCriterionMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("239140f0-e1a0-4831-bed1-15b77f8eaeda");

    /// <summary>
    /// The custom picking list criterion's name
    /// </summary>
    private const string NAME = "CUSTOM_DYNAMIC_SELECTIVE_LIST_CRITERION";

    /// <summary>
    /// The custom picking list criterion's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.List";

    /// <summary>
    /// The custom picking list criterion's description.
    /// </summary>
    private const string DESCRIPTION = "Custom dynamic selective list criterion";

    /// <summary>
    /// The picking list criterion's parent.
    /// </summary>
    private DynSelectiveListCriterionMetaClass _parent;

    #endregion


    #region Constructors

    /// <summary>
    /// The criterion parent is supplied by the caller and kept as is; Inheritance returns it
    /// unchanged.
    /// </summary>
    public CustomDynSelectiveListCriterionMetaClass(CYVIVEXEnvironment environment, DynSelectiveListCriterionMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomDynSelectiveListCriterionMetaClass.NAME, CustomDynSelectiveListCriterionMetaClass.NAMESPACE, CustomDynSelectiveListCriterionMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all criterion properties come from the parent.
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
  }//end class CustomDynSelectiveListCriterionMetaClass
}
