/*
 * Declares the meta class for UI action configurations. It is tagged with
 * SystemObjects.UIActionConfiguration, declares one action key property, takes its parent from the
 * environment under SystemObjects.Class, and maps both runtime types to UIActionConfiguration.
 * That type comes from the CYVIVEX.Controls import.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;
using CYVIVEX.Controls;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class UIActionConfigurationMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("1043e447-4148-4f92-a05b-bc77c44a4c6b");
		private const string NAME = "UI_ACTION";
		private const string NAMESPACE = "System.Main.Settings";
		private const string DESCRIPTION = "UI action configuration objects";

		public UIActionConfigurationMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			SetSystemObject(SystemObjects.UIActionConfiguration);
			
			// The action key is the only property declared here. Parameter and workflow links are
			// described by the two UIAction relation data meta classes in this document.
			DefineMetaProperties(new List<Guid>
			{ MainSystemMetaProperties.PROPERTY_UID_ACTION_KEY
			});
		}
		#endregion

		#region Overrides

		public override MetaClass Inheritance
		{
			get { return Environment.GetSystemMetaClass(SystemObjects.Class); }
			set { throw new NotImplementedException();}
		}
		public override MetaClassTypes ClassType
		{
			// This is the only class here reporting UIActionConfiguration as its class type, so it
			// matches the system object tag set in the constructor.
			get	{   return MetaClassTypes.UIActionConfiguration;}
			set { }
		}
		public override Type GetRuntimeType()
		{
			return typeof(UIActionConfiguration);
		}
		public override Type GetSystemRuntimeType()
		{
			return typeof(UIActionConfiguration);
		}
		#endregion
	}
}
