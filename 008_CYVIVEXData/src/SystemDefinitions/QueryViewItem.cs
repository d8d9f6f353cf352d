using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class QUERYVIEWITEM
    /// </summary>      
    public class QueryViewItemMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("d9329aa5-da65-4fb6-9603-797ec1b5b2b2");


        const string NAME = "QUERYVIEWITEM";
        const string NAMESPACE = "System.View.Items";
        const string DESCRIPTION = "Query view items";


        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public QueryViewItemMetaClass(CYVIVEXEnvironment environment) : base()
        {
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            this.SetSystemObject(SystemObjects.QUERYVIEWITEM);

            // Uses the same query property as QueryScope, so a view item and a scope refer to a
            // query through one property.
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
                // Inherits from the property-view-based view item class, like RelatedViewItem
                // does.
                return Environment.GetSystemMetaClass(SystemObjects.PROPERTYVIEWBASEDVIEWITEM);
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
                return MetaClassTypes.queryviewitem;
            }
            set
            {
                // Class type stays queryviewitem; the setter only asserts in debug builds.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

    }
}
