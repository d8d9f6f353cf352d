using CYVIVEX.Kernel;
using System.Collections.Generic;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A ACM context is a context in the ACM. It is an end node in the ACM tree and
  /// references the meta definition and provides settings for displaying and in- and export.
  /// </summary>
  public class ContextMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("e499d90f-715d-4d5b-8eff-6ade89c3cda0");

    /// <summary>
    /// The context's name
    /// </summary>
    private const string NAME = "CONTEXT";

    /// <summary>
    /// The context's namespace.
    /// </summary>
    private const string NAMESPACE = "System.ACM";

    /// <summary>
    /// The context's description.
    /// </summary>
    private const string DESCRIPTION = "Context objects";

    #endregion


    #region Constructors

    /// <summary>
    /// Registers the ACM context class with its meta definition, date-time format, view, user
    /// group, persistent meta definition and inherit properties.
    /// </summary>
    public ContextMetaClass(CYVIVEXEnvironment environment)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(ContextMetaClass.NAME, ContextMetaClass.NAMESPACE, ContextMetaClass.DESCRIPTION);
      this.SetSystemObject(SystemObjects.Predefined_ACM_CONTEXT);

      this.DefineMetaProperties(new List<System.Guid>
      {
        ACMMetaProperties.PROPERTY_UID_METADEFINITION,
        MainSystemMetaProperties.PROPERTY_UID_DATETIMEFORMAT,
        ACMMetaProperties.PROPERTY_UID_VIEW,
        ACMMetaProperties.PROPERTY_UID_USERGROUPS,
        ACMMetaProperties.PROPERTY_UID_PERSISTENTMETADEFS,
        ACMMetaProperties.PROPERTY_UID_CONTEXT_INHERIT
      });

      // Sets the lower bound on each relation property; the view allows zero, the three meta
      // definition and user group relations use 1000 and the date-time format uses 10. The final
      // -1 is passed unchanged on every call.
      this.SetRelationPropertyValue(ACMMetaProperties.PROPERTY_UID_VIEW, SystemStrings.LOWER_BOUND, 0, -1);
      this.SetRelationPropertyValue(ACMMetaProperties.PROPERTY_UID_PERSISTENTMETADEFS, SystemStrings.LOWER_BOUND, 1000, -1);
      this.SetRelationPropertyValue(ACMMetaProperties.PROPERTY_UID_METADEFINITION, SystemStrings.LOWER_BOUND, 1000, -1);
      this.SetRelationPropertyValue(ACMMetaProperties.PROPERTY_UID_USERGROUPS, SystemStrings.LOWER_BOUND, 1000, -1);
      // The date-time format relation gets its own bound of 10, unlike the 1000 used for the three
      // relations above.
      this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_DATETIMEFORMAT, SystemStrings.LOWER_BOUND, 10, -1);
    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // Contexts always derive from the Structured system class.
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
        return MetaClassTypes.CLASSTYPE_PREDEFINED_ACM_CONTEXT;
      }
      // Writes are ignored so the class type stays fixed.
      set
      {
        //do nothing
      }
    }
    #endregion
  }//end class ContextMetaClass
}
