namespace CYVIVEX.Kernel
{
  /// <summary>
  ///  Value compare mode: Do do not deak with compare mode in case of no defined value value.
  /// </summary>
  public enum ValueCompareModes
  {
    /// <summary>
    /// Values are 0 and 10, with nothing in between, so compare by member and not by order or
    /// count.
    /// </summary>
    DoNotCompareValue = 0,
    CompareValue = 10
  }
}
