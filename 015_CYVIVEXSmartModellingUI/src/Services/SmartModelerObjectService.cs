using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Organization;
using CYVIVEX.SmartModelling.UI.ViewModel;
using static CYVIVEX.SmartModelling.Common.CommonAccess;

namespace CYVIVEX.SmartModelling.UI.Services
{
    /// <summary>
    /// The models the studio works with: the connected environment, the current project, and the
    /// picker lists of the environment's and the project's models (meta classes, properties,
    /// relations, lists, units, queries, ACM objects, workflows, proxies). A list is read from the
    /// environment and the project's situation when it is first asked for, and read again by its
    /// Refresh; RemoveAllModels drops the models of one source (e.g. when the project closes).
    /// </summary>
    public static class SmartModelerObjectService
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, BindableCollection<PickerItemViewModel>> s_lists = new Dictionary<string, BindableCollection<PickerItemViewModel>>();
        private static readonly Dictionary<Type, INewObjectSettingViewModel> s_newObjectSettings = new Dictionary<Type, INewObjectSettingViewModel>();
        private static Project s_currentProject;

        #region Environment and project

        /// <summary>
        /// The connected environment (null while disconnected); a change drops the models read from
        /// the previous one.
        /// </summary>
        public static CYVIVEXEnvironment CYVIVEXEnvironment
        {
            get { return CyvivexEnvironment; }
            set
            {
                CyvivexEnvironment = value;
                RemoveAllModels(Source.CYVIVEX_ENVIRONMENT);
                ReadAll(Source.CYVIVEX_ENVIRONMENT);
            }
        }

        /// <summary>
        /// The open project (null while none is open); a change drops the models of the previous
        /// one.
        /// </summary>
        public static Project CurrentProject
        {
            get { return s_currentProject; }
            set
            {
                s_currentProject = value;
                RemoveAllModels(Source.PROJECT);
                ReadAll(Source.PROJECT);
            }
        }

        /// <summary>
        /// The naming helper new object expressions may use as "Naming" (none is set by default).
        /// </summary>
        public static object NamingService { get; set; }

        #endregion

        #region Picker lists

        public static BindableCollection<PickerItemViewModel> MetaClasses
        {
            get { return GetList("MetaClasses", m => m.GetType() == typeof(SMMetaClass), SystemObjects.METACLASS); }
        }

        /// <summary>
        /// The meta classes without a listed parent, each with its derived classes as children.
        /// </summary>
        public static BindableCollection<PickerItemViewModel> MetaClassRoots
        {
            get
            {
                lock (s_lock)
                {
                    BindableCollection<PickerItemViewModel> roots;
                    if (!s_lists.TryGetValue("MetaClassRoots", out roots))
                    {
                        roots = new BindableCollection<PickerItemViewModel>(BuildTree(MetaClasses));
                        s_lists["MetaClassRoots"] = roots;
                    }
                    return roots;
                }
            }
        }

        public static BindableCollection<PickerItemViewModel> Classifications
        {
            get { return GetList("Classifications", m => m is SMClassification, SystemObjects.METACLASS); }
        }

        public static BindableCollection<PickerItemViewModel> MetaProxies
        {
            get { return GetList("MetaProxies", m => m is SMMetaProxy, SystemObjects.METACLASS); }
        }

        public static BindableCollection<PickerItemViewModel> MetaProperties
        {
            get { return GetList("MetaProperties", m => m.GetType() == typeof(SMMetaProperty), SystemObjects.METAPROPERTY); }
        }

        public static BindableCollection<PickerItemViewModel> Relations
        {
            get { return GetList("Relations", m => m is SMRelation, SystemObjects.RELATION); }
        }

        public static BindableCollection<PickerItemViewModel> SelectiveLists
        {
            get { return GetList("SelectiveLists", m => m is SMSelectiveList, SystemObjects.SELECTIVELIST); }
        }

        public static BindableCollection<PickerItemViewModel> Units
        {
            get { return GetList("Units", m => m is SMUnit, SystemObjects.UNIT); }
        }

        public static BindableCollection<PickerItemViewModel> UnitItems
        {
            get { return GetList("UnitItems", m => m is SMUnitItem, SystemObjects.UNITITEM); }
        }

