/*
 * Defines the custom map layer meta class. It finds its parent among the environment's system meta
 * classes and tags itself with the map layer classification.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomMapLayerMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("83a1ed43-12b9-4b6d-9a0b-1a64931d0a9f");
		#endregion
		private	const string NAME = "MAPLAYER";
		private	const string NAMESPACE = "Custom.Map";
		private	const string DESCRIPTION = "Map layers";

		public CustomMapLayerMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
			// A one-item list holding the map layer classification id, given after the meta
			// properties are defined.
			DefineClassifications (new System.Collections.Generic.List<System.Guid>(){MapLayerClassification.GUID});
		}		
		
		public override MetaClass Inheritance {
			// Looked up on every read rather than stored, so the result follows whatever the
			// environment returns for MapLayer at that moment.
			get { return this.Environment.GetSystemMetaClass(SystemObjects.MapLayer); }
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
