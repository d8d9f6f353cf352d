namespace CYVIVEX.Data.SystemDefinitions
{
    using CYVIVEX.Content;
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the named base class.
    /// </summary>
    public class NamedBaseClassMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "NAMEDBASECLASS";
        private const String NAMESPACE = "System";
        private const String DESCRIPTION = "Named content (or misc) objects";
        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("fcc31ea2-2a2a-44d7-b8b7-ae8bdbf34b39");

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedBaseClassMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public NamedBaseClassMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set first so that the relation index values below attach to this
            // UID.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // This class is registered as the NamedBaseClass system object.
            this.SetSystemObject(SystemObjects.NamedBaseClass);

            // Name, namespace and description are defined here. The index values that follow can
            // only be set on properties already in this list.
            this.DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_NAME,
                MainSystemMetaProperties.PROPERTY_UID_NAMESPACE,
                MainSystemMetaProperties.PROPERTY_UID_DESCR
            });

            // The negative indexes place these fields before any positively indexed property and
            // in the order name (-100), description (-90), namespace (-80). That order differs
            // from the definition order above, so it is the index that decides position.
            base.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_NAME, SystemStrings.index, -100);
            base.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_DESCR, SystemStrings.index, -90);
            base.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_NAMESPACE, SystemStrings.index, -80);
        }

        /// <summary>
        /// Gets describes what the metaclass inherits from.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is the misc object metaclass, which must be registered first.
            get => this.Environment.GetSystemMetaClass(SystemObjects.MiscObject);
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

        /// <summary>
        /// Get runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetRuntimeType() => typeof(ContentClass);

        /// <summary>
        /// Get system runtime type for the metaclass.
        /// </summary>
        /// <returns>Type of the class.</returns>
        public override Type GetSystemRuntimeType() => typeof(ContentClass);
    }
}
