namespace CYVIVEX.Data.SystemDefinitions
{
    using CYVIVEX.Kernel;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Metaclass definition for the pool meta property.
    /// </summary>
    public class PoolMetaPropertyMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "POOLMETAPROPERTY";
        private const String NAMESPACE = "Custom.Main.Base";
        private const String DESCRIPTION = "Pool MetaProperties";
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("020DEFDC-BA2A-426A-A54A-F82D778818E3");

        /// <summary>
        /// Initializes a new instance of the <see cref="PoolMetaPropertyMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public PoolMetaPropertyMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set first so that the index value below attaches to this UID.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // This registers the class under the MetaProperty system object key, the kernel's
            // pool meta property key.
            this.SetSystemObject(SystemObjects.MetaProperty);

            // A single property is defined here, and it must be in the list before its index can
            // be set.
            List<Guid> metaProperties = new List<Guid>();
            metaProperties.Add(MainSystemMetaProperties.PROPERTY_UID_LK_METAPROPERTY);
            this.DefineMetaProperties(metaProperties);

            // Index 10 places this property after the negatively indexed name, description and
            // namespace fields of named classes.
            base.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_LK_METAPROPERTY, SystemStrings.index, 10);
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // Pool meta properties inherit from the normal meta property metaclass.
            get => this.Environment.GetSystemMetaClass(SystemObjects.NormalMetaProperty);
            // The parent is fixed, and setting it throws.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // The setter has no effect.
            get => MetaClassTypes.POOLMETAPROPERTY;
            set { }
        }

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(PoolMetaProperty);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(PoolMetaProperty);
    }
}
