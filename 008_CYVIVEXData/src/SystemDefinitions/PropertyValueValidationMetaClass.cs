namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the property value validation.
    /// </summary>
    public class PropertyValueValidationMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "PROPERTYVALUEVALIDATION";
        private const String NAMESPACE = "System.Main.Validation";
        private const String DESCRIPTION = "Property value validation objects";

        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = PropertyValueValidation.UID;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValueValidationMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public PropertyValueValidationMetaClass(CYVIVEXEnvironment environment)
        {
            // The identity is set first. No SetSystemObject call is made in this constructor.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // An empty list is passed, so no properties are added beyond those of the persistent
            // parent.
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
            this.DefineMetaProperties(metaProperties);
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is the persistent base class, resolved from the environment.
            get => this.Environment.GetSystemMetaClass(SystemObjects.PersistentClass);
            // The parent cannot be reassigned.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // The setter has no effect.
            get => MetaClassTypes.PROPERTYVALUEVALIDATION;
            set { }
        }

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(PropertyValueValidation);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(PropertyValueValidation);
    }
}
