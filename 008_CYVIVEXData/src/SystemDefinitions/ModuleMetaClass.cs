namespace CYVIVEX.Data.SystemDefinitions
{
    using CYVIVEX.Injection;
    using System;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the cyvivex module.
    /// </summary>
    public class ModuleMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "CYVIVEX_MODULE";
        private const String NAMESPACE = "System.Main.Modules";
        private const String DESCRIPTION = "CYVIVEX modules";
        /// <summary>
        /// The UID is taken from CYVIVEXModule so that the metaclass and the module runtime type share
        /// a single identifier and cannot drift apart.
        /// </summary>
        public static Guid UID = CYVIVEXModule.METACLASS_UID;


        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public ModuleMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set before registration and property definition.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // This class is registered as the MODULE system object.
            this.SetSystemObject(SystemObjects.MODULE);

            // An empty list is passed, so the module metaclass defines no properties beyond those
            // of the persistent parent.
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
            this.DefineMetaProperties(metaProperties);
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is the persistent base class, resolved from the environment each time.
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
            // The setter is ignored, so this always reports CYVIVEX_MODULE.
            get => MetaClassTypes.CYVIVEX_MODULE;
            set { }
        }

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(CYVIVEXModule);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(CYVIVEXModule);
    }
}
