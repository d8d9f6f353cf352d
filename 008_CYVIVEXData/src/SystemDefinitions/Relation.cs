using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class RELATION
    /// </summary>      
    public class RelationMetaClass : SystemDesignMetaClass
    {        
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("30eed3ef-ac7a-4234-a1e8-1d785241fcd2");

        const string NAME = "RELATION";
        const string NAMESPACE = "System.Relation";
        const string DESCRIPTION = "Relationships";

        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public RelationMetaClass(CYVIVEXEnvironment environment) : base()
        {            
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            this.SetSystemObject(SystemObjects.RELATION);

            // Left and right target types, plus the relation data object and its meta class.
            this.DefineMetaProperties(new List<Guid>
            {                 
                MainSystemMetaProperties.PROPERTY_UID_TARGETTYPELEFT,                 
                MainSystemMetaProperties.PROPERTY_UID_TARGETTYPERIGHT,                 
                MainSystemMetaProperties.PROPERTY_UID_RELATIONDATA,                 
                MainSystemMetaProperties.PROPERTY_UID_RELATIONDATAMETACLASS,                 
            });

            // Each of the four properties gets the same 10 and -1 arguments.
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_TARGETTYPELEFT, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_TARGETTYPERIGHT, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_RELATIONDATA, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_RELATIONDATAMETACLASS, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 

        }

        /// <summary>
        /// Always true, so the content of every relation is treated as system relevant.
        /// </summary>
        public override bool ContentIsSystemRelevant { get { return true; } }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Relations inherit from the content configuration object.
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
                return MetaClassTypes.relation;
            }
            set
            {
                // Class type stays relation; release builds ignore assignment.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.Relationship);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // Relationship is the runtime type in both contexts.
            return typeof(CYVIVEX.Kernel.Relationship);
        }


    }
}
