using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class REFERENCE
    /// </summary>      
    public class ReferenceMetaClass : SystemDesignMetaClass
    {        
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("2eaeb7af-01be-4d8f-bc2c-2bbc6cc2a71b");

        const string NAME = "REFERENCE";
        const string NAMESPACE = "System.Reference";
        const string DESCRIPTION = "References";

        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public ReferenceMetaClass(CYVIVEXEnvironment environment) : base()
        {            
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            this.SetSystemObject(SystemObjects.REFERENCE);

            // Both properties receive relation property values below; keep the two lists in step.
            this.DefineMetaProperties(new List<Guid>
            {                 
                MainSystemMetaProperties.PROPERTY_UID_INDEX,                 
                MainSystemMetaProperties.PROPERTY_UID_TARGETTYPE,                 
            });

            // Same 10 and -1 arguments used by the other content configuration properties.
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_INDEX, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_TARGETTYPE, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // References inherit from the content configuration object.
                return Environment.GetSystemMetaClass(SystemObjects.CONTENTCONFIGURATIONOBJEKT);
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
                return MetaClassTypes.reference;
            }
            set
            {
                // The setter only asserts in debug builds and never changes the class type.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.Reference);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // Same Reference type for the system and normal contexts.
            return typeof(CYVIVEX.Kernel.Reference);
        }

        /// <summary>
        /// Enables change log entry for a meta property change
        /// </summary>
        /// <returns></returns>
        protected override bool DetermineValueChangeLogActive(CYVIVEX.Kernel.MetaProperty mProperty)
        {
            // inhibit change log on cashbased references
            return false;
        }


    }
}
