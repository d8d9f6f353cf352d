namespace CYVIVEX.Kernel
{
  /// <summary>
  /// No explicit numbers follow Standard, so MinNormMax is 1 and MinMax is 2; inserting a member
  /// between them shifts the later values.
  /// </summary>
  public enum ValueTypes
  {
    /// <summary>
    /// Standard type without further action.
    /// </summary>
    Standard = 0,

    /// <summary>
    /// A single value with nom, min and max informaion.
    /// </summary>
    MinNormMax,

    /// <summary>
    /// The value domain is defined by the mininum and maximum information only.
    /// </summary>
    MinMax
  }
}
