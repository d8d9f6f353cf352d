/*
 * Payload raised by LoggingHub; MethodName stays null when the Log overload without a method name
 * is used.
 */
using System;

namespace CYVIVEX.Kernel.Logging
{
	public class LoggingServiceEventArgs : EventArgs
	{
		public string Message { get; set; }

		public LogLevel LogLevel { get; set; }

		public string MethodName { get; set; }
	}
}
