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
    ColumnIndex = 3,

    /// <summary>
    /// Names the data layer (008) uses for the members above.
    /// </summary>
    NONE = NoIndex,
    None = NoIndex,
    noIndex = NoIndex,
    Unique = UniqueColumnIndex,
    unique = UniqueColumnIndex,
    Index = ColumnIndex,
    notUnique = ColumnIndex,
    IndexedAllowDuplicates = ColumnIndex,
    NonStatic_Exact = ColumnIndex,
    SortableIndex = ColumnIndex,
    FullIndexing = ColumnIndex,
    FullText = ColumnIndex,
    TreeIndexed = ColumnIndex,
    IsReferedObjectID = ColumnIndex,
    StringAndReference = ColumnIndex
  }
}
