namespace CYVIVEX.Data.SystemDefinitions
{
    using CYVIVEX.Kernel.ACM;
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the preset setting.
    /// </summary>
    public class PresetSettingMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "PRESET_SETTING";
        private const String NAMESPACE = "System.Mobile.Preset";
        private const String DESCRIPTION = "Preset setting objects";

        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("807a88b0-3f5a-4733-88c1-f074c2ad44eb");
        /// <summary>
        /// The parent is injected at construction rather than resolved from the environment.
        /// </summary>
        private PresetSettingRootMetaClass _parentMetaClass;

        /// <summary>
        /// Initializes a new instance of the <see cref="PresetSettingMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="mc">The mc.</param>
        public PresetSettingMetaClass(CYVIVEXEnvironment environment, PresetSettingRootMetaClass mc)
            : base()
        {
            // The identity is set first so that the registration and property use this UID.
            this.InitUidAndEnvironment(UID , environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // This class is registered as the PresetSetting system object.
            this.SetSystemObject(SystemObjects.PresetSetting);

            // The parent is stored as supplied. With null, Inheritance returns null.
            this._parentMetaClass = mc;

            // The preset reference links each setting to its preset; the key and value fields come
            // from the root parent.
            this.DefineMetaProperties(new List<Guid>()
            {
                ACMMetaProperties.PROPERTY_UID_REF_PRESET
            });
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // This returns the instance passed to the constructor.
            get => this._parentMetaClass;
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // This reports PRESETSETTING like its root parent, and writes are ignored.
            get => MetaClassTypes.PRESETSETTING;
            set { }
        }
    }
}
