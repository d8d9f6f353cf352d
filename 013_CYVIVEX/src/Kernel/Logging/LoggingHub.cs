/*
 * Static publish point for log messages: each Log overload either wraps its arguments in
 * LoggingServiceEventArgs or forwards the given args, then raises LogMessage to every subscriber.
 * With no subscribers the message is dropped.
 */
using System;

namespace CYVIVEX.Kernel.Logging
{
	public static class LoggingHub
	{
		public delegate void LoggingServiceHandler (object sender, EventArgs e);

		public static event LoggingServiceHandler LogMessage;

		public static void Log(object sender, string method, string message, LogLevel level)
		{
			OnLogMessage(sender, new LoggingServiceEventArgs () { 
				LogLevel = level,
				MethodName = method, 
				Message = message
			});
		}

		public static void Log(object sender, string message, LogLevel level)
		{
			OnLogMessage(sender, new LoggingServiceEventArgs () { 
				LogLevel = level,
				Message = message
			});
		}

		public static void Log(object sender, EventArgs e)
		{
			OnLogMessage(sender, e);
		}

		static void OnLogMessage(object sender, EventArgs e)
		{
			if (LogMessage != null)
			{
				LogMessage (sender, e);
			}
		}
	}
}
