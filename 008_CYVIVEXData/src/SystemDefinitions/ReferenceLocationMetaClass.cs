using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;



namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Provides the meta information for the system class REFERENCE_LOCATION
    /// </summary>      
    public class ReferenceLocationMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// The UID of the metaclass
        /// </summary>        
        public static Guid UID = Guid.Parse("c2da47a2-1ad3-44a5-99ef-cf0947704549");
        /// <summary>
        /// Public and static; it is the classification UID attached in the constructor, so other
        /// code can test for reference locations with it.
        /// </summary>
        public static Guid SYSCLS_REFERENCE_LOCATION_UID = Guid.Parse("788b3114-554e-4a5b-881e-318b23d87129");


        const string NAME = "REFERENCE_LOCATION";
        const string NAMESPACE = "System.Geo";
        const string DESCRIPTION = "Reference locations";
        LocationRootMetaClass _parent;


        /// <summary>
        /// Initializes an instance of the meta class
        /// </summary>
        /// <param name="environment">The CYVIVEX environment</param>      
        public ReferenceLocationMetaClass(CYVIVEXEnvironment environment, LocationRootMetaClass parent)
            : base()
        {
            this.InitUidAndEnvironment(UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);

            // The parent is supplied by the caller rather than looked up; if null is passed,
            // Inheritance returns null.
            this._parent = parent;

            // Adds orientation on top of what the location root parent provides.
            this.DefineMetaProperties(new List<Guid>
            {
                BeaconMetaProperties.PROPERTY_UID_ORIENTATION,
            });

            // Tags the class with the reference-location classification declared above.
            this.DefineClassifications(new List<Guid>
            {
                SYSCLS_REFERENCE_LOCATION_UID
            });

        }

        /// <summary>
        /// Defines the Class from which this class inherits
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Returns the instance passed to the constructor, so it is fixed for this object's
                // lifetime.
                return _parent;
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
                return MetaClassTypes.definition;
            }
            set
            {
                // Class type stays definition; assignment is ignored in release builds.
                System.Diagnostics.Debug.Fail("Cannot set classtype");
            }
        }

    }
}
