namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Index constraint value enumeration for MetaProperties.
  /// </summary>
  public enum PropertyIndexTypes
  {
    /// <summary>
    /// No index constraint definition.
    /// </summary>
    NoIndex = 0,

    /// <summary>
    /// Initializes a unique column index constraint definition.
    /// </summary>
    UniqueColumnIndex = 2,

    /// <summary>
    ///  Initializes a short column index constraint definition.
    /// </summary>
    ColumnIndex = 3
  }
}
