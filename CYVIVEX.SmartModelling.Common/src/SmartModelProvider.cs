using System;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;

namespace CYVIVEX.SmartModelling.Common
{
    /// <summary>
    /// Finds the kernel objects smart models stand for in one environment.
    /// </summary>
    public class SmartModelProvider
    {
        private readonly CYVIVEXEnvironment _environment;

        public SmartModelProvider(CYVIVEXEnvironment environment)
        {
            _environment = environment;
        }

        /// <summary>
        /// The kernel object with the model's UBIKID, read through the environment's data factory
        /// (from its pool or the database); null for no model or when the environment has no such
        /// object. Meta classes (and proxies) are found among the environment's meta classes, other
        /// objects through the system class of their kind, instances through their own meta class.
        /// </summary>
        public BaseClass FindCYVIVEXObject(SMObject model)
        {
            if (model == null || _environment?.DataFactory == null) return null;

            if (model is SMMetaClass)
            {
                var dataFactory = _environment.DataFactory as IUBIKDataFactory;
                if (dataFactory != null) return dataFactory.MetaClass(model.UBIKID);
            }

            MetaClass metaClass = null;
            var instance = model as SMInstance;
            if (instance != null)
                metaClass = FindCYVIVEXObject(instance.MetaClass) as MetaClass;
            else
            {
                var key = SystemObjectOf(model);
                if (key != SystemObjects.undefined) metaClass = _environment.GetSystemMetaClass(key);
            }
            if (metaClass == null) return null;

            bool outOfDate;
            return _environment.DataFactory.DeliverObject(metaClass, model.UBIKID, out outOfDate);
        }

        /// <summary>
        /// The system class whose objects are of the model's kind.
        /// </summary>
        private static SystemObjects SystemObjectOf(SMObject model)
        {
            if (model is SMMetaProxyProperty) return SystemObjects.METAPROXYPROPERTY;
            if (model is SMMetaProperty) return SystemObjects.METAPROPERTY;
            if (model is SMSelectiveList) return SystemObjects.SELECTIVELIST;
            if (model is SMSelectiveItem) return SystemObjects.SELECTIVEITEM;
            if (model is SMUnit) return SystemObjects.UNIT;
            if (model is SMUnitItem) return SystemObjects.UNITITEM;
            if (model is SMQuery) return SystemObjects.QUERY;
            if (model is SMQueryItem) return SystemObjects.QUERYITEM;
            if (model is SMApplication) return SystemObjects.APPLICATION;
            if (model is SMContext) return SystemObjects.CONTEXT;
            if (model is SMRelation) return SystemObjects.RELATION;
            if (model is SMWorkflow) return SystemObjects.WORKFLOW;
            if (model is SMScopedMetaClass) return SystemObjects.METACLASSSCOPE;
            if (model is SMScopedQuery) return SystemObjects.QUERYSCOPE;
            return SystemObjects.undefined;
        }
    }
}
