/*
 * Extends the mobile session metaclass with login name, license expiry, client name, kernel and
 * customizing versions, and license key meta properties.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MobileSessionMetaClassV480 : MobileSessionMetaClass
    {
        public MobileSessionMetaClassV480(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }

        protected override List<Guid> GetMetaProperties()
        {
            // A null base list is replaced by an empty one so the appends still succeed. Entries
            // are added without any duplicate check.
            var list = base.GetMetaProperties() ?? new List<Guid>();

            list.Add(SessionMetaProperties.PROPERTY_UID_LOGINNAME);
            list.Add(MetaProperties_V480a.PROPERTY_UID_LICENSE_EXPIRE_TS);
            
            list.Add(MetaProperties_V480a.PROPERTY_UID_CLIENT_NAME);
            list.Add(MetaProperties_V480a.PROPERTY_UID_KERNEL_VERSION);
            list.Add(MetaProperties_V480a.PROPERTY_UID_CUSTOMIZING_VERSION);
            list.Add(MetaProperties_V480a.PROPERTY_UID_LICENSE_KEY);

            return list;
        }
    }
}
