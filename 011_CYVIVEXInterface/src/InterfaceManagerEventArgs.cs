/*
 * Event payloads for the manager's notifications: a common base, an action record of which
 * component did what, an error message with its source, and an exception snapshot. The exception
 * variant copies strings out of the exception, keeping only the first inner exception's message,
 * and InnerMessage stays null when there is no inner exception.
 */
using System;

namespace CYVIVEX.Interface
{
public class InterfaceManagerEventArgs: EventArgs
{
	public InterfaceManagerEventArgs()
	{
		
	}
}

public class InterfaceManagerActionEventArgs: InterfaceManagerEventArgs
{
	public string	Component;
	public string	Action;	
	
	public InterfaceManagerActionEventArgs()
	{
		
	}
	
	public InterfaceManagerActionEventArgs(string component, string action): base()
	{
		Component	= component;
		Action		= action;
	}
}

public class InterfaceManagerErrorEventArgs: InterfaceManagerEventArgs
{
	public string Message;
	public string Source;

	public InterfaceManagerErrorEventArgs(string message, string source)
	{
		Message = message;
		Source = source;
	}
}

public class InterfaceManagerExceptionEventArgs: InterfaceManagerEventArgs
{
	public string	Message;
	public string	InnerMessage;
	public string	StackTrace;
	public string	Source;
	
	public InterfaceManagerExceptionEventArgs(Exception ex)
	{
		Message		= ex.Message;
		if(ex.InnerException != null) InnerMessage	= ex.InnerException.Message;
		StackTrace	= ex.StackTrace;
		Source		= ex.Source;
	}
}
}
