/*
 * Declares WORKFLOW in Custom.Workflow, a business-object metadata class that takes only an
 * environment. Its parent is the WORKFLOW system class, looked up through the environment each
 * time Inheritance is read rather than stored. The class passes on a property list with nothing
 * added, so it declares no properties of its own.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomWorkflowMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "WORKFLOW";
        private const string NAMESPACE = "Custom.Workflow";
        private const string DESCRIPTION = "Custom workflow objects";
        /// <summary>
        /// Public static identifier; the uppercase text parses to the same value as lowercase.
        /// </summary>
        public static Guid UID = Guid.Parse("73151F81-9E9E-4C7E-BFF6-3C4033CA87D4");

        #endregion // System definitions

        #region Constructor
        public CustomWorkflowMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(properties);
        }
        #endregion // Constructor

        #region Properties
        public override MetaClass Inheritance
        {
            // Resolved on each access with nothing cached; the system object shares the name
            // WORKFLOW with this class but is a separate entry looked up from the environment.
            get => Environment.GetSystemMetaClass(SystemObjects.WORKFLOW);
            set => throw new NotImplementedException();
        }

        public override MetaClassTypes ClassType
        {
            get => MetaClassTypes.BUSINESS_OBJECT;
            // Writes have no effect, so reads stay BUSINESS_OBJECT.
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
