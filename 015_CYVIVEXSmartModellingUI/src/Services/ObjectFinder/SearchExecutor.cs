/*
 * Finds smart models that match a search text, either among the models held by the current
 * project's situation or by building and evaluating a temporary query against the CYVIVEX
 * environment. FindSmartModels is the entry point: it moves the work onto the thread pool and
 * routes to FindInProject or FindByQuery by source. Both searches handle SMMetaClass and
 * SMInstance as result types, and return an empty collection for any other type, for blank
 * criteria, or when there is no project situation or environment. A criterion that parses as a
 * GUID is looked up by GUID, and any other text is matched by name. The property-name getters
 * supply the kernel property names the query filters need, fetched lazily from the environment's
 * system strings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Kernel;
using CYVIVEX.Content;
using CYVIVEX.SmartModelling.Common;
using System.Security.Principal;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;

namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
    public class SearchExecutor : ISearchExecutor
    {


        #region properties

        /// <summary>
        /// Shared instance, created on the first read of Instance and reused for every later
        /// search.
        /// </summary>
        private static SearchExecutor instance;

        /// <summary>
        /// Kernel property names, cached after the first successful lookup. Each one stays null,
        /// and is looked up again on the next read, while no environment is available or the lookup
        /// leaves it null.
        /// </summary>
        private String namespacePropertyName;
        private String namePropertyName;
        private String uidPropertyName;
        private String descrPropertyName;

        public static SearchExecutor Instance
        {
            get
            {
                return instance == null ? (instance = new SearchExecutor()) : instance;
            }
        }

        public string NamespacePropertyName
        {
            get
            {
                if (namespacePropertyName == null)
                    CommonAccess.CyvivexEnvironment?.TryGetSystemString(SystemStrings.PROP_SMobject_namespace, out namespacePropertyName);
                return namespacePropertyName;
            }
        }

        public string NamePropertyName
        {
            get
            {
                if (namePropertyName == null)
                    CommonAccess.CyvivexEnvironment?.TryGetSystemString(SystemStrings.PROP_SMobject_name, out namePropertyName);
                return namePropertyName;
            }
        }

        public string DescriptionPropertyName
        {
            get
            {
                if (descrPropertyName == null)
                    CommonAccess.CyvivexEnvironment?.TryGetSystemString(SystemStrings.PROP_SMobject_description, out descrPropertyName);
                return descrPropertyName;
            }
        }

        public string UidPropertyName
        {
            get
            {
                if (uidPropertyName == null)
                    CommonAccess.CyvivexEnvironment?.TryGetSystemString(SystemStrings.PROP_SMConObject_uid, out uidPropertyName);
                return uidPropertyName;
            }
        }
        #endregion

        /// <summary>
        /// Runs on the thread pool. Only CYVIVEX_ENVIRONMENT and PROJECT are handled; any other
        /// source, such as UNKNOWN, yields null rather than an empty collection.
        /// </summary>
        public async Task<SMCollection<T>> FindSmartModels<T>(Source source, SMMetaClass inheritanceFilter, String searchCriteria, String namespaceFilter) where T : SMObject
        {
            // The search runs synchronously inside Task.Run, so the awaiting caller is not blocked
            // while models are scanned or the query is evaluated. An exception in either search
            // surfaces through the awaited task.
            return await Task.Run(() =>
            {
                SMCollection<T> results = null;

                if (source == Source.CYVIVEX_ENVIRONMENT)
                    results = FindByQuery<T>(inheritanceFilter, searchCriteria, namespaceFilter);
                else if (source == Source.PROJECT)
                    results = FindInProject<T>(inheritanceFilter, searchCriteria, namespaceFilter);

                return results;
            });
        }

        /// <summary>
        /// Searches the models already loaded in the current project's situation. Returns an empty
        /// collection when no project is open or the criterion is blank.
        /// </summary>
        private SMCollection<T> FindInProject<T>(SMMetaClass inheritanceFilter, String searchCriteria,
            String namespaceFilter) where T : SMObject
        {
            SMCollection<T> results = new SMCollection<T>();

            var situ = SmartModelerObjectService.CurrentProject?.Situation;

            if (situ != null && !String.IsNullOrWhiteSpace(searchCriteria))
            {
                // Trimming lets a pasted GUID with surrounding spaces still parse, so it is
                // treated as an id rather than as a name.
                var index = searchCriteria.Trim();

                var uuid = new Guid();
                var isGuid = Guid.TryParse(index, out uuid);

                // The result type decides the branch. For any type other than SMMetaClass or
                // SMInstance, nothing is added.
                if (typeof(T) == typeof(SMMetaClass))
                {
                    SMCollection<SMObject> AllModels;

                    // With an inheritance filter, only classes whose AssignableDistance to it is
                    // below int.MaxValue are kept. A distance of int.MaxValue excludes the class.
                    if (inheritanceFilter != null)
                        AllModels = situ.AllModels.FindAll(
                            m => m is SMMetaClass && ((SMMetaClass) m).AssignableDistance(inheritanceFilter) < int.MaxValue);
                    else
                        AllModels = situ.AllModels.FindAll(m => m is SMMetaClass);

                    if (isGuid)
                    {
                        // A GUID yields at most one class, the first soft-equivalent match, and
                        // the namespace filter is not consulted on this path.
                        var result = AllModels.FindFirstSoftEquivalent(uuid);

                        if (result != null)
                            results.Add(result as T);
                    }
                    else
                    {
                        // Name search goes through the collection's own key lookup: GetStringKeys
                        // derives keys from the text, and Find returns the objects matching them.
                        var searchKeys = AllModels.GetStringKeys(index);
                        var objResults = AllModels.Find(null, searchKeys);

                        string clearedNamespace = null;
                        // Namespace matching is a case-insensitive substring test. A filter of "
                        // Geo " becomes "geo" and keeps a class whose namespace is
                        // "Shapes.Geometry".
                        if (!String.IsNullOrWhiteSpace(namespaceFilter))
                            clearedNamespace = namespaceFilter?.Trim().ToLowerInvariant();

                        if (clearedNamespace != null)
                            objResults = objResults.FindAll(mc => mc.Namespace.ToLowerInvariant().Contains(clearedNamespace));

                        results.AddAll(objResults.OfType<T>());
                    }
                }
                else if (typeof(T) == typeof(SMInstance))
                {
                    // Instances are reached through their classes. The same class selection as
                    // above, including the inheritance filter, decides whose Instances collections
                    // are searched.
                    SMCollection<SMObject> AllModels;

                    if (inheritanceFilter != null)
                        AllModels = situ.AllModels.FindAll(
                            m => m is SMMetaClass && ((SMMetaClass) m).AssignableDistance(inheritanceFilter) < int.MaxValue);
                    else
                        AllModels = situ.AllModels.FindAll(m => m is SMMetaClass);

                    if (isGuid)
                    {
                        // Every selected class is checked, so one GUID can add instances from more
                        // than one class when several classes report a soft-equivalent match.
                        foreach (SMMetaClass classModel in AllModels)
                        {
                            var result = classModel.Instances.FindFirstSoftEquivalent(uuid);

                            if (result != null)
                                results.Add(result as T);
                        }
                    }
                    else
                    {
                        foreach (SMMetaClass classModel in AllModels)
                        {
                            var searchKeys = classModel.Instances.GetStringKeys(index);
                            var instanceResults = classModel.Instances.Find(null, searchKeys);

                            // The same case-insensitive substring rule as for classes, applied to
                            // each class's matching instances.
                            string clearedNamespace = null;
                            if (!String.IsNullOrWhiteSpace(namespaceFilter))
                                clearedNamespace = namespaceFilter?.Trim().ToLowerInvariant();

                            if (clearedNamespace != null)
                                instanceResults = instanceResults.FindAll(
                                    i => i.Namespace.ToLowerInvariant().Contains(clearedNamespace));

                            results.AddAll(instanceResults.OfType<T>());
                        }
                    }
                }
            }

            return results;
        }


        /// <summary>
        /// Builds a temporary query against the CYVIVEX environment and turns each kernel hit into
        /// a new smart model tagged with Source CYVIVEX_ENVIRONMENT. Returns an empty collection
        /// when there is no environment, no meta class to query, or a blank criterion.
        /// </summary>
        private SMCollection<T> FindByQuery<T>(SMMetaClass inheritanceFilter, String searchCriteria,
            String namespaceFilter) where T : SMObject
        {
            SMCollection<T> results = new SMCollection<T>();
            CYVIVEXEnvironment CYVIVEX = CommonAccess.CyvivexEnvironment;

            if (CYVIVEX != null)
            {
                // The inheritance filter is mapped to its kernel object. When that yields no
                // MetaClass, including when the filter is null, the system METACLASS object is
                // used instead.
                MetaClass metaClassOfMetaClass = CommonAccess.GetSmartModelProvider(CYVIVEX).FindCYVIVEXObject(inheritanceFilter) as MetaClass;

                if (metaClassOfMetaClass == null)
                    metaClassOfMetaClass = CYVIVEX.GetSystemMetaClass(SystemObjects.METACLASS);

                if (metaClassOfMetaClass != null)
                { 
                    if (!String.IsNullOrWhiteSpace(searchCriteria))
                    {
                        if (typeof(T) == typeof(SMMetaClass))
                        {
                            // Class searches query the MetaClass of the chosen object, or the
                            // system CLASS meta class when that is null.
                            MetaClass metaClassOfMetaClassClass = (metaClassOfMetaClass.MetaClass
                                                                   ?? CYVIVEX.GetSystemMetaClass(SystemObjects.CLASS));

                            Query qbeMetaClass = Query.CreateTemporaryInstance(CYVIVEX, metaClassOfMetaClassClass);

                            var index = searchCriteria.Trim();

                            var uuid = new Guid();
                            var isGuid = Guid.TryParse(index, out uuid);

                            // A GUID criterion becomes an equality filter on the uid property, and
                            // any other text becomes a filter on the name property.
                            if (isGuid)
                                qbeMetaClass.AddPropertyFilter(true, UidPropertyName, uuid, false, "=");
                            else
                                qbeMetaClass.AddPropertyFilter(false, NamePropertyName, index, false, null, true);

                            String clearedNamespace = null;
                            // Unlike the project search, the namespace is only trimmed here, not
                            // lowercased. It is added as a query filter for both GUID and name
                            // searches.
                            if (!String.IsNullOrWhiteSpace(namespaceFilter))
                            {
                                clearedNamespace = namespaceFilter?.Trim();
                                qbeMetaClass.AddPropertyFilter(true, NamespacePropertyName, clearedNamespace, false, null,
                                    true);
                            }

                            // A null evaluation result leaves the collection empty.
                            CYVIVEXClassList<BaseClass> res = qbeMetaClass.Evaluate();

                            if (res != null)
                            {
                                CYVIVEXClassList<MetaClass> foundMetaclasses = res.ConvertToMetaClasses();

                                foreach (MetaClass kernelModel in foundMetaclasses)
                                {
                                    // Each hit becomes a freshly created smart model, and the
                                    // Source tag records that it came from the environment.
                                    SMMetaClass smartModel = CommonAccess.SmartModelFactory.CreateMetaClassSmartModel(kernelModel);
                                    smartModel.SetTag("Source", Source.CYVIVEX_ENVIRONMENT);
                                    results.Add(smartModel as T);
                                }
                            }
                        }
                        else if (typeof(T) == typeof(SMInstance))
                        {
                            // Instance searches build the query on the looked-up meta class
                            // itself, not on its MetaClass, and convert the hits to ContentClass
                            // objects.
                            Query qbe = Query.CreateTemporaryInstance(CYVIVEX, metaClassOfMetaClass);

                            var index = searchCriteria.Trim();
                            var uuid = new Guid();
                            var isGuid = Guid.TryParse(index, out uuid);

                            if (isGuid)
                                qbe.AddPropertyFilter(true, UidPropertyName, uuid, false, "=");
                            else
                                qbe.AddPropertyFilter(false, NamePropertyName, index, false, null, true);

                            String clearedNamespace = null;
                            if (!String.IsNullOrWhiteSpace(namespaceFilter))
                            {
                                clearedNamespace = namespaceFilter?.Trim();
                                qbe.AddPropertyFilter(true, NamespacePropertyName, clearedNamespace, false, null, true);
                            }
                            
                            CYVIVEXClassList<BaseClass> res = qbe.Evaluate();

                            if (res != null)
                            {
                                CYVIVEXClassList<ContentClass> foundInstances = res.ConvertToContents();

                                foreach (ContentClass instanceKernelModel in foundInstances)
                                {
                                    SMInstance model = CommonAccess.SmartModelFactory.CreateInstanceSmartModel(instanceKernelModel);
                                    model.SetTag("Source", Source.CYVIVEX_ENVIRONMENT);
                                    results.Add(model as T);
                                }
                            }
                        }
                    }
                }
            }

            return results;
        }

    }
}
