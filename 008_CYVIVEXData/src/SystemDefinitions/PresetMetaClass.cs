namespace CYVIVEX.Data.SystemDefinitions
{
    using CYVIVEX.Kernel.ACM;
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the preset.
    /// </summary>
    public class PresetMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "PRESET";
        private const String NAMESPACE = "System.Mobile.Preset";
        private const String DESCRIPTION = "Preset objects";

        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("4ccb05f4-16a9-41bd-b69d-caf9492c02c4");
        /// <summary>
        /// The parent is held as an injected instance rather than looked up in the environment, so
        /// it must be supplied at construction.
        /// </summary>
        private PresetRootMetaClass _parentMetaClass;

        /// <summary>
        /// Initializes a new instance of the <see cref="PresetMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="parentMc">The parent mc.</param>
        public PresetMetaClass(CYVIVEXEnvironment environment, PresetRootMetaClass parentMc)
            : base()
        {
            // The identity is set first so that the registration and the property attach to this
            // UID.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // This class is registered as the Preset system object.
            this.SetSystemObject(SystemObjects.Preset);

            // The parent is stored as given. No check is made here, so a null value makes
            // Inheritance return null.
            this._parentMetaClass = parentMc;

            // Only the restriction property is added; the rest come from the preset root parent.
            this.DefineMetaProperties(new List<Guid>()
            {
                SessionMetaProperties.PROPERTY_UID_RESTRICTION
            });
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // This returns the instance that was passed in, not one resolved from the environment.
            get => this._parentMetaClass;
            // The parent cannot be reassigned after construction.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // This shares the PRESET type with the root, and writes are ignored.
            get => MetaClassTypes.PRESET;
            set { }
        }

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(Preset);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(Preset);
    }
}
