namespace CYVIVEX.WorkflowBase.Activities
{
	using System.Reflection;
	using System.Activities;
	using System.Activities.Statements;
	using System.Activities.Validation;
	using System.Activities.XamlIntegration;
	
	using Microsoft.VisualBasic.Activities;

	using CYVIVEX.Kernel;
	using CYVIVEX.WorkflowBase.Designers;
	using CYVIVEX.WorkflowBase.Attributes;
	using System.Security.Permissions;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;

	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using CYVIVEX.WorkflowBase;
	using CYVIVEX.WorkflowBase.Designers;
	using CYVIVEX.Compiler;
	
	/// <summary>
	/// Dispatch a debug message, depending on debug configuration
	/// </summary>
	[@Category("CYVIVEX ControlFlow")]
	[Designer(typeof(CYVIVEXDefaultActivityDesigner))]
	public class DebugMessage : NativeActivity<string>, IUBIKActivity
	{
		/// <summary>
		/// The BaseClass Instance
		/// </summary>
		/// <value>
		/// The BaseClass instance.
		/// </value>
		public InArgument<BaseClass> CYVIVEXObject { get; set; }
		
		/// <summary>
		/// The Text, which should be output
		/// </summary>
		/// <value>
		/// The text.
		/// </value>
		public InArgument<string> Text { get; set; }
		
		protected override void Execute(NativeActivityContext context)
		{
			var ubikobject = CYVIVEXObject.Get(context);
			var text = Text.Get(context);
			Debugger.Output(this, text);
			// The text is passed through as Result, so a following activity can reuse it whatever
			// the debug configuration did.
			Result.Set(context, text);
		}
	}
	
	/// <summary>
	/// Loads an import/export module from an assembly file, initializes it with Parameters, and
	/// starts whichever of import and export it implements.
	/// </summary>
	[@Category("CYVIVEX ControlFlow")]
	[Designer(typeof(CYVIVEXDefaultActivityDesigner))]
	public class InvokeInterface : NativeActivity<bool>, IUBIKActivity
	{
		/// <summary>
		/// The BaseClass instance for which the interface is invoked.
		/// </summary>
		/// <value>
		/// The BaseClass instance.
		/// </value>
		[RequiredArgument]
		public InArgument<BaseClass> CYVIVEXObject { get; set; }
		
		/// <summary>
		/// The file name of the assembly containing the interface
		/// </summary>
		[RequiredArgument]
		public InArgument<string> InterfaceFilename { get; set; }
		
		/// <summary>
		/// The type name of the interface, which should be invoked
		/// </summary>
		/// <value>
		/// The type name of the interface.
		/// </value>
		[RequiredArgument]
		public InArgument<string> ClassName { get; set; }
	
		public InArgument<System.Collections.Generic.Dictionary<string, string>> Parameters { get; set; }
		
		public OutArgument<CYVIVEX.Interface.IUBIKImport> ImportInterface { get; set; }
		public OutArgument<CYVIVEX.Interface.IUBIKExport> ExportInterface { get; set; }		
		
		protected override void Execute(NativeActivityContext context)
		{
			var result = false;
			
			var ubikobject = CYVIVEXObject.Get(context);
			var filename = InterfaceFilename.Get(context);
			var classname = ClassName.Get(context);
			var parameters = Parameters.Get<Dictionary<string, string>>(context);
			
			// LoadFrom resolves a relative path against the process's current directory.
			var asm = System.Reflection.Assembly.LoadFrom(filename);
			// ClassName must be namespace-qualified. An unknown name gives null, and
			// Activator.CreateInstance then throws ArgumentNullException. The type also needs a
			// public parameterless constructor.
			var iftype = asm.GetType(classname);
			// A type not derived from CYVIVEXInterfaceBase yields null, so nothing starts and
			// Result stays false.
			var iface = Activator.CreateInstance(iftype) as CYVIVEX.Interface.CYVIVEXInterfaceBase;
			
			if(iface != null)
			{
				// Init must precede IsInitialized. Parameters is null when unbound.
				iface.Init(parameters);
				
				if(iface.IsInitialized(ubikobject.Environment))
				{
					// True once initialized, even for a type that implements neither IUBIKImport
					// nor IUBIKExport.
					result = true;
				
					if(iface is CYVIVEX.Interface.IUBIKImport)
					{
						(iface as CYVIVEX.Interface.IUBIKImport).StartImport();
						ImportInterface.Set(context, iface as CYVIVEX.Interface.IUBIKImport);
					}
					
					// A type implementing both interfaces gets import started first, then export.
					// Both out arguments are then set to the same object.
					if(iface is CYVIVEX.Interface.IUBIKExport)
					{
						(iface as CYVIVEX.Interface.IUBIKExport).StartExport();
						ExportInterface.Set(context, iface as CYVIVEX.Interface.IUBIKExport);
					}
				}
			}
			
			Result.Set(context, result);
		}		
	}
}
