/*
 * Declares DELETE_CONFIGURATION in System.Main.Base, a metadata class that takes only an
 * environment and resolves its parent, the MAINBASE system class, from the environment on each
 * read. It defines three properties: a delete target, a soft delete limit and a hard delete limit.
 * It is flagged as business object, cluster object and configuration at once.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class DeleteConfigurationMetaClass : SystemDesignMetaClass
    {
        #region System definitions

        private const string NAME = "DELETE_CONFIGURATION";
        private const string NAMESPACE = "System.Main.Base";
        private const string DESCRIPTION = "Delete Configuration";
        /// <summary>
        /// Public static, so other code can find this class by identifier; the constructor
        /// registers it through InitUidAndEnvironment.
        /// </summary>
        public static Guid UID = Guid.Parse("11577d11-ba6a-4c4f-a7ca-59fc3aef4f1d");

        #endregion // System definitions

        #region Constructor
        public DeleteConfigurationMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // general init
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Three property identifiers are passed: the delete target and the two limits. The
            // identifiers for the soft and hard limits are separate, so each limit is its own
            // property.
            DefineMetaProperties(new List<Guid> {
                MainSystemMetaProperties.PROPERTY_UID_DELETE_TARGET,
                MainSystemMetaProperties.PROPERTY_UID_SOFT_DELETE_LIMIT,
                MainSystemMetaProperties.PROPERTY_UID_HARD_DELETE_LIMIT
            });
        }
        #endregion // Constructor

        #region Properties
        public override MetaClass Inheritance
        {
            // Evaluated on every read and not cached.
            get => Environment.GetSystemMetaClass(SystemObjects.MAINBASE);
            set => throw new NotImplementedException();
        }

        public override MetaClassTypes ClassType
        {
            // Combined with bitwise OR, so a test for any of BUSINESS_OBJECT, CLUSTER_OBJECT or
            // CONFIGURATION on this value finds it set.
            get => MetaClassTypes.BUSINESS_OBJECT | MetaClassTypes.CLUSTER_OBJECT | MetaClassTypes.CONFIGURATION;
            // Assignments are ignored, so the three flags stay fixed.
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
