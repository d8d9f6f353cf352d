/*
 * Discovers, saves and reloads the import and export interface types and workflows the host runs.
 * Prefixed assemblies under the Interfaces directory are scanned by reflection into
 * InterfaceComponentAssembly entries. SaveConfiguration writes those, plus workflows and folders,
 * to Interfaces.xml, and the Get methods read that file back, each picking out one kind of entry.
 * CreateCommandFile writes a single component and its parameters to a separate XML file. Progress
 * and most failures are reported through ActionEvent and ExceptionEvent instead of return values,
 * so subscribe before calling.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Xml;

namespace CYVIVEX.Interface
{
public class InterfaceManager
{
	#region constants
	/// <summary>
	/// Command file extensions; the console variant is a compound extension that also ends in
	/// .command.
	/// </summary>
	public const string IF_COMMANDFILE_EXTENSION			= ".command";
	public const string IF_COMMANDFILE_PROCESSED_EXTENSION	= ".processed";
    public const string IF_UBIKCONSOLE_EXTENSION			= ".json.command";

	/// <summary>
	/// Joined with the *.dll pattern, so only files named like CYVIVEX.Interface.Something.dll are
	/// scanned.
	/// </summary>
	private const string IF_PREFIX				= "CYVIVEX.Interface.";
	private const string IF_DIRECTORY			= "Interfaces";
	private const string IF_MANAGER_CONFIGFILE	= "Interfaces.xml";
	private const string IF_EXTENSIONPATTERN	= "*.dll";

	/// <summary>
	/// Codes stored in the Direction attribute and compared case-sensitively by
	/// InterfaceComponentAssembly.
	/// </summary>
	public const string IF_DIRECTION_IMPORT		= "I";
	public const string IF_DIRECTION_EXPORT		= "E";
	public const string IF_DIRECTION_WORKFLOW	= "W";

	/// <summary>
	/// Element and attribute names shared by the config file and command files; the readers match
	/// these exact strings.
	/// </summary>
	public const string IF_ELEMENT_IF_MANAGER		= "InterfaceManager";
	public const string IF_ELEMENT_IF_COMMANDS		= "Commands";
	public const string IF_ELEMENT_ALLINTERFACES	= "Interfaces";
	public const string IF_ELEMENT_INTERFACE		= "Interface";
	public const string IF_ELEMENT_WORKFLOW			= "Workflow";
	public const string IF_ELEMENT_ALLFOLDERS		= "Folders";
	public const string IF_ELEMENT_FOLDER			= "Folder";
	public const string IF_ELEMENT_PARAMETER	= "Parameter";

	public const string IF_ATTR_FULLNAME		= "FullName";
	public const string IF_ATTR_CLASS			= "Class";
	public const string IF_ATTR_FILE			= "File";
	public const string IF_ATTR_DIRECTION		= "Direction";
	public const string IF_ATTR_NAME			= "Name";
	public const string IF_ATTR_UID				= "UID";
	public const string IF_ATTR_ASYNC			= "Async";
	public const string IF_ATTR_KEY				= "Key";
	public const string IF_ATTR_VALUE			= "Value";

	/// <summary>
	/// Well-known parameter keys, each paired with an empty default value.
	/// </summary>
	public static readonly KeyValuePair<string,string> DEFAULT_PARAM_SERVER				= new KeyValuePair<string, string>("Server", "");
	public static readonly KeyValuePair<string,string> DEFAULT_PARAM_INSTANCE			= new KeyValuePair<string, string>("InitialCatalog", "");
	public static readonly KeyValuePair<string,string> DEFAULT_PARAM_USER				= new KeyValuePair<string, string>("UserID", "");
	public static readonly KeyValuePair<string,string> DEFAULT_PARAM_PASSWORD			= new KeyValuePair<string, string>("Password", "");
	public static readonly KeyValuePair<string,string> DEFAULT_PARAM_RECORDLIFETIME		= new KeyValuePair<string, string>("RecordLifeTime", "");
	#endregion

	#region event handler
	/// <summary>
	/// All three use one delegate, so handlers receive the base args type and cast to the action,
	/// error or exception subtype.
	/// </summary>
	public event InterfaceManagerEventHandler ActionEvent;
	public event InterfaceManagerEventHandler ErrorEvent;
	public event InterfaceManagerEventHandler ExceptionEvent;
	#endregion

	/// <summary>
	/// Recursively scans the config directory for prefixed assemblies and appends one entry per
	/// type assignable to IUBIKExport or IUBIKImport; a type implementing both is added twice, once
	/// per direction. The list is appended to, never cleared, and true means this call found at
	/// least one matching type. A file that fails to load or list its types is reported via
	/// ExceptionEvent and scanning moves on to the next file.
	/// </summary>
	public	bool GetAllInterfaces(ref List<InterfaceComponentAssembly> interfaces)
	{
		bool bFileFound = false;

		// Fetch all interface assemblies in the configuration directory
		string[] rgExportImports = Directory.GetFiles(CurrentConfigDirectory, IF_PREFIX + IF_EXTENSIONPATTERN, SearchOption.AllDirectories);

		OnActionEvent(new InterfaceManagerActionEventArgs(CurrentConfigDirectory, rgExportImports.Length.ToString() + " valid assemblies found"));
		
		// Iterate through all valid filenames
		foreach(string strFile in rgExportImports)
		{
			try
			{
				Assembly objAssembly = Assembly.LoadFrom(strFile);
				// GetTypes throws ReflectionTypeLoadException when some types cannot be loaded,
				// and then no type from this file is added.
				Type[]  rgtTypes = objAssembly.GetTypes();

				// Check whether the types are valid exports or imports ...
				foreach(Type objType in rgtTypes)
				{
					// IsAssignableFrom is also true for the interface type itself and for abstract
					// classes implementing it, so those match as well.
					if(typeof(IUBIKExport).IsAssignableFrom(objType))
					{
						interfaces.Add(new InterfaceComponentAssembly(objAssembly, objType, IF_DIRECTION_EXPORT));
						OnActionEvent(new InterfaceManagerActionEventArgs(objAssembly.ToString(), objType.ToString() + " added to possible exports"));
						bFileFound = true;
					}
					
					if(typeof(IUBIKImport).IsAssignableFrom(objType))
					{
						interfaces.Add(new InterfaceComponentAssembly(objAssembly, objType, IF_DIRECTION_IMPORT));
						OnActionEvent(new InterfaceManagerActionEventArgs(objAssembly.ToString(), objType.ToString() + " added to possible imports"));
						bFileFound = true;
					}
				}
			}
			catch (ReflectionTypeLoadException e)
			{
				OnExceptionEvent(new InterfaceManagerExceptionEventArgs(e));  
			}
			catch (Exception e)
			{
				OnExceptionEvent(new InterfaceManagerExceptionEventArgs(e));
			}
		}
		
		return bFileFound;
	}
	
	/// <summary>
	/// Reads Interfaces.xml node by node and rebuilds an entry for each element whose Direction is
	/// "I", loading the assembly from its File path and the type by its Class name. A missing file
	/// gives an empty list. Any exception stops the read; entries already collected are still
	/// returned, but the count event is skipped.
	/// </summary>
	public List<InterfaceComponentAssembly> GetImportInterfaces()
	{
		List<InterfaceComponentAssembly> interfaces = new List<InterfaceComponentAssembly>();
		
		// Check if the configuration file does exist ... if not, exit
		if(!File.Exists(CurrentConfigFile)) return interfaces;
		
		using (XmlTextReader reader = new XmlTextReader(CurrentConfigFile))
		{
			// A null resolver keeps the reader from fetching external DTDs or entities referenced
			// by the file.
			reader.XmlResolver = null;
			try 
			{
				// Read every entry from the XML file
				while(reader.Read())
				{
					// GetAttribute runs on every node; non-element nodes and elements without
					// Direction yield null and are skipped.
					if(reader.GetAttribute(IF_ATTR_DIRECTION) == IF_DIRECTION_IMPORT)
					{
						// A missing or moved library file is reported through ExceptionEvent.
						Assembly myAssmbly	= Assembly.LoadFrom( reader.GetAttribute(IF_ATTR_FILE));
						// Assembly.GetType returns null for a name it cannot find, and that null
						// is stored in the entry unchanged.
						Type myType			= myAssmbly.GetType(reader.GetAttribute(IF_ATTR_CLASS));
						interfaces.Add(new InterfaceComponentAssembly(myAssmbly, myType, IF_DIRECTION_IMPORT));								
					}
				}

				OnActionEvent(new InterfaceManagerActionEventArgs(CurrentConfigFile, interfaces.Count.ToString() + " import(s) configured"));
			}
			catch (Exception e)
			{
				OnExceptionEvent(new InterfaceManagerExceptionEventArgs(e));
			}

			reader.Close();
		}

		return interfaces;
	}

	/// <summary>
	/// Same as GetImportInterfaces but for Direction "E", with the same rule that the first
	/// exception stops the read.
	/// </summary>
	public List<InterfaceComponentAssembly> GetExportInterfaces()
	{
		List<InterfaceComponentAssembly> interfaces = new List<InterfaceComponentAssembly>();
		
		// Check if the configuration file does exist ... if not, exit
		if(!File.Exists(CurrentConfigFile)) return interfaces;
		
		using (XmlTextReader reader = new XmlTextReader(CurrentConfigFile))
		{
			reader.XmlResolver = null;
			try 
			{
				// Read every entry from the XML file
				while(reader.Read())
				{
					if(reader.GetAttribute(IF_ATTR_DIRECTION) == IF_DIRECTION_EXPORT)
					{
						Assembly myAssmbly	= Assembly.LoadFrom( reader.GetAttribute(IF_ATTR_FILE));
						Type myType			= myAssmbly.GetType(reader.GetAttribute(IF_ATTR_CLASS));
						interfaces.Add(new InterfaceComponentAssembly(myAssmbly, myType, IF_DIRECTION_EXPORT));								
					}
				}
				
				OnActionEvent(new InterfaceManagerActionEventArgs(CurrentConfigFile, interfaces.Count.ToString() + " export(s) configured"));
			}
			catch (Exception e)
			{
				OnExceptionEvent(new InterfaceManagerExceptionEventArgs(e));
			}
			
			reader.Close();
		}
		
		return interfaces;
	}	

	/// <summary>
	/// Loads the whole config into a DOM and builds a workflow from every Workflow element,
	/// wherever it sits in the tree. Only XmlException is caught; a UID that is not a valid Guid or
	/// an Async value that is not a boolean string throws FormatException to the caller.
	/// </summary>
	public List<InterfaceComponentWorkflow> GetWorkflows()
	{
		List<InterfaceComponentWorkflow> workflows = new List<InterfaceComponentWorkflow>();
		
		// Check if the configuration file does exist ... if not, exit
		if(!File.Exists(CurrentConfigFile)) return workflows;
	
		try
		{
			XmlDocument xmlConfigFile = new XmlDocument();
			xmlConfigFile.XmlResolver = null;
			xmlConfigFile.Load(CurrentConfigFile);
			
			XmlNodeList WorkflowElements = xmlConfigFile.GetElementsByTagName(IF_ELEMENT_WORKFLOW);
			foreach(XmlElement WorkflowElement in WorkflowElements)
			{
				String ifName	= WorkflowElement.GetAttribute(IF_ATTR_NAME);
				Guid ifUid		= new Guid(WorkflowElement.GetAttribute(IF_ATTR_UID));
				// Convert.ToBoolean accepts "True" or "False" in any case, which matches what
				// bool.ToString writes in SaveConfiguration.
				bool ifAsync	= System.Convert.ToBoolean(WorkflowElement.GetAttribute(IF_ATTR_ASYNC));

				workflows.Add(new InterfaceComponentWorkflow(ifName, ifUid, ifAsync));				
			}

			OnActionEvent(new InterfaceManagerActionEventArgs(CurrentConfigFile, workflows.Count.ToString() + " workflow(s) configured"));
		}
		catch(XmlException e)
		{
			OnExceptionEvent(new InterfaceManagerExceptionEventArgs(e));
		}

		return workflows;
	}
	
	/// <summary>
	/// Collects the FullName attribute of each Folder element in document order; a Folder element
	/// without FullName adds null.
	/// </summary>
	public List<string> GetConfiguredFolders()
	{
		List<string> folders = new List<string>();
		
		// Check if the configuration file does exist ... if not, exit
		if(!File.Exists(CurrentConfigFile)) return folders;
		
		using (XmlTextReader reader = new XmlTextReader(CurrentConfigFile))
		{
			reader.XmlResolver = null;
			try 
			{
				// Read every entry from the XML file
				while(reader.Read())
				{
					if(reader.LocalName == IF_ELEMENT_FOLDER)
					{
						folders.Add(reader.GetAttribute(IF_ATTR_FULLNAME));
					}					
				}
				
				OnActionEvent(new InterfaceManagerActionEventArgs(CurrentConfigFile, folders.Count.ToString() + " folders configured"));
			}
			catch (XmlException e)
			{
				OnExceptionEvent(new InterfaceManagerExceptionEventArgs(e));
			}
			
			reader.Close();
		}
		
		return folders;
	}
	
	/// <summary>
	/// Path is the application base directory plus "Interfaces", created on first access, so every
	/// read of this or CurrentConfigFile may touch the file system. BaseDirectory ends with a
	/// separator, so a base of X:\App\ gives X:\App\Interfaces.
	/// </summary>
	public string CurrentConfigDirectory
	{
		get	
		{
			string sPath = AppDomain.CurrentDomain.BaseDirectory + IF_DIRECTORY;
			
			if(!System.IO.Directory.Exists(sPath))
			{
				System.IO.Directory.CreateDirectory(sPath);
			}
			return sPath;

		}
	}

	public string CurrentConfigFile
	{
		// Joined with a literal backslash, e.g. X:\App\Interfaces\Interfaces.xml.
		get { return CurrentConfigDirectory + @"\" + IF_MANAGER_CONFIGFILE; }
	}
	
	/// <summary>
	/// Overwrites Interfaces.xml with the given lists. The root holds an Interfaces element
	/// containing the Interface entries followed by the Workflow entries, then a Folders element.
	/// Returns false and raises ExceptionEvent on any failure.
	/// </summary>
	public	bool SaveConfiguration(List<InterfaceComponentAssembly> interfaces, List<InterfaceComponentWorkflow> workflows, List<string> folders)
	{
		try
		{
			// A null encoding gives UTF-8 output; no XML declaration is written because
			// WriteStartDocument is never called.
			XmlTextWriter writer = new XmlTextWriter(CurrentConfigFile, null);
			OnActionEvent(new InterfaceManagerActionEventArgs(CurrentConfigFile, "Created"));

			writer.Formatting = Formatting.Indented;
			writer.WriteStartElement(IF_ELEMENT_IF_MANAGER);
			
			// Write interfaces
			writer.WriteStartElement(IF_ELEMENT_ALLINTERFACES);
			foreach(InterfaceComponentAssembly l_oIF in interfaces)
			{
				writer.WriteStartElement(IF_ELEMENT_INTERFACE);
				// Holds the simple assembly name; the readers ignore it and rely on File and
				// Class.
				writer.WriteAttributeString(IF_ATTR_FULLNAME,   l_oIF.ToString());
				// Absolute path the assembly was loaded from, which the readers pass back to
				// Assembly.LoadFrom.
				writer.WriteAttributeString(IF_ATTR_FILE,		l_oIF.InterfaceAssembly.Location);
				// The namespace-qualified type name, the form Assembly.GetType expects on reload.
				writer.WriteAttributeString(IF_ATTR_CLASS,		l_oIF.InterfaceClass.FullName);
				writer.WriteAttributeString(IF_ATTR_DIRECTION,  l_oIF.Direction);
				
				writer.WriteEndElement();			
			}

			OnActionEvent(new InterfaceManagerActionEventArgs(CurrentConfigFile, interfaces.Count.ToString() + " interface(s) added"));

			// Write workflows
			foreach(InterfaceComponentWorkflow wl in workflows)
			{
				writer.WriteStartElement(IF_ELEMENT_WORKFLOW);
				writer.WriteAttributeString(IF_ATTR_NAME,  wl.Name);
				writer.WriteAttributeString(IF_ATTR_UID,   wl.UID.ToString());
				writer.WriteAttributeString(IF_ATTR_ASYNC, wl.RunAsync.ToString());
				writer.WriteEndElement();			
			}

			OnActionEvent(new InterfaceManagerActionEventArgs(CurrentConfigFile, workflows.Count.ToString() + " workflow(s) added"));

			// Interfaces is closed only after the workflows, so Workflow elements sit inside it;
			// GetWorkflows finds them by tag name anyway.
			writer.WriteEndElement();

			// Write folders
			writer.WriteStartElement(IF_ELEMENT_ALLFOLDERS);
			foreach(string folder in folders)
			{
				writer.WriteStartElement(IF_ELEMENT_FOLDER);			
				writer.WriteAttributeString(IF_ATTR_FULLNAME,   folder.ToString());
				writer.WriteEndElement();			
			}
			
			OnActionEvent(new InterfaceManagerActionEventArgs(CurrentConfigFile, folders.Count.ToString() + " folder(s) added"));
			
			// Closes Folders; Close then completes the still-open root element.
			writer.WriteFullEndElement();

			writer.Close();
		}
		catch(Exception e)
		{
			OnExceptionEvent(new InterfaceManagerExceptionEventArgs(e));
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Writes one component to a standalone XML file: an Interface element for an assembly
	/// component or a Workflow element for a workflow, each InterfaceParameters entry becoming a
	/// Parameter with Key and Value. Any other component type gets only its parameters, directly
	/// under Commands. Returns false and raises ExceptionEvent on failure.
	/// </summary>
	public	bool CreateCommandFile(InterfaceComponent ifcomponent, string filename)
	{
		try
		{
			// For an assembly component this is the simple name, or empty when no assembly is set.
			OnActionEvent(new InterfaceManagerActionEventArgs(ifcomponent.ToString(), "Create new command file " + filename));

			XmlTextWriter writer = new XmlTextWriter(filename, null);
			writer.Formatting = Formatting.Indented;
			writer.WriteStartElement(IF_ELEMENT_IF_MANAGER);
			
			writer.WriteStartElement(IF_ELEMENT_IF_COMMANDS);
			if(ifcomponent is InterfaceComponentAssembly)
			{
				writer.WriteStartElement(IF_ELEMENT_INTERFACE);
				// Unlike SaveConfiguration, this records the assembly's full display name rather
				// than the simple name.
				writer.WriteAttributeString(IF_ATTR_FULLNAME,	((InterfaceComponentAssembly)ifcomponent).InterfaceAssembly.FullName);
				writer.WriteAttributeString(IF_ATTR_FILE,		((InterfaceComponentAssembly)ifcomponent).InterfaceAssembly.Location);
				writer.WriteAttributeString(IF_ATTR_CLASS,		((InterfaceComponentAssembly)ifcomponent).InterfaceClass.ToString());
				writer.WriteAttributeString(IF_ATTR_DIRECTION,  ((InterfaceComponentAssembly)ifcomponent).Direction);

				OnActionEvent(new InterfaceManagerActionEventArgs(ifcomponent.ToString(), "Assembly command section written"));
			}
			else if(ifcomponent is InterfaceComponentWorkflow)
			{
				writer.WriteStartElement(IF_ELEMENT_WORKFLOW);
				writer.WriteAttributeString(IF_ATTR_NAME,		((InterfaceComponentWorkflow)ifcomponent).Name);
				writer.WriteAttributeString(IF_ATTR_UID,		((InterfaceComponentWorkflow)ifcomponent).UID.ToString());
				writer.WriteAttributeString(IF_ATTR_ASYNC,		((InterfaceComponentWorkflow)ifcomponent).RunAsync.ToString());
				
				OnActionEvent(new InterfaceManagerActionEventArgs(ifcomponent.ToString(), "Workflow command section written"));
			}

			// The Interface or Workflow element is still open here, so the Parameter elements
			// become its children.
			foreach(KeyValuePair<string,string> param in ifcomponent.InterfaceParameters)
			{
				writer.WriteStartElement(IF_ELEMENT_PARAMETER);
				writer.WriteAttributeString(IF_ATTR_KEY, param.Key);
				writer.WriteAttributeString(IF_ATTR_VALUE, param.Value);
				writer.WriteEndElement();
			}
			OnActionEvent(new InterfaceManagerActionEventArgs(ifcomponent.ToString(), ifcomponent.InterfaceParameters.Count.ToString() + " parameters written"));
			
			// Closes the innermost open element; Close completes the rest.
			writer.WriteFullEndElement();
			
			writer.Close();
		}
		catch(Exception e)
		{
			OnExceptionEvent(new InterfaceManagerExceptionEventArgs(e));
			return false;
		}

		return true;
	}

	/// <summary>
	/// Raises the event synchronously on the calling thread when it has subscribers; being
	/// protected virtual, a subclass can intercept it before subscribers see it.
	/// </summary>
	protected virtual void OnActionEvent(InterfaceManagerActionEventArgs e)
	{
		if (ActionEvent != null) ActionEvent(this, e);         
	}

	protected virtual void OnErrorEvent(InterfaceManagerErrorEventArgs e)
	{
		if (ErrorEvent != null) ErrorEvent(this, e);         
	}

	protected virtual void OnExceptionEvent(InterfaceManagerExceptionEventArgs e)
	{
		if (ExceptionEvent != null) ExceptionEvent(this, e);         
	}
}
}
