/*
 * Defines the dispatching metaclass, a workflow-object subclass with a single details meta
 * property. The constructor sets identity, strings and system object, then defines meta properties
 * from the virtual GetMetaProperties so that derived classes can extend the list. Its own
 * metaclass is the coded workflow metaclass, reported as an id by GetMetaClassId and as an object
 * by MetaClass.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class DispatchingMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("3818184C-640E-4ED9-90DF-6D8C135ADE29");
        private const string NAME = "DISPATCHING";
        private const string NAMESPACE = "Custom.Interface.Administration";
        private const string DESCRIPTION = "Dispatching objects";

        // ----------------------------------------------------------------------------------
        public DispatchingMetaClass(CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            SetSystemObject(SystemObjects.MC_CLASSES__CODED_DISPATCHING);

            // GetMetaProperties is virtual and called from here, so an override runs before the
            // derived constructor body and must not rely on fields that body sets.
            DefineMetaProperties(GetMetaProperties());
        }
	    // ----------------------------------------------------------------------------------

        protected virtual List<Guid> GetMetaProperties()
        {
            return new List<Guid>()
            {
                MetaProperties_V470a.PROPERTY_UID_DETAILS
            };
        }

        // ----------------------------------------------------------------------------------

        public override MetaClass Inheritance
        {
            get
            {
                return this.Environment.GetSystemMetaClass(SystemObjects.MC_CLASSES__CODED_WORKFLOWOBJECT);
            }
            set { throw new System.NotImplementedException(); }
        }

        // ----------------------------------------------------------------------------------

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.GLOBAL_CLASS_DISPATCHING;
            }
            set { }
        }

        // ----------------------------------------------------------------------------------

        protected override Guid? GetMetaClassId()
        {
            // A UID from the base wins; the environment lookup below is only a fallback.
            var uid = base.GetMetaClassId();
            if (uid.HasValue)
            {
                return uid.Value;
            }

            Guid result;
            // Falls back to the workflow metaclass system object. If the environment cannot
            // resolve that either, the result is null.
            if (Environment.TryGetSystemObjectUID(SystemObjects.MC_CLASSES__CODED_WORKFLOWMETACLASS, out result))
            {
                return result;
            }
            return null;
        }

        public override MetaClass MetaClass
        {
            get
            {
                // Always the workflow metaclass from the environment, even when GetMetaClassId
                // returned a UID from the base.
                return Environment.GetSystemMetaClass(SystemObjects.MC_CLASSES__CODED_WORKFLOWMETACLASS);
            }
        }
    }
}
