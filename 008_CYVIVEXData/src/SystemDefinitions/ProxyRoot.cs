/*
 * Builds the meta description of the PROXYROOT system class inside a given environment. The
 * constructor sets the UID and environment, then the name strings, then the system object, then
 * the property list. Unlike the other meta classes in this document, it derives from
 * SystemDesignMetaProxy and overrides MetaClass instead of Inheritance. The meta class is resolved
 * from Environment on every read. ClassType is fixed to proxyroot and cannot be changed through
 * its setter.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content;
using CYVIVEX.Kernel.Attributes;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class PROXYROOT
    /// </summary>      
    public class ProxyRootMetaClass : SystemDesignMetaProxy
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("f02efc5b-6d8b-4606-99a1-f952e721908d");


        /// <summary>
        /// These three strings go to InitStrings. Custom.Interface is the only namespace in these
        /// definitions that does not start with System.
        /// </summary>
        const string NAME = "PROXYROOT";
        const string NAMESPACE = "Custom.Interface";
        const string DESCRIPTION = "Proxy root";
        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public ProxyRootMetaClass(CYVIVEXEnvironment environment) : base()
        {            
            // Runs first, in the same order every constructor in these definitions follows:
            // identity and environment, then strings, then system object, then properties.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
               
            // Ties this meta class to the PROXYROOT entry of SystemObjects, the same key family
            // the environment lookups below use.
            this.SetSystemObject(SystemObjects.PROXYROOT);
            
            // Carries the main bookkeeping properties (timestamps, version, delete status,
            // sessions, tenant) together with paired import/export tracking properties, including
            // CYVIVEX_UID.
            this.DefineMetaProperties(new List<Guid>
            {                
                MainSystemMetaProperties.PROPERTY_UID_CTS,
                MainSystemMetaProperties.PROPERTY_UID_UTS,                    
                MainSystemMetaProperties.PROPERTY_UID_VERSION,                    
                MainSystemMetaProperties.PROPERTY_UID_DELSTATUS, 
                MainSystemMetaProperties.PROPERTY_UID_CREATESESSION, 
                MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION, 
                MainSystemMetaProperties.PROPERTY_UID_TENANT, 
                InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_EXPORT_TS,  
                InterfacingMetaProperties.PROPERTY_UID_EXTERNAL_IMPORT_TS,  
                InterfacingMetaProperties.PROPERTY_UID_EXPORT_TS,  
                InterfacingMetaProperties.PROPERTY_UID_IMPORT_TS,  
                InterfacingMetaProperties.PROPERTY_UID_IMPORT_HASH,  
                InterfacingMetaProperties.PROPERTY_UID_EXPORT_HASH,  
                InterfacingMetaProperties.PROPERTY_UID_EXPORT_STATUS,  
                InterfacingMetaProperties.PROPERTY_UID_IMPORT_STATUS,  
                InterfacingMetaProperties.PROPERTY_UID_IMPORT_DELETE_STATUS,  
                InterfacingMetaProperties.PROPERTY_UID_EXPORT_DELETE_STATUS,  
                InterfacingMetaProperties.PROPERTY_UID_IMPORT_TARGET,  
                InterfacingMetaProperties.PROPERTY_UID_IMPORT_VERSION,  
                InterfacingMetaProperties.PROPERTY_UID_EXPORT_VERSION,  
                InterfacingMetaProperties.PROPERTY_UID_EXPORT_TARGETVERSION,  
                InterfacingMetaProperties.PROPERTY_UID_IMPORT_TARGETVERSION,  
                InterfacingMetaProperties.PROPERTY_UID_CYVIVEX_UID,
            });

           
            
        }

        /// <summary>
        /// Defines the meta class of this proxy
        /// </summary>
        public override MetaClass MetaClass
        {
            get
            {
                // Looked up anew on each read instead of stored, so it returns whatever
                // PROXYROOTMETACLASS entry the environment holds at that moment. With no setter
                // declared, callers cannot reassign it.
                return Environment.GetSystemMetaClass(SystemObjects.PROXYROOTMETACLASS);
            }
           
        }

        /// <summary>
        /// Defines the class type
        /// </summary>
        public override MetaClassTypes ClassType
        {
            get
            {
                // Constant result, so a proxy root is always reported as proxyroot whatever the
                // setter was asked to do.
                return MetaClassTypes.proxyroot;
            }
            set
            {
                // Debug.Fail only raises an assertion in debug builds and does nothing in release
                // builds. In both cases the getter keeps returning proxyroot, so a write is
                // silently ignored in release.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }     

    }
}
