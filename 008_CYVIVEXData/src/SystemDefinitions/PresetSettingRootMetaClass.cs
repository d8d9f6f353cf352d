namespace CYVIVEX.Data.SystemDefinitions
{
    using CYVIVEX.Kernel.ACM;
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the preset setting root.
    /// </summary>
    public class PresetSettingRootMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "PRESET_SETTINGROOT";
        private const String NAMESPACE = "System.Mobile.Preset";
        private const String DESCRIPTION = "Preset setting root objects";
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("f88a0456-f5a0-4732-8d56-5cd978e1e85f");

        /// <summary>
        /// Initializes a new instance of the <see cref="PresetSettingRootMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public PresetSettingRootMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set first. There is no system object registration here; the subclass
            // registers instead.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Separate int, double, bool and string value properties sit alongside the key, and
            // the type property presumably indicates which of them holds the value.
            this.DefineMetaProperties(new List<Guid>()
            {
                ACMMetaProperties.PROPERTY_UID_KEY,
                ACMMetaProperties.PROPERTY_UID_VALUE_INT,
                ACMMetaProperties.PROPERTY_UID_VALUE_DOUBLE,
                ACMMetaProperties.PROPERTY_UID_VALUE_BOOL,
                ACMMetaProperties.PROPERTY_UID_VALUE_STR,
                MainSystemMetaProperties.PROPERTY_UID_TYPE
            });
        }

        /// <summary>
        /// Gets describes what the metaclass inherits from.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The root inherits from the persistent base class, resolved per read.
            get => this.Environment.GetSystemMetaClass(SystemObjects.PersistentClass);
            // The parent cannot be reassigned.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets type of the instances of the metaclass.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // Writes are ignored, so this is always PRESETSETTING.
            get => MetaClassTypes.PRESETSETTING;
            set { }
        }

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(PresetSetting);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(PresetSetting);
    }
}
