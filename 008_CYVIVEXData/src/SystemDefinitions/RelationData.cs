/*
 * Builds the meta description of the RELATIONDATA system class, the base template for relation
 * data. The constructor defines nine properties: the common bookkeeping set plus the left and
 * right UIDs. It then calls SetRelationPropertyValue for eight of them, each with its own number
 * from 1000 to 1007. Inheritance returns null, so this class has no parent. SYSREL_QUERY inherits
 * from it by looking up SystemObjects.RELATIONDATA. Both runtime type getters return
 * Kernel.RelationData.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class RELATIONDATA
    /// </summary>      
    public class RelationDataMetaClass : SystemDesignMetaClass
    {        
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("aa107c40-9fd2-4177-8fd2-4971ae4539f9");

        /// <summary>
        /// Passed to InitStrings. The namespace System.Relation.Template differs from
        /// System.Relation.Data, which SYSREL_QUERY uses.
        /// </summary>
        const string NAME = "RELATIONDATA";
        const string NAMESPACE = "System.Relation.Template";
        const string DESCRIPTION = "Relation data";

        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public RelationDataMetaClass(CYVIVEXEnvironment environment) : base()
        {            
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Registers this class under SystemObjects.RELATIONDATA, the key that SYSREL_QUERY's
            // Inheritance getter resolves.
            this.SetSystemObject(SystemObjects.RELATIONDATA);

            // The same seven bookkeeping properties PROXYROOT lists, with LEFTUID and RIGHTUID
            // added.
            this.DefineMetaProperties(new List<Guid>
            {                 
                MainSystemMetaProperties.PROPERTY_UID_CTS,                 
                MainSystemMetaProperties.PROPERTY_UID_UTS,                 
                MainSystemMetaProperties.PROPERTY_UID_VERSION,                 
                MainSystemMetaProperties.PROPERTY_UID_DELSTATUS,                 
                MainSystemMetaProperties.PROPERTY_UID_CREATESESSION,                 
                MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION,                 
                MainSystemMetaProperties.PROPERTY_UID_TENANT,                 
                MainSystemMetaProperties.PROPERTY_UID_LEFTUID,                 
                MainSystemMetaProperties.PROPERTY_UID_RIGHTUID,                 
            });

            // The third argument rises by one per call in the order of these calls, not the order
            // of the list above. For example, CREATESESSION gets 1000 and CTS gets 1002 even
            // though CTS is listed first. TENANT gets no call here. The other classes in these
            // definitions pass 10 for every property; the fourth argument is -1 in every call.
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_CREATESESSION, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 1000, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 1001, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_CTS, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 1002, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_UTS, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 1003, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_VERSION, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 1004, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_DELSTATUS, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 1005, -1);                 
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_LEFTUID, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 1006, -1);                 
            // RIGHTUID takes the last number, 1007, directly after LEFTUID's 1006.
            SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_RIGHTUID, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 1007, -1);                 

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Null makes RELATIONDATA a root in the inheritance chain, while the other meta
                // classes here return a parent from the environment or a stored field.
                return null;
            }
            set
            {
                // Any write throws at runtime in every build, unlike the ClassType setter below,
                // which only asserts.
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
                return MetaClassTypes.relationdata;
            }
            set
            {
                // Only a debug assertion; in release builds the write is ignored and relationdata
                // is still returned.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            // Normal and system context both create Kernel.RelationData, the same type
            // SYSREL_QUERY reports.
            return typeof(CYVIVEX.Kernel.RelationData);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // Kept identical to GetRuntimeType, so access in a system context creates no separate
            // runtime class.
            return typeof(CYVIVEX.Kernel.RelationData);
        }


    }
}
