/*
 * Extends the custom meta property metaclass by appending the value-types meta property UID from
 * MetaProperties_V470a.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class CustomMetaPropertyMetaClassV470 : CustomMetaPropertyMetaClass
    {
        public CustomMetaPropertyMetaClassV470(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }

        protected override List<Guid> GetMetaProperties()
        {
            // Base entries keep their positions and the new UID comes last.
            var list = base.GetMetaProperties();
            list.Add(MetaProperties_V470a.PROPERTY_UID_VALUE_TYPES);
            return list;
        }
    }
}
