/*
 * Extends the application metaclass with two more meta properties, the application pool name and
 * the content service URL.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ApplicationMetaClassV480 : ApplicationMetaClass
    {
        public ApplicationMetaClassV480(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }
	    protected override List<Guid> GetMetaProperties()
	    {
		    // Keeps the base list and appends to it, so the base order stays and the new UIDs come
		    // last.
		    var list = base.GetMetaProperties();
		    list.Add(MetaProperties_V480a.PROPERTY_UID_APPLICATION_POOL_NAME);
		    list.Add(MetaProperties_V480a.PROPERTY_UID_CONTENT_SERVICE_URL);
			return list;
	    }
    }
}
