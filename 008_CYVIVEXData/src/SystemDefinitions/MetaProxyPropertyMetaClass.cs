namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the meta proxy property.
    /// </summary>
    public class MetaProxyPropertyMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "METAPROXYPROPERTY";
        private const String NAMESPACE = "System.Interface";
        private const String DESCRIPTION = "MetaProxy MetaProperties";

        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("1b1d1dfa-f765-497a-9f2e-6ee1aae724c7");

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaProxyPropertyMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public MetaProxyPropertyMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity is set first so that the later registration and property definition
            // refer to this UID.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // This class is registered as the MetaProxyPropertyMetaClass system object, so lookups
            // under that key return this definition.
            this.SetSystemObject(SystemObjects.MetaProxyPropertyMetaClass);

            // The list comes from a virtual method, so a subclass can extend it by overriding.
            // That override runs before the derived constructor body, so it must not depend on the
            // subclass's own fields.
            this.DefineMetaProperties(this.GetMetaProperties());
        }

        /// <summary>
        /// The list holds the external key plus four ids, in import and export pairs, with one id
        /// and one reference id on each side.
        /// </summary>
        protected virtual List<Guid> GetMetaProperties() => new List<Guid>()
            {
                InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_KEY,
                MetaProxyPropertyMetaProperties.PROPERTY_UID_IMPID,
                MetaProxyPropertyMetaProperties.PROPERTY_UID_IMPREFID,
                MetaProxyPropertyMetaProperties.PROPERTY_UID_EXPID,
                MetaProxyPropertyMetaProperties.PROPERTY_UID_EXPREFID
            };

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // A proxy property inherits from the meta property metaclass, and that metaclass must
            // be resolvable in the environment.
            get => this.Environment.GetSystemMetaClass(SystemObjects.MetaPropertyMetaClass);
            // The parent cannot be reassigned.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets or sets class type.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // The setter is a no-op, so ClassType always reads METAPROXYPROPERTY.
            get => MetaClassTypes.METAPROXYPROPERTY;
            set { }
        }
    }
}
