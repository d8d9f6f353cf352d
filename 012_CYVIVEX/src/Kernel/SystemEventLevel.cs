namespace CYVIVEX.Kernel
{
  /// <summary>
  /// The different level levels for loggconfigured log system events.
  /// </summary>
  public enum SystemEventLevel
  {
    /// <summary>
    /// Levels increase with severity, so a filter that takes everything at or above a level can
    /// compare the numbers.
    /// </summary>
    Undefined = 0,
    Information = 1,
    Warning = 2,
    Error = 3
  }
}
