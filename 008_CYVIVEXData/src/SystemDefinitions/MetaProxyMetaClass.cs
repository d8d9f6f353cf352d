namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the meta proxy.
    /// </summary>
    public class MetaProxyMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "METAPROXY";
        private const String NAMESPACE = "System.Interface";
        private const String DESCRIPTION = "MetaProxy objects";
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("f16e9f88-3964-48b6-a0fe-2bf366ba8611");

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaProxyMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public MetaProxyMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The UID is set first so that the strings, system object and property list below are
            // all recorded against this metaclass's identity and environment.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // This registers the class as the system object looked up under
            // SystemObjects.MetaProxy, so that lookup must resolve to exactly this definition.
            this.SetSystemObject(SystemObjects.MetaProxy);

            // These three property ids make up the whole list for this class; anything else a
            // proxy carries has to come from the MetaBase parent.
            this.DefineMetaProperties(new List<Guid>()
            {
                InterfacingMetaProperties.PROPERTY_UID_PROXYTYPE,
                MainSystemMetaProperties.PROPERTY_UID_TARGETTYPE,
                InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_KEY
            });
        }

        /// <summary>
        /// Gets parent metaclass.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is resolved from the environment on every read, so MetaBase must already
            // be registered whenever Inheritance is queried.
            get => this.Environment.GetSystemMetaClass(SystemObjects.MetaBase);
            // The parent is fixed by the code, and any attempt to assign it throws.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // The setter is empty, so assigning ClassType is silently ignored and reads always
            // return METAPROXY.
            get => MetaClassTypes.METAPROXY;
            set { }
        }
    }
}
