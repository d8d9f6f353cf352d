/*
 * Declares VIEW in Custom.View as a business-object metadata class. It takes only an environment
 * and stores no parent. Inheritance resolves the BACKLINK system class from the environment on
 * each read. The property list it passes on has nothing added.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class CustomViewMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "VIEW";
        private const string NAMESPACE = "Custom.View";
        private const string DESCRIPTION = "Custom Views";
        public static Guid UID = Guid.Parse("2b8b1045-5ff8-4162-8faa-69bde63c1b2d");

        #endregion // System definitions

        #region Constructor
        public CustomViewMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // The list gets no entries, so no own properties are declared.
            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(properties);
        }
        #endregion // Constructor

        #region Properties
        public override MetaClass Inheritance
        {
            // Looked up on every read, not cached, so the parent is whatever GetSystemMetaClass
            // returns for BACKLINK at that time.
            get => Environment.GetSystemMetaClass(SystemObjects.BACKLINK);
            set => throw new NotImplementedException();
        }

        public override MetaClassTypes ClassType
        {
            get => MetaClassTypes.BUSINESS_OBJECT;
            // Assigned values are ignored.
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
