using CYVIVEX.Kernel;
using System.Collections.Generic;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// The meta class of code snippets, providing a short text, a menu category,
  /// a shortcut and the snippet itself.
  /// </summary>
  public class CodeSnippetMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("0217E76E-D39E-4D9C-9384-FBE3A93B4029");


    /// <summary>
    /// The code snippet's name
    /// </summary>
    private const string NAME = "CODE_SNIPPET";

    /// <summary>
    /// The code snippet's namespace.
    /// </summary>
    private const string NAMESPACE = "System.Main.Code";

    /// <summary>
    /// The code snippet's description.
    /// </summary>
    private const string DESCRIPTION = "Code Snippet";

    #endregion


    #region Constructors

    /// <summary>
    /// Registers the system class under the fixed UID with the snippet's short text, menu category,
    /// shortcut and snippet properties.
    /// </summary>
    public CodeSnippetMetaClass(CYVIVEXEnvironment environment)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CodeSnippetMetaClass.NAME, CodeSnippetMetaClass.NAMESPACE, CodeSnippetMetaClass.DESCRIPTION);
      this.DefineMetaProperties(new List<System.Guid>
      {
        CodeSnippetMetaProperties.PROPERTY_UID_SHORT_TEXT,
        CodeSnippetMetaProperties.PROPERTY_UID_MENU_CATEGORY,
        CodeSnippetMetaProperties.PROPERTY_UID_SHORTCUT,
        CodeSnippetMetaProperties.PROPERTY_UID_SNIPPET
      });
    }

    #endregion

    #region PROPERTY

    /// <summary>
    /// The parent class is looked up from the environment on every read, so it always resolves to
    /// the Structured system class and cannot be reassigned.
    /// </summary>
    public override MetaClass Inheritance
    {
      get
      {
        return this.Environment.GetSystemMetaClass(SystemObjects.Structured);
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
        return MetaClassTypes.CLASSTYPE_CODE_SNIPPET;
      }
      // Writes are silently ignored so the class type always stays CLASSTYPE_CODE_SNIPPET.
      set
      {
        //do nothing
      }
    }
    #endregion
  }//end class CodeSnippetMetaClass
}
