namespace CYVIVEX.Data.SystemDefinitions
{
    using CYVIVEX.Kernel;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Metaclass definition for the relation data for the meta proxy to meta property relation.
    /// </summary>
    public class MetaProxyMetaPropertyRelationDataMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "SYSREL_METAPROXY_PROPERTY";
        private const String NAMESPACE = "System.Relation.Data";
        private const String DESCRIPTION = "MetaProxy to MetaProperty relation data";
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("75542108-7ef4-457e-bdd6-841012a502ea");

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaProxyMetaPropertyRelationDataMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public MetaProxyMetaPropertyRelationDataMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity and environment are set before the strings and properties so that both
            // attach to this UID.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // These ids form the relation-data columns for a meta proxy to meta property link,
            // covering the target index and name, the update type and the external keys.
            this.DefineMetaProperties(new List<Guid>()
            {
                InterfacingMetaProperties.PROPERTY_UID_TARGET_PROPERTYINDEX,
                InterfacingMetaProperties.PROPERTY_UID_CALCULATED_VALUE,
                InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_PK,
                InterfacingMetaProperties.PROPERTY_UID_TARGET_PROPERTYNAME,
                InterfacingMetaProperties.PROPERTY_UID_UPDATE_TYPE,
                InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_KEY
            });
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is the shared relation data metaclass, which must be registered in the
            // environment before this getter is read.
            get => this.Environment.GetSystemMetaClass(SystemObjects.RelationDataMetaClass);
            // The parent cannot be changed, and assigning it throws NotImplementedException.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets metaclass type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // Assignments are ignored, so this class always reports RELATION.
            get => MetaClassTypes.RELATION;
            set { }
        }
    }
}
