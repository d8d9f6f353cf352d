/*
 * Declares SATELLITE in Custom.ACM. It inherits from the ALPHANUMERIC system class, which is
 * fetched from the environment on each read of Inheritance. Unlike the other classes in this
 * document, it is typed as a cluster object and singleton instead of a business object. It defines
 * no properties of its own.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomSatelliteMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "SATELLITE";
        private const string NAMESPACE = "Custom.ACM";
        private const string DESCRIPTION = "Custom satellite objects";
        public static Guid UID = Guid.Parse("f2254040-a8ba-4bb0-b8a6-6601852dc3a4");

        #endregion // System definitions

        #region Constructor
        public CustomSatelliteMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // No entries are added before the call.
            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
            DefineMetaProperties(properties);
        }
        #endregion // Constructor

        #region Properties
        public override MetaClass Inheritance
        {
            // Evaluated on every read, with no cached result.
            get => Environment.GetSystemMetaClass(SystemObjects.ALPHANUMERIC);
            set => throw new NotImplementedException();
        }

        public override MetaClassTypes ClassType
        {
            // The two flags are combined with bitwise OR, so a test for either CLUSTER_OBJECT or
            // SINGLETON on this value finds it set, while BUSINESS_OBJECT is not included.
            get => MetaClassTypes.CLUSTER_OBJECT | MetaClassTypes.SINGLETON;
            // Assignments are ignored, so the combined flags stay fixed.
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
