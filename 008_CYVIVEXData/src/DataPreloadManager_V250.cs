/*
 * Decides when a batch of new instances gets its attributes loaded in bulk, and does the loading.
 * PreLoadDataForNewInstances acts only on batches above the trigger count. It sorts instances by
 * whether their meta class has any property needing validation, then hands those instances plus
 * every proxy to PreLoadAttributes. That method issues two AttributesByOwner queries, groups the
 * results by owner UID and initializes each owner once. The per-meta-class analysis is cached in a
 * dictionary shared under attributesLock and dropped when meta data editing is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using System.Reflection;

namespace CYVIVEX.Data
{
    class DataPreloadManager_V250 : IDataPreloadManager
    {
        ///<summary>Count of instance to enable preloading</summary>   
        private const int PRELOAD_TRIGGER_COUNT = 2;

        /// <summary>
        /// Number of instances to enable preloading
        /// </summary>
        public int PreloadTriggerCount => PRELOAD_TRIGGER_COUNT;

        /// <summary>
        /// This is NOT a HashTable of (MetaClass, bool). The value of the entry refers to the MetaClass and indicates if
        /// an instance of the MetaClass needs to be validated.
        /// </summary>
        private Dictionary<Guid, bool> analyzedMetaClasses = new Dictionary<Guid, bool>();

        /// <summary>
        /// Lock for attributes
        /// </summary>
        private Object attributesLock;

        /// <summary>
        /// Data factory
        /// </summary>
        protected IUBIKDataFactory DataFactory { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPreloadManager_V250"/> class.
        /// </summary>
        /// <param name="dataFactory">The data factory.</param>
        public DataPreloadManager_V250(IUBIKDataFactory dataFactory)
        {
            DataFactory = dataFactory;
            attributesLock = new Object();
        }

        public virtual void PreLoadDataForNewInstances(IEnumerable<BaseClass> instances)
        {
            List<Interface.Proxy> proxies = new List<Interface.Proxy>();
            List<RelationalObject> objects = new List<RelationalObject>();

            // The count must exceed the trigger: with the trigger of 2, a batch of 2 does nothing
            // and a batch of 3 is preloaded; a null sequence is skipped.
            if ((instances != null) && (instances.Count() > PreloadTriggerCount))
            {
                // With editing enabled the cached analysis is cleared, so NeedsValidation is read
                // again from the current meta properties.
                if (DataFactory.Environment.MetaDataEditingEnabled())
                {
                    lock (attributesLock)
                    {
                        foreach (RelationalObject ro in analyzedMetaClasses.OfType<RelationalObject>())
                        {
                            ro.RemoveAttributes();
                        }
                        analyzedMetaClasses.Clear();
                    }
                }

                proxies.AddRange(instances.OfType<Interface.Proxy>());

                // Instances whose meta class needs no validation get their attributes initialized
                // with null instead of a database fetch.
                foreach (RelationalObject ro in instances.OfType<RelationalObject>())
                {
                    if (UsesAttributes(ro))
                        objects.Add(ro);
                    else
                        ro.InitializeAttributes(null);
                }

                // Nothing is queried when neither list has entries.
                if ((proxies.Count > 0) || (objects.Count > 0))
                    PreLoadAttributes(proxies, objects);
            }
        }

        private Boolean UsesAttributes(RelationalObject instance)
        {
            Boolean lResult = false;

            lock (attributesLock)
            {
                // The result is cached per meta class UID, so for three instances of one meta
                // class the properties are scanned once and later calls take the cached value. A
                // null instance returns false, and an instance without a meta class is logged and
                // also returns false.
                if (((instance?.MetaClass != null) && (!analyzedMetaClasses.TryGetValue(instance.MetaClass.UID, out lResult))))
                {
                    foreach (var mp in instance.MetaClass.AllMetaProperties)
                        lResult |= mp.NeedsValidation;

                    analyzedMetaClasses.Add(instance.MetaClass.UID, lResult);
                }
                else if ((instance != null) && (instance.MetaClass == null))
                {
                    CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), -1, $"MetaClass null: {instance.ID}/{instance.ClassID}", this);
                }
            }

            return (lResult);
        }

        private CYVIVEXClassList<CYVIVEXAttribute> FetchAttribuesFromDB(IEnumerable<RelationalObject> instances, MetaClass attributeMetaClass)
        {
            var lResult = new CYVIVEXClassList<CYVIVEXAttribute>();

            // A missing system meta class gives an empty list instead of a query.
            if (attributeMetaClass != null)
            {
                lResult.AddRange(DataFactory.AttributesByOwner(attributeMetaClass, instances.ToArray()));
            }

            return (lResult);
        }

        class AttributeInitHelper
        {
            public RelationalObject Owner;
            public CYVIVEXClassList<CYVIVEXAttribute> Attributes;
        }

        /// <summary>
        /// Preloads the required data and connection in the data cache
        /// </summary>
        /// <param name="proxies"></param>
        /// <param name="instances"></param>
        private void PreLoadAttributes(List<Interface.Proxy> proxies, List<RelationalObject> instances)
        {
            // A proxy is also a RelationalObject, since it is stored as Owner, so it can appear in
            // both lists. Proxy UIDs must be distinct because Add throws on a repeated key, while
            // instances already present are skipped.
            var objects = new Dictionary<Guid, AttributeInitHelper>();

            foreach (var p in proxies)
            {
                objects.Add(p.UID, new AttributeInitHelper() { Owner = p, Attributes = new CYVIVEXClassList<CYVIVEXAttribute>() });
            }

            foreach (var i in instances)
            {
                if (!objects.ContainsKey(i.UID))
                    objects.Add(i.UID, new AttributeInitHelper() { Owner = i, Attributes = new CYVIVEXClassList<CYVIVEXAttribute>() });
            }

            // Proxies are queried against the CPSAttribute meta class; attributes whose owner UID
            // is null or not in the map are dropped.
            foreach (var a in FetchAttribuesFromDB(proxies, DataFactory.Environment.GetSystemMetaClass(SystemObjects.CPSAttribute)))
            {
                if (a.OwnerUID != null)
                {
                    if (objects.TryGetValue(a.OwnerUID.Value, out AttributeInitHelper lHelper))
                        lHelper.Attributes.Add(a);
                }
            }

            foreach (var a in FetchAttribuesFromDB(instances, DataFactory.Environment.GetSystemMetaClass(SystemObjects.BaseClassList)))
            {
                // ProxyAttribute results from the BaseClassList query are skipped.
                if (!(a is ProxyAttribute))
                {
                    if (a.OwnerUID != null)
                    {
                        if (objects.TryGetValue(a.OwnerUID.Value, out AttributeInitHelper lHelper))
                            lHelper.Attributes.Add(a);
                    }
                }
            }

            // Every owner is initialized, with an empty list when no attribute matched, so each
            // gets InitializeAttributes exactly once.
            foreach (var a in objects)
            {
                a.Value.Owner.InitializeAttributes(a.Value.Attributes);
            }
        }
    }
}
