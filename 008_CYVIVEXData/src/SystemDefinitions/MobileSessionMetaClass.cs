namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the mobile session.
    /// </summary>
    public class MobileSessionMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "MOBILESESSION";
        private const String NAMESPACE = "System.Main.Session";
        private const String DESCRIPTION = "Mobile session objects";
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("edb5d4bd-19b2-4776-8ae4-e17f3e0ce7d8");

        /// <summary>
        /// Initializes a new instance of the <see cref="MobileSessionMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public MobileSessionMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set first so that the system object and properties are bound to this
            // UID.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // This class is registered as the MobileSession system object.
            this.SetSystemObject(SystemObjects.MobileSession);

            // The properties come from a virtual method that subclasses may override. The override
            // is called during base construction, before any derived field initialisers complete.
            this.DefineMetaProperties(this.GetMetaProperties());
        }

        /// <summary>
        /// These ids describe the application, the context, the geo position and the device: OS
        /// type and version code, model, manufacturer and satellite id. Login and session basics
        /// are inherited from the CYVIVEX session parent.
        /// </summary>
        protected virtual List<Guid> GetMetaProperties() => new List<Guid>()
            {
                ACMMetaProperties.PROPERTY_UID_APPLICATIONNAME,
                ACMMetaProperties.PROPERTY_UID_CONTEXTNAME,
                ARMapsMetaProperties.PROPERTY_UID_GEO,
                SessionMetaProperties.PROPERTY_UID_OSTYPE,
                SessionMetaProperties.PROPERTY_UID_OS_VERSION_CODE,
                SessionMetaProperties.PROPERTY_UID_MODEL,
                SessionMetaProperties.PROPERTY_UID_MANUFACTURER,
                SessionMetaProperties.PROPERTY_UID_SATELLITE_ID
            };

        /// <summary>
        /// Gets inheritance from metaclass.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // Mobile sessions inherit from the generic CYVIVEX session metaclass, resolved from the
            // environment on each read.
            get => this.Environment.GetSystemMetaClass(SystemObjects.CYVIVEXSession);
            // Assigning the parent throws.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // Setting ClassType has no effect.
            get => MetaClassTypes.MOBILESESSION;
            set { }
        }

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(CYVIVEXMobileSession);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(CYVIVEXMobileSession);
    }
}
