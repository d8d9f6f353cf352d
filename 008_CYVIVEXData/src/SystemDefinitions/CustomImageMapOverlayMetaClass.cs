using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom image map overlay is a customization of the file document meta class
  /// used as an overlay on image maps.
  /// </summary>
  public class CustomImageMapOverlayMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("FFEC09A5-D762-4E46-B26F-19092CEFFCAA");

    /// <summary>
    /// The image map overlay's name
    /// </summary>
    private const string NAME = "IMAGEMAPOVERLAY";

    /// <summary>
    /// The image map overlay's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Map";

    /// <summary>
    /// The image map overlay's description.
    /// </summary>
    private const string DESCRIPTION = "Custom image map overlay objects";

    /// <summary>
    /// The image map overlays's parent.
    /// </summary>
    private FileDocumentMetaClass _parent;

    #endregion

    #region Constructors

    /// <summary>
    /// The parent is the file document class, so overlays are file documents under their own
    /// Custom.Map name and UID.
    /// </summary>
    public CustomImageMapOverlayMetaClass(CYVIVEXEnvironment environment, FileDocumentMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomImageMapOverlayMetaClass.NAME, CustomImageMapOverlayMetaClass.NAMESPACE, CustomImageMapOverlayMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all properties come from the file document parent.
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
  }//end class CustomImageMapOverlayMetaClass
}
