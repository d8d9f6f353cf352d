/*
 * Defines the meta class for satellite objects in the ACM namespace under a fixed UID, tied to the
 * Satellite system object. The constructor declares a single metaproperty, device status, taken
 * from MainSystemMetaProperties. Inheritance is the environment's MetaRoot meta class, resolved on
 * each read, and the class type is always VersionedClass. It has no runtime-type overrides, so the
 * base implementations apply.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class SatelliteMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SATELLITE";
        private const string NAMESPACE = "System.ACM";
        private const string DESCRIPTION = "Satellite objects";
        /// <summary>
        /// Identity passed to InitUidAndEnvironment first in the constructor.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("b33d6dbf-7184-4209-85e8-84759f0dffed");

        public SatelliteMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(SatelliteMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            //
            // define metaproperties (add metaproperty to the list for each required property)
            //
            this.SetSystemObject(SystemObjects.Satellite);
            // Device status is the only metaproperty declared at this level.
            DefineMetaProperties(new List<Guid>()
            {
                  MainSystemMetaProperties.PROPERTY_UID_DEVICESTATUS
            });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved from the environment each time it is read.
                return this.Environment.GetSystemMetaClass(SystemObjects.MetaRoot);
            }
            set
            {
                // Assignment throws, so the parent stays as returned here.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.VersionedClass;
            }
            // Setter ignores its value; VersionedClass is always returned.
            set { }
        }
    }
}
