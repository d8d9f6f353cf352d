using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class RELATIONVIEWITEM
    /// </summary>      
    public class RelationViewItemMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("6dea746f-4bdf-44f5-858e-6ee597db01dc");


        const string NAME = "RELATIONVIEWITEM";
        const string NAMESPACE = "System.View.Items";
        const string DESCRIPTION = "Relation-based view items";


        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public RelationViewItemMetaClass(CYVIVEXEnvironment environment) : base()
        {
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            this.SetSystemObject(SystemObjects.RELATIONVIEWITEM);

            // The relation itself; definition class and direction come from RELATEDVIEWITEMS.
            this.DefineMetaProperties(new List<Guid>
            {
                MainSystemMetaProperties.PROPERTY_UID_RELATION,                                
            });

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Inherits from RELATEDVIEWITEMS, looked up from the environment on each read.
                return Environment.GetSystemMetaClass(SystemObjects.RELATEDVIEWITEMS);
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
                return MetaClassTypes.relationviewitem;
            }
            set
            {
                // Class type stays relationviewitem.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

    }
}