        public static BindableCollection<PickerItemViewModel> Queries
        {
            get { return GetList("Queries", m => m is SMQuery, SystemObjects.QUERY); }
        }

        /// <summary>
        /// The ACM's applications and contexts.
        /// </summary>
        public static BindableCollection<PickerItemViewModel> Applications
        {
            get { return GetList("Applications", m => m is SMApplication || m is SMContext, SystemObjects.APPLICATION, SystemObjects.CONTEXT); }
        }

        public static BindableCollection<PickerItemViewModel> Workflows
        {
            get { return GetList("Workflows", m => m is SMWorkflow, SystemObjects.WORKFLOW); }
        }

        /// <summary>
        /// The instances of the project and those loaded from the environment (LoadInstances).
        /// </summary>
        public static BindableCollection<PickerItemViewModel> Instances
        {
            get { return GetList("Instances", m => m is SMInstance); }
        }

        public static Task RefreshMetaClasses()
        {
            return Task.Run(() => Refresh("MetaClasses"));
        }

        public static Task RefreshMetaClassRoots()
        {
            return Task.Run(() =>
            {
                var roots = MetaClassRoots;
                var items = BuildTree(MetaClasses);
                Execute.OnUIThread(() =>
                {
                    roots.Clear();
                    roots.AddRange(items);
                });
            });
        }

        /// <summary>
        /// Drops the listed models of the source.
        /// </summary>
        public static void RemoveAllModels(Source source)
        {
            List<KeyValuePair<string, BindableCollection<PickerItemViewModel>>> lists;
            lock (s_lock)
                lists = s_lists.ToList();
            foreach (var list in lists)
            {
                var remove = list.Value.Where(i => i.Source == source).ToList();
                if (remove.Count > 0)
                    Execute.OnUIThread(() => list.Value.RemoveRange(remove));
            }
        }

        /// <summary>
        /// Adds the models of the source to the lists made so far.
        /// </summary>
        private static void ReadAll(Source source)
        {
            List<string> names;
            lock (s_lock)
                names = s_kinds.Keys.ToList();
            foreach (var name in names)
            {
                var kind = s_kinds[name];
                var items = ReadModels(kind.Item1, kind.Item2).Where(i => i.Source == source).ToList();
                var list = s_lists[name];
                if (items.Count > 0)
                    Execute.OnUIThread(() => list.AddRange(items));
            }
            Task.Run(() => RefreshMetaClassRoots());
        }

        /// <summary>
        /// Adds a picker item for each model (from the given source) to the list.
        /// </summary>
        public static void ConvertToPickerItems<T>(IEnumerable<T> models, IList<PickerItemViewModel> pickerItems, Source source) where T : SMObject
        {
            if (models == null)
                return;
            foreach (var model in models.Where(m => m != null))
                pickerItems.Add(new PickerItemViewModel(model, source));
        }

        private static BindableCollection<PickerItemViewModel> GetList(string name, Func<SMObject, bool> kind, params SystemObjects[] kernelKinds)
        {
            lock (s_lock)
            {
                BindableCollection<PickerItemViewModel> list;
                if (!s_lists.TryGetValue(name, out list))
                {
                    list = new BindableCollection<PickerItemViewModel>(ReadModels(kind, kernelKinds));
                    s_lists[name] = list;
                    s_kinds[name] = Tuple.Create(kind, kernelKinds);
                }
                return list;
            }
        }

        private static readonly Dictionary<string, Tuple<Func<SMObject, bool>, SystemObjects[]>> s_kinds = new Dictionary<string, Tuple<Func<SMObject, bool>, SystemObjects[]>>();

        private static void Refresh(string name)
        {
            Tuple<Func<SMObject, bool>, SystemObjects[]> kind;
            BindableCollection<PickerItemViewModel> list;
            lock (s_lock)
            {
                if (!s_kinds.TryGetValue(name, out kind) || !s_lists.TryGetValue(name, out list))
                    return;
            }
            var items = ReadModels(kind.Item1, kind.Item2);
            Execute.OnUIThread(() =>
            {
                list.Clear();
                list.AddRange(items);
            });
        }

