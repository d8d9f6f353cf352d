/*
 * Declares the business-object metadata class RELATIONVIEWITEM in Custom.View.Items. It takes only
 * an environment. Its parent is not stored but looked up from the environment as the
 * RELATIONVIEWITEM system class each time Inheritance is read, and the property list it defines
 * has no entries added.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomRelationViewItemMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "RELATIONVIEWITEM";
        private const string NAMESPACE = "Custom.View.Items";
        private const string DESCRIPTION = "Relation-based view items";
        /// <summary>
        /// Exposed publicly so other code can identify this class; the constructor registers it
        /// through InitUidAndEnvironment.
        /// </summary>
        public static Guid UID = Guid.Parse("3a6e6049-d7eb-49b9-b077-2762b6a8f804");

        #endregion // System definitions

        #region Constructor
        public CustomRelationViewItemMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // No entries are added, so no own properties are declared.
            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(properties);
        }
        #endregion // Constructor

        #region Properties
        public override MetaClass Inheritance
        {
            // Resolved on every access rather than cached, so the result follows whatever
            // GetSystemMetaClass currently returns.
            get => Environment.GetSystemMetaClass(SystemObjects.RELATIONVIEWITEM);
            set => throw new NotImplementedException();
        }

        public override MetaClassTypes ClassType
        {
            get => MetaClassTypes.BUSINESS_OBJECT;
            // Values written here are discarded.
            set
            {
                // already set in inheritance  
            }
        }
        #endregion // Properties

        #region Helper methods
        #endregion // Helper methods

        #region Shortcuts
        #endregion // Shortcuts

    }
}
