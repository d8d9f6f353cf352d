namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the preset to usergroup relation data.
    /// </summary>
    public class PresetUserGroupRelationDataMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "SYSREL_PRESET_USERGROUP";
        private const String NAMESPACE = "System.Relation.Data.Preset";
        private const String DESCRIPTION = "Preset to usergroup relation data";

        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("632202fe-ce94-4d41-a878-58003197fe7a");

        /// <summary>
        /// Initializes a new instance of the <see cref="PresetUserGroupRelationDataMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public PresetUserGroupRelationDataMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set first, and no system object registration is made in this
            // constructor.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // An empty list is passed, so this relation adds no data fields of its own beyond
            // those of the relation data parent.
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
            this.DefineMetaProperties(metaProperties);
        }

        /// <summary>
        /// Gets describes what the metaclass inherits from.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is the shared relation data metaclass, which must be registered in the
            // environment.
            get => this.Environment.GetSystemMetaClass(SystemObjects.RelationDataMetaClass);
            // The parent is fixed, and setting it throws.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets type of the instances of the metaclass.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // Assigning ClassType is ignored, so it stays RELATION.
            get => MetaClassTypes.RELATION;
            set { }
        }

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(RelationData);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(RelationData);
    }
}
