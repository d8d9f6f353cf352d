/*
 * Read-only lookups over the one CYVIVEXEnvironment given at construction: meta classes by UID or
 * name, base and content objects through the environment's data factory, and named objects by
 * name. Each lookup null-propagates on the environment, so a null environment yields null rather
 * than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data
{
    public class CYVIVEXEnvironmentQueries : IUBIKEnvironmentQueries
    {
        private CYVIVEXEnvironment _cyvivexEnvironment;

        public CYVIVEXEnvironmentQueries(CYVIVEXEnvironment cyvivexEnvironment)
        {
            _cyvivexEnvironment = cyvivexEnvironment;
        }

        public BaseClass BaseClass => _cyvivexEnvironment?.GetSystemMetaClass(SystemObjects.BaseClass);

        public MetaClass GetMetaClass(Guid uid)
        {
            return _cyvivexEnvironment?.CYVIVEXDataFactory()?.MetaClass(uid);
        }

        public BaseClass GetBaseObject(Guid metauid, Guid contentId)
        {
            // The meta class is looked up first and passed on as is; an unknown UID hands a null
            // meta class to GetBaseObject.
            var metaClass = _cyvivexEnvironment?.CYVIVEXDataFactory()?.MetaClass(metauid);
            return _cyvivexEnvironment?.CYVIVEXDataFactory()?.GetBaseObject(metaClass,contentId);
        }

        public CYVIVEXClassList<ContentClass> GetContentObjects(Guid metauid, string name)
        {
            var metaClass = _cyvivexEnvironment?.CYVIVEXDataFactory()?.MetaClass(metauid);
            return _cyvivexEnvironment?.CYVIVEXDataFactory()?.GetContentObjects(metaClass,name);
        }

        public MetaClass FindMetaClass(string name)
        {
            // string.Equals is an ordinal, case-sensitive comparison, and FirstOrDefault returns
            // the first match in instance order or null.
            var objet = _cyvivexEnvironment?.GetSystemMetaClass(SystemObjects.MetaClass)
                        .Instances(false)
                        .OfType<MetaClass>()
                        .FirstOrDefault(i => i.Name.Equals(name));
            return objet;
        }

        public BaseClass FindNamedObject(string name)
        {
            var objet = _cyvivexEnvironment?.GetSystemMetaClass(SystemObjects.NamedObject)
                .Instances(false)
                .FirstOrDefault(i => i.Name.Equals(name));
            return objet;
        }

        public IEnumerable<RelationalObject> GetNamedObjects(string name)
        {
            // Unlike FindNamedObject this returns every match as a list; a null environment gives
            // null, not an empty list.
            var objet = _cyvivexEnvironment?.GetSystemMetaClass(SystemObjects.NamedObject)
                .Instances(false)
                .Where(i => i.Name.Equals(name))
                .ToList();

            return objet;
        }
    }
}
