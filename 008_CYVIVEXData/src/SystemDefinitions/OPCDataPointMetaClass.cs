namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the opc data point.
    /// </summary>
    public class OPCDataPointMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "OPC_DATAPOINT";
        private const String NAMESPACE = "System.Interface.OPCUA";
        private const String DESCRIPTION = "OPC/UA DataPoint configurations";
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("555463d1-b423-42dd-8117-f8f3254b6840");


        /// <summary>
        /// Initializes a new instance of the <see cref="OPCDataPointMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public OPCDataPointMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set first, and no system object registration is made in this
            // constructor.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Each data point refers to its OPC server and carries a node id; the other fields
            // come from the datapoint parent.
            this.DefineMetaProperties(new List<Guid>()
            {
                LiveValueMetaProperties.PROPERTY_UID_REF_OPC_SERVER,
                LiveValueMetaProperties.PROPERTY_UID_NODE_ID
            });
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is the generic datapoint metaclass, which must be registered in the
            // environment.
            get => this.Environment.GetSystemMetaClass(SystemObjects.DatapointMetaClass);
            // The parent is fixed, and setting it throws.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets type of the instances of the metaclass.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // Writes are ignored, so ClassType is always OPC_DATAPOINT.
            get => MetaClassTypes.OPC_DATAPOINT;
            set { }
        }
    }
}
