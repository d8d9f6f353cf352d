/*
 * Shared base for configured components: a direction code plus a parameter dictionary, created
 * once, that callers fill and command files write out.
 */
using System.Collections.Generic;

namespace CYVIVEX.Interface
{
public abstract class InterfaceComponent
{
	private Dictionary<string, string> m_Parameters;
	public InterfaceComponent()
	{
		m_Parameters 	= new Dictionary<string, string>();
	}
	public string Direction { get; set; }
	
	public Dictionary<string,string> InterfaceParameters
	{	
		get { return m_Parameters; }	
	}
}
}
