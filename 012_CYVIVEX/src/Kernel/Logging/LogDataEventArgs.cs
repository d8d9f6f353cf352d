using System;

namespace CYVIVEX.Kernel.Logging
{
  /// <summary>
  /// LogEventArgs for use with the LogEventHandler
  /// </summary>
  /// <typeparam name="T">LogInformation class which should be submitted to the eventArgs</typeparam>
  public class LogDataEventArgs<T> : EventArgs where T : LogInformation
  {
    /// <summary>
    /// Set only inside this assembly; subscribers read it.
    /// </summary>
    public T Data { get; internal set; }

  }
}
