using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Content.ACM;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class QueryScope
    /// </summary>      
    public class QueryScopeMetaClass : SystemDesignMetaClass
    {        
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("9cb2486f-5f33-41fc-904c-ed01f3d376e8");


        const string NAME = "QUERYSCOPE";
        const string NAMESPACE = "System.ACM.Scopes";
        const string DESCRIPTION = "Query scope objects";


        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public QueryScopeMetaClass(CYVIVEXEnvironment environment) : base()
        {            
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Registered as QUERYSCOPE so other definitions can resolve it by system object.
            this.SetSystemObject(SystemObjects.QUERYSCOPE);
            

            // Defines only the query link; other properties come from the ACM scope parent.
            this.DefineMetaProperties(new List<Guid>
            {                 
                ACMMetaProperties.PROPERTY_UID_QUERY                
            });
            

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Query scopes inherit from ACMSCOPE, looked up from the environment on each
                // access.
                return Environment.GetSystemMetaClass(SystemObjects.ACMSCOPE);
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
                return MetaClassTypes.queryscope;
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
            return typeof(QueryScope);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // Same QueryScope type for the system and normal contexts.
            return typeof(QueryScope);
        }


    }
}
