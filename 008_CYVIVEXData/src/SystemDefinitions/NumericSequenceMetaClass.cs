namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the numeric sequence.
    /// </summary>
    public class NumericSequenceMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "NUMERIC_SEQUENCE";
        private const String NAMESPACE = "System.Main.Sequence";
        private const String DESCRIPTION = "Numeric Sequence";

        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("316D5C87-8019-4E6B-9F7D-E497DD0D5BC7");

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericSequenceMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public NumericSequenceMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set first. No SetSystemObject call is made here, so this class is
            // not registered under a system object key by this constructor.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Besides the group and the sequence value, this list declares the owner, the
            // timestamps, the version, the sessions and the delete status directly, because
            // Inheritance is not overridden in this class.
            this.DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_NUMERIC_GROUP,
                MainSystemMetaProperties.PROPERTY_UID_SEQUENCE,
                MainSystemMetaProperties.PROPERTY_UID_OWNER,
                MainSystemMetaProperties.PROPERTY_UID_CTS,
                MainSystemMetaProperties.PROPERTY_UID_UTS,
                MainSystemMetaProperties.PROPERTY_UID_VERSION,
                MainSystemMetaProperties.PROPERTY_UID_CREATESESSION,
                MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION,
                MainSystemMetaProperties.PROPERTY_UID_DELSTATUS
            });
        }

        /// <summary>
        /// Gets type of the instances of the metaclass.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // The setter is empty, so ClassType always reads PERSISTENT.
            get => MetaClassTypes.PERSISTENT;
            set { }
        }
    }
}
