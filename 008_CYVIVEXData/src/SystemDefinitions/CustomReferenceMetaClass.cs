/*
 * Defines a custom reference meta class with the environment's REFERENCE system meta class as
 * parent. It reports Reference as the runtime type and turns off value change logging for all of
 * its properties.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomReferenceMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("8a531546-0d56-466d-bce5-fcf9aef93b3d");
		#endregion
		private	const string NAME = "REFERENCE";
		private	const string NAMESPACE = "Custom.Reference";
		private	const string DESCRIPTION = "Custom References";

		public CustomReferenceMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			// An empty list, so this class names no meta properties of its own.
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			// Looked up through the environment on each read.
			get { return this.Environment.GetSystemMetaClass(SystemObjects.REFERENCE); }
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

		public override System.Type GetRuntimeType ()
		{
			// Matches GetSystemRuntimeType, so both report Reference.
			return typeof(Reference);
		}
		
		public override System.Type GetSystemRuntimeType ()
		{
			return typeof(Reference);
		}
		
		/// <summary>
		/// Returns false for every property whatever mProperty is, so no property of this class has
		/// value change logging active.
		/// </summary>
		protected override bool DetermineValueChangeLogActive (MetaProperty mProperty)
		{
			return false;
		}

	}
}
