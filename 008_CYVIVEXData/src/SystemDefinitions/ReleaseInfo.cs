using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class RELEASEINFO
    /// </summary>      
    public class ReleaseInfoMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("7a5c89e6-84c4-4ba3-89c9-cd8b81df7e26");

        const string NAME = "RELEASEINFO";
        const string NAMESPACE = "System.Main.Base";
        const string DESCRIPTION = "Release info objects";

        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public ReleaseInfoMetaClass(CYVIVEXEnvironment environment) : base()
        {
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            this.SetSystemObject(SystemObjects.RELEASEINFO);

            // Source code and kernel version on top of the FILE properties it inherits.
            this.DefineMetaProperties(new List<Guid>
            {
                CustomizingMetaProperties.PROPERTY_UID_SOURCECODE,
                CustomizingMetaProperties.PROPERTY_UID_KERNEL_VERSION
            });

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Release info objects inherit from FILE, so they are file objects.
                return Environment.GetSystemMetaClass(SystemObjects.FILE);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Defines the class type
        /// </summary>
        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.releaseinfo;
            }
            set
            {
                // Assignment is ignored outside debug builds.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.ReleaseInfo);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // Same ReleaseInfo type for the system and normal contexts.
            return typeof(CYVIVEX.Kernel.ReleaseInfo);
        }


    }
}
