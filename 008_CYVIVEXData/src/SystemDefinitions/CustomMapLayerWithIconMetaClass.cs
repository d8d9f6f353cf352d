/*
 * Defines a custom map layer meta class that adds two icon meta properties and its own
 * classification, and takes the environment's MapLayer system meta class as its parent.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomMapLayerWithIconMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("9cb67da2-33c3-413c-987b-7656b8a67d08");

		/// <summary>
		/// A classification id declared here and passed to DefineClassifications in the
		/// constructor. Other code can read it through this public static field.
		/// </summary>
		public static System.Guid SYSCLS_MAPLAYERWITHICON_UID = System.Guid.Parse("0079f476-831d-493f-b4e5-4f6e15000095");

		#endregion
		private	const string NAME = "MAPLAYERWITHICON";
		private	const string NAMESPACE = "Custom.Map";
		private	const string DESCRIPTION = "Map layers with icon";

		public CustomMapLayerWithIconMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// Properties are named by id: the icon id from MainSystemMetaProperties and the map
			// icon id from ARMapsMetaProperties.
			DefineMetaProperties(new List<Guid>{	MainSystemMetaProperties.PROPERTY_UID_ICON,
													ARMapsMetaProperties.PROPERTY_UID_MAPICON});
			// Unlike CustomMapLayerMetaClass, this uses the id declared above rather than
			// MapLayerClassification.GUID.
			DefineClassifications (new System.Collections.Generic.List<System.Guid>(){SYSCLS_MAPLAYERWITHICON_UID});
		}		
		
		public override MetaClass Inheritance {
			get { return this.Environment.GetSystemMetaClass(SystemObjects.MapLayer); }
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
