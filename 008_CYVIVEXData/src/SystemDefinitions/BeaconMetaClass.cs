/*
 * Defines the BEACON meta class in System.Geo for beacon configurations, with five beacon meta
 * properties. Its parent is given by the caller instead of being looked up from Environment. It
 * calls no SetSystemObject and is typed only as Persantent.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Content.Service;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class BeaconMetaClass : SystemDesignMetaClass
    {
        #region Constants

        private const string NAME = "BEACON";
        private const string NAMESPACE = "System.Geo";
        private const string DESCRIPTION = "Beacon configurations";

        #endregion

        /// <summary>
        /// Set once in the constructor. Inheritance returns it exactly as passed, null included.
        /// </summary>
        private LocationRootMetaClass _parent;

        /// <summary>
        /// The caller must build the LocationRootMetaClass first and pass it in, and this class
        /// keeps a reference to that object.
        /// </summary>
        public BeaconMetaClass(CYVIVEXEnvironment environment, LocationRootMetaClass parent)
            : base()
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            _parent = parent;
            DefineMetaProperties(new List<Guid>() { BeaconMetaProperties.PROPERTY_UID_UUID,
                                                    BeaconMetaProperties.PROPERTY_UID_TRANS_POWER,
                                                    BeaconMetaProperties.PROPERTY_UID_PROPAGATION_FACTOR,
                                                    BeaconMetaProperties.PROPERTY_UID_MAJOR,
                                                    BeaconMetaProperties.PROPERTY_UID_MINOR});
        }

        #region base definitions

        public override MetaClass Inheritance
        {
            get
            {
                return _parent;
            }
            set
            {
                throw new NotImplementedException();
            }
        }



        /// <summary>
        /// Fix the property Type of the object described
        /// </summary>
        public override MetaClassTypes ClassType
        {
            get
            {
                // Only the Persantent flag, without Storable or a class-kind flag. The setter
                // ignores assignments.
                return MetaClassTypes.Persantent;
            }
            set
            {
            }
        }

        #endregion

        public static Guid UID = Guid.Parse("5ac06bb9-a32a-4a59-9038-325981823675");

    }

}
