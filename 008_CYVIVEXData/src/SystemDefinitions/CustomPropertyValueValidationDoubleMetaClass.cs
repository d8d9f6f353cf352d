/*
 * Defines a custom validation meta class for double values. It declares four double bounds,
 * inherits from the PropertyValueValidationMetaClass passed in, and has PropertyValueValidation
 * work out its system runtime type name.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomPropertyValueValidationDoubleMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("4B0CF39B-BFD7-4780-873F-A319A50CE3D9");
		#endregion
		private	const string NAME = "PROPERTYVALUEVALIDATION_DBL";
		private	const string NAMESPACE = "Custom.Main.Validation";
		private	const string DESCRIPTION = "Double property value validation objects";
		private PropertyValueValidationMetaClass _parent;	

		public CustomPropertyValueValidationDoubleMetaClass(CYVIVEXEnvironment environment, PropertyValueValidationMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			this._parent = parent;
			// These are the minimum and maximum values plus the minimum and maximum warning
			// levels, all in their double variants. The Int class uses the matching integer ids.
			DefineMetaProperties(new System.Collections.Generic.List<System.Guid>{	ValueValidationMetaProperties.PROPERTY_UID_MIN_VALUE_DBL,
																					ValueValidationMetaProperties.PROPERTY_UID_MAX_VALUE_DBL,
																					ValueValidationMetaProperties.PROPERTY_UID_MIN_WARNING_DBL,
																					ValueValidationMetaProperties.PROPERTY_UID_MAX_WARNING_DBL});
		}		
		
		public override string SystemRuntimeTypeName { 
			get { 
				// Delegates to PropertyValueValidation.RuntimeTypeName with this instance, so the
				// name is derived from this meta class rather than stored here.
				return PropertyValueValidation.RuntimeTypeName(this);
			} 
		}
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.SystemDynamicRoot | MetaClassTypes.Custom; } set { } }
	}
}
