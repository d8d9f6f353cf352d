namespace CYVIVEX.Data.SystemDefinitions
{
    using CYVIVEX.Kernel.ACM;
    using System;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the preset root.
    /// </summary>
    public class PresetRootMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "PRESETROOT";
        private const String NAMESPACE = "System.Mobile.Preset";
        private const String DESCRIPTION = "Preset root objects";

        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("7944c44a-e387-4d02-a8eb-047668ec528b");

        /// <summary>
        /// Initializes a new instance of the <see cref="PresetRootMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public PresetRootMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set before the property definition. This constructor makes no
            // SetSystemObject call.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // An empty list is passed, so the root adds no properties; the subclass adds the
            // restriction property.
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
            this.DefineMetaProperties(metaProperties);
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The root inherits from the persistent base class in the environment.
            get => this.Environment.GetSystemMetaClass(SystemObjects.PersistentClass);
            // The parent is fixed, and setting it throws.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // Assigning ClassType is ignored, so it stays PRESET, the same type the preset
            // subclass reports.
            get => MetaClassTypes.PRESET;
            set { }
        }

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(RootPreset);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(RootPreset);
    }
}
