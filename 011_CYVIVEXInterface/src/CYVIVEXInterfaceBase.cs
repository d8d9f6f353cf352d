/*
 * Defines the abstract contract an interface implementation must fill in: connection, live-mode
 * and record-lifetime settings, plus initialization from key/value parameters, an initialized
 * check against an environment, and cleanup.
 */
using System.Collections.Generic;
using System.Security;

using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
public abstract class CYVIVEXInterfaceBase
{
	protected CYVIVEXInterfaceBase()
	{
	}
	
	#region CYVIVEX Interface properties	
	public abstract string	ConnectString { get; }
	public abstract bool	LiveMode { get; }
	public abstract int		RecordLifeTime { get; }
	#endregion
	
	#region CYVIVEX Interface methods
	public abstract	void Init(Dictionary<string, string> parameters);
	public abstract	bool IsInitialized(CYVIVEXEnvironment CYVIVEXEnvironment);
	public abstract	void CleanUp();
	#endregion

	/// <summary>
	/// Defaults to false; a subclass overrides it to report true.
	/// </summary>
	public virtual bool InitCustomizing
	{
		get{ return false; }
	}
}
}
