/*
 * Defines a custom validation meta class for integer values. It declares four integer bounds,
 * inherits from the PropertyValueValidationMetaClass passed in, and gets its system runtime type
 * name from PropertyValueValidation.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomPropertyValueValidationIntMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("DEDAEF91-F55A-4E7E-8CE9-8D0F3FA68AB5");
		#endregion
		private	const string NAME = "PROPERTYVALUEVALIDATION_INT";
		private	const string NAMESPACE = "Custom.Main.Validation";
		private	const string DESCRIPTION = "Integer property value validation objects";
		private PropertyValueValidationMetaClass _parent;	

		public CustomPropertyValueValidationIntMetaClass(CYVIVEXEnvironment environment, PropertyValueValidationMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			this._parent = parent;
			// These are the integer minimum and maximum values and the minimum and maximum warning
			// levels, mirroring the ids of the Double class.
			DefineMetaProperties(new System.Collections.Generic.List<System.Guid>{	ValueValidationMetaProperties.PROPERTY_UID_MIN_VALUE_INT,
																					ValueValidationMetaProperties.PROPERTY_UID_MAX_VALUE_INT,
																					ValueValidationMetaProperties.PROPERTY_UID_MIN_WARNING_INT,
																					ValueValidationMetaProperties.PROPERTY_UID_MAX_WARNING_INT});
		}		
		
		public override string SystemRuntimeTypeName { 
			get { 
				// The name comes from PropertyValueValidation.RuntimeTypeName applied to this
				// instance, the same call the Double class makes.
				return PropertyValueValidation.RuntimeTypeName(this);
			} 
		}
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// SystemDynamicRoot and Custom are combined with bitwise OR. Assigned values are ignored.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.SystemDynamicRoot | MetaClassTypes.Custom; } set { } }

	}
}
