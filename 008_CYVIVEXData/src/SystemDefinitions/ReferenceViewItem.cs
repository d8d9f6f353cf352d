using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class REFERENCEVIEWITEM
    /// </summary>      
    public class ReferenceViewItemMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("26dc0c76-a578-4ce5-946e-8768966d6c5f");


        const string NAME = "REFERENCEVIEWITEM";
        const string NAMESPACE = "System.View.Items";
        const string DESCRIPTION = "Reference-based view items";


        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public ReferenceViewItemMetaClass(CYVIVEXEnvironment environment) : base()
        {
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            this.SetSystemObject(SystemObjects.REFERENCEVIEWITEM);

            // The reference property together with its reverse reference type.
            this.DefineMetaProperties(new List<Guid>
            {
                ACMMetaProperties.PROPERTY_UID_REFERENCE,
                ACMMetaProperties.PROPERTY_UID_REVERSEREFTYPE
            });

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Inherits from RELATEDVIEWITEMS, the same parent as RelationViewItem.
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
                return MetaClassTypes.referenceviewitem;
            }
            set
            {
                // Class type stays referenceviewitem.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }



    }
}
