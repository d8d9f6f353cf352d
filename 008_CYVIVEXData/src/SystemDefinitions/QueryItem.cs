using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class QUERYITEM
    /// </summary>      
    public class QueryItemMetaClass : SystemDesignMetaClass
    {        
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("c5b9ae0d-55cd-4153-b6e0-0c4fe907c8a0");

        const string NAME = "QUERYITEM";
        const string NAMESPACE = "System.Query";
        const string DESCRIPTION = "Query items";

        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public QueryItemMetaClass(CYVIVEXEnvironment environment) : base()
        {            
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            this.SetSystemObject(SystemObjects.QUERYITEM);

            // Every property listed here also gets a relation property value below; a property
            // added here without a matching call gets none.
            this.DefineMetaProperties(new List<Guid>
            {                 
                QueryMetaProperties.PROPERTY_UID_ISNULL,
                QueryMetaProperties.PROPERTY_UID_OPERATOR,
                QueryMetaProperties.PROPERTY_UID_LIKECOMPARISON,
                QueryMetaProperties.PROPERTY_UID_INDEX,
                QueryMetaProperties.PROPERTY_UID_LOGICALAND,
                QueryMetaProperties.PROPERTY_UID_FILTERVALUE,
            });

            // All six query item properties use the same arguments, 10 and -1, against the content
            // configuration object class.
            SetRelationPropertyValue(QueryMetaProperties.PROPERTY_UID_ISNULL, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 
            SetRelationPropertyValue(QueryMetaProperties.PROPERTY_UID_OPERATOR, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 
            SetRelationPropertyValue(QueryMetaProperties.PROPERTY_UID_LIKECOMPARISON, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 
            SetRelationPropertyValue(QueryMetaProperties.PROPERTY_UID_INDEX, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 
            SetRelationPropertyValue(QueryMetaProperties.PROPERTY_UID_LOGICALAND, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 
            SetRelationPropertyValue(QueryMetaProperties.PROPERTY_UID_FILTERVALUE, SystemStrings.UID_SYS_CONTENT_CONFIGURATION_OBJECT_UID, 10, -1);                 

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Query items inherit from the content configuration object, resolved from the
                // environment on each read.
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
                return MetaClassTypes.queryitem;
            }
            set
            {
                // The setter has no effect outside debug builds.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.QueryItem);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // The system context uses the same QueryItem type as the normal context.
            return typeof(CYVIVEX.Kernel.QueryItem);
        }


    }
}
