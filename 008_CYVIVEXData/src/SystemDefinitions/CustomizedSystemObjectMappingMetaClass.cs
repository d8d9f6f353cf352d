/*
 * Defines a meta class for customized system object assignments. It inherits from the
 * SystemObjectMappingMetaClass passed in, adds two meta properties, and reports
 * SystemObjectMapping as the runtime type.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomizedSystemObjectMappingMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("db0c2756-1a0c-44f7-bfa1-47590ceab7fb");
		#endregion
		private	const string NAME = "CUSTOMIZED_SYSTEMOBJECTS";
		private	const string NAMESPACE = "System.Main.Settings";
		private	const string DESCRIPTION = "Customized system object assignments";
		/// <summary>
		/// Set in the constructor and returned by Inheritance, so a null parent gives a null
		/// Inheritance.
		/// </summary>
		private SystemObjectMappingMetaClass _parent;	

		public CustomizedSystemObjectMappingMetaClass(CYVIVEXEnvironment environment, SystemObjectMappingMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			this._parent = parent;
			
			// Two property ids from MainSystemMetaProperties, PROPERTY_UID_CUSTOMIZED_UID and
			// PROPERTY_UID_CUSTOMIZED_METAUID, are given by id rather than as MetaProperty
			// objects.
			DefineMetaProperties(new List<Guid>{	MainSystemMetaProperties.PROPERTY_UID_CUSTOMIZED_UID, 
												MainSystemMetaProperties.PROPERTY_UID_CUSTOMIZED_METAUID});
		}		
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom | MetaClassTypes.System; } set { } }		
		
		public override Type GetSystemRuntimeType ()
		{
			return typeof(SystemObjectMapping);
		}
		
		public override Type GetRuntimeType ()
		{
			// Same type as GetSystemRuntimeType, so both report SystemObjectMapping.
			return typeof(SystemObjectMapping);
		}

	}
}
