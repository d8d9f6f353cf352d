using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class PROXYATTRIBUTE
    /// </summary>      
    public class ProxyAttributeMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("64453cf0-f21c-451c-b4d6-0378c763b9e5");


        const string NAME = "PROXYATTRIBUTE";
        const string NAMESPACE = "System.Main.Attribute";
        const string DESCRIPTION = "Proxy attributes";
        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public ProxyAttributeMetaClass(CYVIVEXEnvironment environment) : base()
        {            
            // UID and environment are set first, since the inherited lookups in this class go
            // through Environment.
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
               
            // Registers this definition as the PROXYATTRIBUTE system object, so other classes can
            // resolve it with GetSystemMetaClass.
            this.SetSystemObject(SystemObjects.PROXYATTRIBUTE);  

              
            // Adds these three interfacing properties on top of whatever ATTRIBUTE supplies
            // through inheritance.
            this.DefineMetaProperties(new List<Guid>
            { 
                InterfacingMetaProperties.PROPERTY_UID_LK_PROXYREFERENCE,  
                InterfacingMetaProperties.PROPERTY_UID_ITS,  
                InterfacingMetaProperties.PROPERTY_UID_QUALITY,  
            });
           
            
        }


        /// <summary>
        /// Defines the Class from which this classs inherits - DEFAULT!
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // The parent is looked up from the environment on every read, not cached, so it
                // follows whatever ATTRIBUTE is registered at that moment.
                return Environment.GetSystemMetaClass(SystemObjects.ATTRIBUTE);
            }
            set
            {
                // Inheritance is fixed for system classes, and any attempt to reassign it throws.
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
                return MetaClassTypes.proxyattribute;
            }
            set
            {
                // Only asserts in debug builds; in release builds the assignment is silently
                // ignored and the getter still returns proxyattribute.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            return typeof(ProxyAttribute);
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // Matches GetRuntimeType, so system and normal contexts create the same ProxyAttribute
            // type.
            return typeof(ProxyAttribute);
        }

    }
}
