using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class QUERY
    /// </summary>      
    public class QueryMetaClass : SystemDesignMetaClass
    {        
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("aa522567-a715-471d-bd46-28fec73cc6e9");

        const string NAME = "QUERY";
        const string NAMESPACE = "System.Query";
        const string DESCRIPTION = "Query objects";

        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public QueryMetaClass(CYVIVEXEnvironment environment) : base()
        {            
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            this.SetSystemObject(SystemObjects.QUERY);

            // FILTERCLASS is the only property a query defines itself; the rest come through
            // inheritance.
            this.DefineMetaProperties(new List<Guid>
            {                 
                QueryMetaProperties.PROPERTY_UID_FILTERCLASS,
            });

            // Queries carry the query classification, so they are identified by that
            // classification UID.
            this.DefineClassifications(new List<Guid>
            {                 
                CYVIVEX.Kernel.Classification.QueryClassification.GUID,
            });
            // Uses the same 10 and -1 arguments as the other content configuration properties.
            SetRelationPropertyValue(QueryMetaProperties.PROPERTY_UID_FILTERCLASS, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Resolved on each read; the parent is the content configuration object.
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
                return MetaClassTypes.query;
            }
            set
            {
                // Debug-only assertion; the class type stays query.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.Query);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // The system context uses the same Query type as the normal context.
            return typeof(CYVIVEX.Kernel.Query);
        }


    }
}
