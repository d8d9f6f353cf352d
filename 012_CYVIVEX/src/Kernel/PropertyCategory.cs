namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Property categories.
  /// </summary>
  public enum PropertyCategory
  {
    /// <summary>
    /// System
    /// </summary>
    System = 0,

    /// <summary>
    /// Custom
    /// </summary>
    Custom = 1,

    /// <summary>
    /// Link
    /// </summary>
    Link = 2,

    /// <summary>
    /// Classification
    /// </summary>
    Classification = 7,

    /// <summary>
    /// General
    /// </summary>
    General = 8,

    /// <summary>
    /// Details
    /// </summary>
    Details = 9
  }
}
