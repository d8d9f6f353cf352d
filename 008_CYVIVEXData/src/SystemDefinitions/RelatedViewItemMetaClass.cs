using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;


namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class RELATEDVIEWITEMS
    /// </summary>      
    public class RelatedViewItemMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("4926f368-b481-4635-800b-362d5e0a06b0");


        const string NAME = "RELATEDVIEWITEMS";
        const string NAMESPACE = "System.View.Main";
        const string DESCRIPTION = "Relation- or reference-based view items";


        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public RelatedViewItemMetaClass(CYVIVEXEnvironment environment) : base()
        {
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // Registered as RELATEDVIEWITEMS; ReferenceViewItem and RelationViewItem resolve this
            // object as their parent.
            this.SetSystemObject(SystemObjects.RELATEDVIEWITEMS);

            // Properties shared by both relation and reference view items.
            this.DefineMetaProperties(new List<Guid>
            {
                ACMMetaProperties.PROPERTY_UID_DEFMETACLASS,
                ACMMetaProperties.PROPERTY_UID_REVERSE,
            });

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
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
                // Reported as an abstract class; only the derived view item classes have a
                // concrete class type.
                return MetaClassTypes.abstractclass;
            }
            set
            {
                // The setter has no effect outside debug builds.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

    }
}