        /// <summary>
        /// The environment's objects of the kernel kinds and the project's models of the kind.
        /// </summary>
        private static List<PickerItemViewModel> ReadModels(Func<SMObject, bool> kind, SystemObjects[] kernelKinds)
        {
            var items = new List<PickerItemViewModel>();
            var environment = CYVIVEXEnvironment;
            if (environment != null)
            {
                foreach (var kernelKind in kernelKinds)
                {
                    var systemClass = environment.GetSystemMetaClass(kernelKind);
                    if (systemClass == null)
                        continue;
                    foreach (var kernelObject in systemClass.Instances().OfType<BaseClass>())
                    {
                        var model = ToSmartModel(kernelObject, kernelKind);
                        if (model != null && kind(model))
                            items.Add(new PickerItemViewModel(model, Source.CYVIVEX_ENVIRONMENT));
                    }
                }
            }
            var project = CurrentProject;
            if (project != null)
                items.AddRange(project.Situation.AllModels.ThreadsafeCopy().Where(kind).Select(m => new PickerItemViewModel(m, Source.PROJECT)));
            return items;
        }

        private static List<PickerItemViewModel> BuildTree(IEnumerable<PickerItemViewModel> metaClasses)
        {
            var items = metaClasses.Select(i => new PickerItemViewModel(i.SmartModel, i.Source)).ToList();
            var roots = new List<PickerItemViewModel>();
            foreach (var item in items)
            {
                var parentModel = (item.SmartModel as SMMetaClass)?.Parent;
                var parent = parentModel != null ? items.FirstOrDefault(p => p != item && parentModel.SoftEquals(p.SmartModel)) : null;
                if (parent != null)
                    parent.Children.Add(item);
                else
                    roots.Add(item);
            }
            return roots;
        }

        #endregion

        #region Loading

        /// <summary>
        /// The model as its source holds it: the project's model for the same object, or the model
        /// read from the environment's object. Null when the source does not hold it.
        /// </summary>
        public static T LoadDetails<T>(T model, Source source = Source.CYVIVEX_ENVIRONMENT) where T : SMObject
        {
            if (model == null)
                return null;
            if (source == Source.PROJECT)
                return CurrentProject?.Situation.AllModels.ThreadsafeCopy().FirstOrDefault(m => m.SoftEquals(model)) as T;
            if (source != Source.CYVIVEX_ENVIRONMENT || CYVIVEXEnvironment == null)
                return null;
            var kernelObject = GetSmartModelProvider(CYVIVEXEnvironment).FindCYVIVEXObject(model);
            if (kernelObject == null)
                return null;
            var loaded = ToSmartModel(kernelObject, SystemObjects.undefined) as T;
            var metaClass = loaded as SMMetaClass;
            var kernelClass = kernelObject as MetaClass;
            if (metaClass != null && kernelClass != null)
            {
                foreach (var property in kernelClass.MetaProperties.OfType<MetaProperty>())
                {
                    var propertyModel = ToSmartModel(property, SystemObjects.METAPROPERTY) as SMMetaProperty;
                    metaClass.MetaProperties.Add(SmartModelFactory.CreateMetaClass2MetaPropertySmartModel(Guid.NewGuid(), metaClass, propertyModel));
                }
                metaClass.AreExtendedDetailsSpecified = true;
            }
            return loaded;
        }

        /// <summary>
        /// The environment's instances of the query's filter class; they are listed in Instances.
        /// </summary>
        public static List<SMInstance> LoadInstances(SMQuery query)
        {
            var result = new List<SMInstance>();
            var kernelClass = query?.FilterClass != null && CYVIVEXEnvironment != null
                ? GetSmartModelProvider(CYVIVEXEnvironment).FindCYVIVEXObject(query.FilterClass) as MetaClass
                : null;
            if (kernelClass == null)
                return result;
            result.AddRange(kernelClass.Instances().OfType<ContentClass>().Select(SmartModelFactory.CreateInstanceSmartModel).Where(i => i != null));
            var instances = Instances;
            var items = result.Select(i => new PickerItemViewModel(i, Source.CYVIVEX_ENVIRONMENT)).Where(i => !instances.Contains(i)).ToList();
            Execute.OnUIThread(() => instances.AddRange(items));
            return result;
        }

