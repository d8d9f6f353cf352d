/*
 * Process-wide hub that turns log records into events: internal Fire methods wrap a LogInformation
 * in LogDataEventArgs and raise one of the public events for subscribers. Each Fire method first
 * checks the configured LogEventLevel against its own level, and raises nothing when no handler is
 * attached. Several levels share one event: fatal goes through OnErrorLog, and information and
 * verbose go through OnDebugLog. A handler of those events therefore cannot tell from the event
 * alone which Fire method raised it.
 */
using System;

namespace CYVIVEX.Kernel.Logging
{
  public class LogEventHandler
  {
    /// <summary>
    /// The single shared instance, created on the first call to Instance and then returned to every
    /// caller.
    /// </summary>
    private static LogEventHandler m_instance = null;

    /// <summary>
    /// Specifies the lowest event level, a LogEventHandler should be fired.
    /// E.g. if EventLevel is set to Warning, the OnDebugLog-Event would not be fired.
    /// </summary>
    public LogEventLevel LogEventLevel { get; set; } = LogEventLevel.Debug;

    /// <summary>
    /// Construction is reachable only through Instance, and this check makes any second
    /// construction throw once an instance exists.
    /// </summary>
    private LogEventHandler()
    {
      if (m_instance != null)
      {
        throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Returns the shared handler, creating it on first use, so subscriptions and the LogEventLevel
    /// set through it hold for every later caller.
    /// </summary>
    public static LogEventHandler Instance()
    {
      if (m_instance == null)
      {
        m_instance = new LogEventHandler();
      }

      return m_instance;
    }

    #region Eventhandlers

    public delegate void ExceptionEventhandler(object sender, LogDataEventArgs<ExceptionLogInformation> e);

    public delegate void WarningEventhandler(object sender, LogDataEventArgs<WarningLogInformation> e);

    public delegate void DebugEventhandler(object sender, LogDataEventArgs<DebugLogInformation> e);

    public delegate void BaseEventhandler(object sender, LogDataEventArgs<LogInformation> e);

    #endregion Eventhandlers

    #region Events

    public event ExceptionEventhandler OnErrorLog;

    public event WarningEventhandler OnWarningLog;

    public event DebugEventhandler OnDebugLog;

    public event BaseEventhandler OnSQLStatementLog;

    public event DebugEventhandler OnCustomizingLog;

    public event BaseEventhandler OnServiceLog;

    public event DebugEventhandler OnWorkflowLog;

    #endregion Events

    #region Fire-Methods

    internal virtual void FireErrorLog(object sender, ExceptionLogInformation info)
    {
      // The event is raised only when the configured LogEventLevel is less than or equal to Error,
      // so setting the level above Error silences it. Every Fire method below uses the same guard
      // with its own level.
      if (this.LogEventLevel <= LogEventLevel.Error)
      {
        // With no subscriber, nothing is raised and no args object is built.
        if (OnErrorLog != null)
        {
          LogDataEventArgs<ExceptionLogInformation> args = new LogDataEventArgs<ExceptionLogInformation>() { Data = info };
          OnErrorLog(sender, args);
        }
      }
    }

    internal virtual void FireFatalLog(object sender, ExceptionLogInformation info)
    {
      if (this.LogEventLevel <= LogEventLevel.Fatal)
      {
        // Fatal records use the error event; only the level check differs from FireErrorLog.
        if (OnErrorLog != null)
        {
          LogDataEventArgs<ExceptionLogInformation> args = new LogDataEventArgs<ExceptionLogInformation>() { Data = info };
          OnErrorLog(sender, args);
        }
      }
    }

    internal virtual void FireWarningLog(object sender, WarningLogInformation info)
    {
      if (this.LogEventLevel <= LogEventLevel.Warning)
      {
        if (OnWarningLog != null)
        {
          LogDataEventArgs<WarningLogInformation> args = new LogDataEventArgs<WarningLogInformation>() { Data = info };
          OnWarningLog(sender, args);
        }
      }
    }

    internal virtual void FireDebugLog(object sender, DebugLogInformation info)
    {
      if (this.LogEventLevel <= LogEventLevel.Debug)
      {
        if (OnDebugLog != null)
        {
          LogDataEventArgs<DebugLogInformation> args = new LogDataEventArgs<DebugLogInformation>() { Data = info };
          OnDebugLog(sender, args);
        }
      }
    }

    internal virtual void FireInformationLog(object sender, DebugLogInformation info)
    {
      if (this.LogEventLevel <= LogEventLevel.Info)
      {
        // Information records are raised on OnDebugLog, gated at Info rather than Debug.
        if (OnDebugLog != null)
        {
          LogDataEventArgs<DebugLogInformation> args = new LogDataEventArgs<DebugLogInformation>() { Data = info };
          OnDebugLog(sender, args);
        }
      }
    }

    internal virtual void FireSQLStatementLog(object sender, LogInformation info)
    {
      // SQL statement, customizing, service and workflow records each have their own event but
      // share this Info gate.
      if (this.LogEventLevel <= LogEventLevel.Info)
      {
        if (OnSQLStatementLog != null)
        {
          LogDataEventArgs<LogInformation> args = new LogDataEventArgs<LogInformation>() { Data = info };
          OnSQLStatementLog(sender, args);
        }
      }
    }

    internal virtual void FireVerboseLog(object sender, DebugLogInformation info)
    {
      if (this.LogEventLevel <= LogEventLevel.Verbose)
      {
        // Verbose records also go to OnDebugLog, under the Verbose gate.
        if (OnDebugLog != null)
        {
          LogDataEventArgs<DebugLogInformation> args = new LogDataEventArgs<DebugLogInformation>() { Data = info };
          OnDebugLog(sender, args);
        }
      }
    }

    internal virtual void FireCustomizingLog(object sender, DebugLogInformation info)
    {
      if (this.LogEventLevel <= LogEventLevel.Info)
      {
        if (OnCustomizingLog != null)
        {
          // The customizing and workflow events carry DebugLogInformation, while the SQL and
          // service events take plain LogInformation.
          LogDataEventArgs<DebugLogInformation> args = new LogDataEventArgs<DebugLogInformation>() { Data = info };
          OnCustomizingLog(sender, args);
        }
      }
    }

    internal virtual void FireServiceLog(object sender, LogInformation info)
    {
      if (this.LogEventLevel <= LogEventLevel.Info)
      {
        if (OnServiceLog != null)
        {
          LogDataEventArgs<LogInformation> args = new LogDataEventArgs<LogInformation>() { Data = info };
          OnServiceLog(sender, args);
        }
      }
    }

    internal virtual void FireWorkflowLog(object sender, DebugLogInformation info)
    {
      if (this.LogEventLevel <= LogEventLevel.Info)
      {
        if (OnWorkflowLog != null)
        {
          LogDataEventArgs<DebugLogInformation> args = new LogDataEventArgs<DebugLogInformation>() { Data = info };
          OnWorkflowLog(sender, args);
        }
      }
    }

    #endregion Fire-Methods
  }
}
