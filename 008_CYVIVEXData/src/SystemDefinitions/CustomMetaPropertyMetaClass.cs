/*
 * Defines the abstract system meta class for custom meta properties. The constructor asks the
 * overridable GetMetaProperties for the property ids, and CustomMetaProperty is reported as the
 * runtime type.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomMetaPropertyMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("6f77ec1c-9049-44ba-8e64-1556050326e0");
		#endregion
		private	const string NAME = "CUSTOMMETAPROPERTY";
		private	const string NAMESPACE = "Custom.Main.Base";
		private	const string DESCRIPTION = "Custom MetaProperties";

		public CustomMetaPropertyMetaClass(CYVIVEXEnvironment environment)
		{
			
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			SetSystemObject (SystemObjects.CUSTOMMETAPROPERTY);
			// This is called from the constructor, so an override in a subclass runs before that
			// subclass's own constructor body and cannot rely on fields set there.
			List<Guid> metaProperties = GetMetaProperties();
			DefineMetaProperties(metaProperties);
		}
		
		/// <summary>
		/// The base version returns a new empty list on each call. An override can supply property
		/// ids instead.
		/// </summary>
		protected virtual List<Guid> GetMetaProperties() {
			System.Collections.Generic.List<Guid> MetaProperties = new System.Collections.Generic.List<Guid>();
			return MetaProperties;
		}
		
		public override MetaClass Inheritance {
			get { return this.Environment.GetSystemMetaClass(SystemObjects.METAPROPERTY); }
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
			{ get { return (MetaClassTypes.Abstract | MetaClassTypes.SystemStandardRoot | MetaClassTypes.System); } set { } }

		public override Type GetRuntimeType ()
		{
			return typeof(CustomMetaProperty);
		}
		
		public override Type GetSystemRuntimeType ()
		{
			// Matches GetRuntimeType, so both report CustomMetaProperty.
			return typeof(CustomMetaProperty);
		}
	}
}
