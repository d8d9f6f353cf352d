/*
 * Extends the OPC server metaclass with a live value server metaclass as its parent. Its meta
 * property list holds certificate, transport profile and OPC UA security settings.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class OPCServerMetaClass440 : OPCServerMetaClass
    {
        protected LiveValueServerMetaClass Parent { get; private set; }

        public OPCServerMetaClass440(CYVIVEXEnvironment environment, LiveValueServerMetaClass parent)
            : base(environment)
        {
            // Assigned only after the base constructor has run, so Parent is still null while base
            // construction is in progress.
            Parent = parent;
        }

	    protected override List<Guid> GetMetaProperties()
	    {
            // Replaces the base list instead of extending it; only these five UIDs are returned.
            return new List<Guid>()
            {
                LiveValueMetaProperties.PROPERTY_UID_CERTIFICATESTORETYPE,
                LiveValueMetaProperties.PROPERTY_UID_CERTIFICATESUBJECT,
                LiveValueMetaProperties.PROPERTY_UID_CERTIFICATESTOREPATH,
                LiveValueMetaProperties.PROPERTY_UID_TRANSPORTPROFILETYPE,
                LiveValueMetaProperties.PROPERTY_UID_OPCUA_MESSAGE_SECURITY_MODE
            };
	    }

        public override MetaClass Inheritance
        {
            get
            {
                return Parent;
            }
            set { throw new System.NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.INTERFACE_OPCSERVER;
            }
            set
            {
            }
        }
    }
}
