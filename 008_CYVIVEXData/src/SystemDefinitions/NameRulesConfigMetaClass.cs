namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the name rules configuration.
    /// </summary>
    public class NameRulesConfigMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "NAME_CREATION_CONFIG";
        private const String NAMESPACE = "System.Main.Settings";
        private const String DESCRIPTION = "Name rule configuration objects";
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("323a7b1d-9376-4bbc-a722-f061577e5456");

        /// <summary>
        /// Initializes a new instance of the <see cref="NameRulesConfigMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public NameRulesConfigMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set before the system object and properties that depend on it.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // This class is registered as the NameRulesConfig system object.
            this.SetSystemObject(SystemObjects.NameRulesConfig);

            // Each id is a reference to one kind of rule: view item, relation, reference, meta
            // property or context.
            this.DefineMetaProperties(new List<Guid>()
            {
                RuleMetaProperties.PROPERTY_UID_REF_VIEWITEMRULE,
                RuleMetaProperties.PROPERTY_UID_REF_RELATIONRULE,
                RuleMetaProperties.PROPERTY_UID_REF_REFERENCERULE,
                RuleMetaProperties.PROPERTY_UID_REF_METAPROPRULE,
                RuleMetaProperties.PROPERTY_UID_REF_CONTEXTRULE
            });
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is the persistent base class, resolved per read.
            get => this.Environment.GetSystemMetaClass(SystemObjects.PersistentClass);
            // Setting the parent throws.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // This reports the generic PERSISTENT type rather than a dedicated one, and writes are
            // ignored.
            get => MetaClassTypes.PERSISTENT;
            set { }
        }
    }
}
