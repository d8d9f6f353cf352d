/*
 * Extends the meta proxy property metaclass by appending the value-types meta property UID from
 * MetaProperties_V470a after the base entries.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MetaProxyPropertyMetaClassV470 : MetaProxyPropertyMetaClass
    {
        public MetaProxyPropertyMetaClassV470(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }

        protected override List<Guid> GetMetaProperties()
        {
            var list = base.GetMetaProperties();
            list.Add(MetaProperties_V470a.PROPERTY_UID_VALUE_TYPES);
            return list;
        }
    }
}
