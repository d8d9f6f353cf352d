/*
 * Defines a custom meta class for instance replication configuration objects, whose parent is the
 * InstanceReplicationConfigurationMetaClass passed to the constructor and kept for the object's
 * whole life.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomInstanceReplicationConfigurationMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("3bf14647-6a3b-427a-aca8-4321417c7405");
		#endregion
		private	const string NAME = "CUSTOM_INSTANCE_REPLICATION";
		private	const string NAMESPACE = "Custom.Replication";
		private	const string DESCRIPTION = "Custom instance replication configuration objects";
		/// <summary>
		/// Set once in the constructor. Inheritance returns it unchanged, so a null parent makes
		/// Inheritance null.
		/// </summary>
		private InstanceReplicationConfigurationMetaClass _parent;	

		public CustomInstanceReplicationConfigurationMetaClass(CYVIVEXEnvironment environment, InstanceReplicationConfigurationMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			this._parent = parent;
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			// Any assignment throws, so the parent can only be chosen through the constructor.
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
