/*
 * Ties a loaded assembly and one of its types to a direction code, giving the entry used when
 * scanning, saving and writing command files.
 */
using System;
using System.Reflection;

namespace CYVIVEX.Interface
{
public class InterfaceComponentAssembly: InterfaceComponent
{
	public InterfaceComponentAssembly()
	{

	}

	public InterfaceComponentAssembly(Assembly assembly, Type type, string direction)
	{
		InterfaceAssembly	= assembly;
		InterfaceClass		= type;
		Direction 			= direction;
	}

	public Assembly	InterfaceAssembly { get; set; }
	
	public Type		InterfaceClass { get; set; }

	/// <summary>
	/// Assembly display name, an underscore, then the type's full name; both properties must be set
	/// or this throws.
	/// </summary>
	public string InterfaceSignature
	{
		get { return InterfaceAssembly.ToString() + "_" + InterfaceClass.ToString(); }
	}
	
	/// <summary>
	/// Case-sensitive match against the single-letter code; a null Direction throws.
	/// </summary>
	public virtual bool InterfaceDirectionImport()
	{
		return (Direction.Equals("I"));
	}

	public virtual bool InterfaceDirectionExport()
	{
		return (Direction.Equals("E"));
	}

	/// <summary>
	/// Simple assembly name, or an empty string when no assembly is set.
	/// </summary>
	public override string ToString()
	{
		if(InterfaceAssembly != null) return InterfaceAssembly.GetName().Name;
		return "";
	}
}
}
