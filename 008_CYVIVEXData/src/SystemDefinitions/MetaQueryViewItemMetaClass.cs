namespace CYVIVEX.Data.SystemDefinitions
{
    using System;
    using System.Collections.Generic;
    using CYVIVEX.Content.ACM;
    using CYVIVEX.Kernel;

    /// <summary>
    /// Metaclass definition for the meta query view item.
    /// </summary>
    public class MetaQueryViewItemMetaClass : SystemDesignMetaClass
    {
        private const String NAME = "METAQUERYVIEWITEM";
        private const String NAMESPACE = "System.View.Items";
        private const String DESCRIPTION = "Meta query view items";

        /// <summary>
        /// Id of the metaclass.
        /// </summary>
        public static Guid UID = Guid.Parse("7538C9CF-B026-420A-9C77-A1FED79CA230");

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaQueryViewItemMetaClass"/> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        public MetaQueryViewItemMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // The identity and environment are set first, because later calls attach data to this
            // UID.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // This class is registered under the ACM meta query view item system object key.
            this.SetSystemObject(SystemObjects.ACM_MetaQueryViewItem);

            // The only property added here is the default metaclass reference; the remaining
            // fields come from the view item parent.
            this.DefineMetaProperties(new List<Guid>()
            {
                ACMMetaProperties.PROPERTY_UID_DEFMETACLASS
            });
        }

        /// <summary>
        /// Gets metaclass parent.
        /// </summary>
        /// <value>The inheritance.</value>
        public override MetaClass Inheritance
        {
            // The parent is the ACM view item metaclass, which must already be registered.
            get => this.Environment.GetSystemMetaClass(SystemObjects.ACM_ViewItem);
            // The parent cannot be reassigned, and attempting it throws.
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the type of the class.
        /// </summary>
        /// <value>The type of the class.</value>
        public override MetaClassTypes ClassType
        {
            // Writes are ignored, so ClassType is always ACM_METAQUERYVIEWITEM.
            get => MetaClassTypes.ACM_METAQUERYVIEWITEM;
            set { }
        }
    }
}
