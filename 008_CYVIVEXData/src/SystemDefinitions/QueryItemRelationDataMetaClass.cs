using System;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class SYSREL_QUERY
    /// </summary>      
    public class QueryItemRelationDataMetaClass : SystemDesignMetaClass
    {        
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("7d081d3d-3e98-4207-8021-b171fc9434cd");

        const string NAME = "SYSREL_QUERY";
        const string NAMESPACE = "System.Relation.Data";
        const string DESCRIPTION = "Query to query item relation data";

        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public QueryItemRelationDataMetaClass(CYVIVEXEnvironment environment) : base()
        {            
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // An empty list, so this class defines no meta properties of its own.
            CYVIVEXClassList<MetaProperty> list = new CYVIVEXClassList<MetaProperty>();
            
            this.DefineMetaProperties(list);

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Inherits from the RELATIONDATA system class, so it depends on that class being
                // registered in the environment.
                return Environment.GetSystemMetaClass(SystemObjects.RELATIONDATA);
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
                return MetaClassTypes.relationdata;
            }
            set
            {
                // Class type is fixed at relationdata; release builds ignore assignment.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

        /// <summary>
        /// Defines the runtime type
        /// </summary>
        /// <returns></returns>
        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEX.Kernel.RelationData);
        }

        /// <summary>
        /// Defines the runtime type. Allows access to system properties in a system context
        /// </summary>
        /// <returns></returns>
        public override Type GetSystemRuntimeType()
        {
            // Same RelationData runtime type as the base RELATIONDATA class.
            return typeof(CYVIVEX.Kernel.RelationData);
        }


    }
}
