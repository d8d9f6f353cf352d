namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using CYVIVEX.Content.ACM;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the meta query scope.
    /// </summary>
    public class MetaQueryScopeMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "METAQUERYSCOPE";
        private const String NAMESPACE = "System.ACM.Scopes";
        private const String DESCRIPTION = "Meta query scope objects";
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("B41D869A-2A8F-43ED-9B47-F6FC8CA0504D");

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaQueryScopeMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public MetaQueryScopeMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set before the system object registration, which depends on it.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // This class is registered as the ACM meta query scope system object.
            this.SetSystemObject(SystemObjects.ACM_MetaQueryScope);

            // An empty list is passed, so this class adds no properties of its own and everything
            // comes from the scope parent.
            CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
            this.DefineMetaProperties(metaProperties);
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is the scope metaclass, resolved from the environment each time this
            // getter is read.
            get => this.Environment.GetSystemMetaClass(SystemObjects.ScopeMetaClass);
            // The parent is fixed, and setting it throws.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // Assigning ClassType is ignored.
            get => MetaClassTypes.ACM_METAQUERYSCOPE;
            set { }
        }

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(MetaQueryScope);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(MetaQueryScope);
    }
}