        /// <summary>
        /// The smart model of a kernel object (read from the object's values); kernelKind tells the
        /// system class the object came from where its own type does not.
        /// </summary>
        private static SMObject ToSmartModel(BaseClass kernelObject, SystemObjects kernelKind)
        {
            var metaClass = kernelObject as MetaClass;
            if (metaClass != null)
                return SmartModelFactory.CreateMetaClassSmartModel(metaClass);
            var metaProperty = kernelObject as MetaProperty;
            if (metaProperty != null)
                return SmartModelFactory.CreateMetaPropertySmartModel(metaProperty.UID, metaProperty.Namespace, metaProperty.Name, metaProperty.Description, metaProperty.PropertyType);
            Guid uid = kernelObject.UID;
            string ns = kernelObject.Namespace, name = kernelObject.Name, description = kernelObject.Description;
            switch (kernelKind)
            {
                case SystemObjects.RELATION: return SmartModelFactory.CreateRelationSmartModel(uid, ns, name, description, null, null);
                case SystemObjects.SELECTIVELIST: return SmartModelFactory.CreateSelectiveListSmartModel(uid, ns, name, description, null);
                case SystemObjects.UNIT: return SmartModelFactory.CreateUnitBaseSmartModel(uid, ns, name, description, null);
                case SystemObjects.UNITITEM: return SmartModelFactory.CreateUnitItemSmartModel(uid, ns, name, description, 1, 0, null, null);
                case SystemObjects.QUERY: return SmartModelFactory.CreateQuerySmartModel(uid, ns, name, description, null);
                case SystemObjects.APPLICATION: return SmartModelFactory.CreateApplicationSmartModel(uid, ns, name, description);
                case SystemObjects.CONTEXT: return Values(new SMContext(), kernelObject);
                case SystemObjects.WORKFLOW: return Values(new SMWorkflow(), kernelObject);
            }
            var content = kernelObject as ContentClass;
            return content != null ? SmartModelFactory.CreateInstanceSmartModel(content) : null;
        }

        private static T Values<T>(T model, BaseClass kernelObject) where T : SMObject
        {
            model.UBIKID = kernelObject.UID;
            model.Namespace = kernelObject.Namespace;
            model.Name = kernelObject.Name;
            model.Description = kernelObject.Description;
            model.AreDirectDependenciesSpecified = true;
            return model;
        }

        #endregion

        #region New objects

        /// <summary>
        /// How new objects of the model type are named (kept per type, with the default
        /// expressions until the user changes them).
        /// </summary>
        public static INewObjectSettingViewModel GetSettingForNewObject(Type modelType)
        {
            modelType = modelType ?? typeof(SMObject);
            lock (s_newObjectSettings)
            {
                INewObjectSettingViewModel setting;
                if (!s_newObjectSettings.TryGetValue(modelType, out setting))
                {
                    setting = (INewObjectSettingViewModel)Activator.CreateInstance(typeof(NewObjectSettingViewModel<>).MakeGenericType(modelType), null, null, null);
                    s_newObjectSettings[modelType] = setting;
                }
                return setting;
            }
        }

        /// <summary>
        /// The new object settings made so far (one per model type).
        /// </summary>
        public static List<INewObjectSettingViewModel> NewObjectSettings
        {
            get
            {
                lock (s_newObjectSettings)
                    return s_newObjectSettings.Values.ToList();
            }
        }

        /// <summary>
        /// The property types a meta property can have.
        /// </summary>
        public static List<SMPropertyTypes> MetaPropertyTypes
        {
            get { return Enum.GetValues(typeof(PropertyTypes)).Cast<PropertyTypes>().Distinct().Select(SMPropertyTypes.GetInstance).ToList(); }
        }

        /// <summary>
        /// The two-letter codes of the languages the system knows, for the project's languages.
        /// </summary>
        public static List<string> AllCountryCodes
        {
            get
            {
                return CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                    .Select(c => c.TwoLetterISOLanguageName)
                    .Where(c => c.Length == 2)
                    .Distinct()
                    .OrderBy(c => c)
                    .ToList();
            }
        }

        #endregion
    }
}
