namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Proximity Beacon configurations.
    /// </summary>
    public class ProximityBeaconMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "PROXIMITY_BEACON";
        private const String NAMESPACE = "System.Geo";
        private const String DESCRIPTION = "Proximity beacon configurations";
        /// <summary>
        /// The parent is injected as a BeaconMetaClass instance and is not looked up in the
        /// environment.
        /// </summary>
        private BeaconMetaClass _parent;
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("18c7c505-4bed-4d39-ba8a-ab7443d858f1");
        /// <summary>
        /// Id of the classification "PROXIMITY_BEACON".
        /// </summary>
        public static Guid SYSCLS_PROXIMITY_BEACON_UID = Guid.Parse("8c1b5ec7-856a-44b9-8170-8e850f37aedf");


        /// <summary>
        /// Initializes a new instance of the <see cref="ProximityBeaconMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="parent">The parent.</param>
        public ProximityBeaconMetaClass(CYVIVEXEnvironment environment, BeaconMetaClass parent)
            : base()
        {
            // The identity is set first so that the properties and classification attach to this
            // UID.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // The parent is stored as supplied. With null, Inheritance returns null.
            this._parent = parent;

            // Only the proximity distance is added; the other beacon fields come from the parent.
            this.DefineMetaProperties(new List<Guid>()
            {
                BeaconMetaProperties.PROPERTY_UID_PROXIMITY_DISTANCE
            });

            // This attaches the classification defined above, so instances carry it.
            this.DefineClassifications(new List<Guid>()
            {
                SYSCLS_PROXIMITY_BEACON_UID
            });
        }
        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // This returns the instance passed to the constructor.
            get => this._parent;
            set => throw new NotImplementedException();
        }
        /// <summary>
        /// Gets type of the instances of the metaclass.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // Writes are ignored, so ClassType always reads DATA.
            get => MetaClassTypes.DATA;
            set { }
        }
    }
}
