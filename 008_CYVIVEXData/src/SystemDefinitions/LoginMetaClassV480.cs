/*
 * Extends the login metaclass by appending the OS types meta property UID after the base entries.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class LoginMetaClassV480 : LoginMetaClass
    {
        public LoginMetaClassV480(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }


	    protected override List<Guid> GetMetaProperties()
	    {
		    var list = base.GetMetaProperties();
		    list.Add(MetaProperties_V480a.PROPERTY_UID_OS_TYPES);
		    return list;
	    }
    }
}
