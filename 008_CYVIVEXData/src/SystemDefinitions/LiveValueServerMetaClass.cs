/*
 * Defines the live value server metaclass, an interface-service class under the coded interface
 * metaclass. Its meta properties are update interval, active flag, URL and service login.
 * OPCServerMetaClass440 takes an instance of it as its parent.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class LiveValueServerMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("68E49372-4009-4244-8BD1-0A34D4F9454C");
        private const string NAME = "LIVEVALUE_SERVER";
        private const string NAMESPACE = "System.Interface.LiveValue";
        private const string DESCRIPTION = "Live value Server";

        public LiveValueServerMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            SetSystemObject(SystemObjects.MC_CLASSES__CODED_LIVEVALUE_SERVER);

            // Three of the UIDs come from LiveValueMetaProperties and the login UID comes from
            // InterfacingMetaProperties.
            DefineMetaProperties(new List<Guid>()
            {
                LiveValueMetaProperties.PROPERTY_UID_UPDATE_INTERVAL,
                LiveValueMetaProperties.PROPERTY_UID_ACTIVE,
                LiveValueMetaProperties.PROPERTY_UID_URL,
                InterfacingMetaProperties.PROPERTY_UID_SERVICE_LOGIN,
            });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Looked up through the environment on each read; setting the parent throws.
                return this.Environment.GetSystemMetaClass(SystemObjects.MC_CLASSES__CODED_INTERFACE);
            }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                // Always INTERFACE_SERVICE; writes are discarded.
                return MetaClassTypes.INTERFACE_SERVICE;
            }
            set
            {
            }
        }
    }
}
