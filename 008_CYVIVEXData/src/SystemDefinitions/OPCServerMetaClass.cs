namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the opc server.
    /// </summary>
    public class OPCServerMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "OPC_SERVER";
        private const String NAMESPACE = "System.Interface.OPCUA";
        private const String DESCRIPTION = "OPC/UA server connection objects";

        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("e6c28658-a228-46b8-a2ad-96375d7e3a8d");

        /// <summary>
        /// Initializes a new instance of the <see cref="OPCServerMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public OPCServerMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set first, and no system object registration is made in this
            // constructor.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // The list comes from a virtual method so that subclasses can extend it. The method is
            // called during construction, before derived state is ready.
            this.DefineMetaProperties(this.GetMetaProperties());
        }

        /// <summary>
        /// These ids cover the credentials, the active flag, the URL, the update interval, the
        /// certificate store type, path and subject, and the transport profile type.
        /// </summary>
        protected virtual List<Guid> GetMetaProperties() => new List<Guid>()
            {
                SessionMetaProperties.PROPERTY_UID_PASSWORD,
                SessionMetaProperties.PROPERTY_UID_LOGINNAME,
                LiveValueMetaProperties.PROPERTY_UID_ACTIVE,
                LiveValueMetaProperties.PROPERTY_UID_URL,
                LiveValueMetaProperties.PROPERTY_UID_CERTIFICATESTORETYPE,
                LiveValueMetaProperties.PROPERTY_UID_CERTIFICATESUBJECT,
                LiveValueMetaProperties.PROPERTY_UID_UPDATE_INTERVAL,
                LiveValueMetaProperties.PROPERTY_UID_CERTIFICATESTOREPATH,
                LiveValueMetaProperties.PROPERTY_UID_TRANSPORTPROFILETYPE
            };

        /// <summary>
        /// Gets inheritance of metaclass.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // Servers inherit from the persistent base class, resolved from the environment each
            // time.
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
            // Assigning ClassType is ignored, so it stays PERSISTENT.
            get => MetaClassTypes.PERSISTENT;
            set { }
        }
    }
}
