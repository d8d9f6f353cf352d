/*
 * Contract for looking up meta classes, base objects, content objects and named objects, either by
 * Guid or by name.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

using CYVIVEX.Content;

namespace CYVIVEX.Data
{
    public interface IUBIKEnvironmentQueries
    {
        MetaClass GetMetaClass(Guid uid);

        BaseClass GetBaseObject(Guid metauid, Guid contentId);

        CYVIVEXClassList<ContentClass> GetContentObjects(Guid metauid, string name);

        MetaClass FindMetaClass(string name);

        BaseClass FindNamedObject(string name);

        IEnumerable<RelationalObject> GetNamedObjects(string name);
     }
}
