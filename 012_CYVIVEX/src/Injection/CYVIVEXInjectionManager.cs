/*
 * Discovers plugins with MEF. Folders registered through AddInjectionFolders become directory
 * catalogs in Compose, which imports every exported ICyvivexPlugin into m_plugins as lazy entries
 * with metadata. The query methods filter those entries by minimum kernel and database version,
 * target application and requested type, keeping only the highest version per plugin ID. Depending
 * on the method, they then instantiate the entries, return their types or map them to assembly
 * files. Folders must be added and Compose called before queries return anything. Terminate
 * notifies module plugins and clears folders, imports and environment.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.Reflection;
using System.Linq;
using System.DirectoryServices.AccountManagement;

using CYVIVEX.Kernel;
using CYVIVEX.Document;

using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.Injection
{
    public class CyvivexInjectionManager : CompositionBatch, ICyvivexInjectionManager
    {
        /// <summary>
        /// Pairs a folder with a flag. Probing folders take part in composition and queries but are
        /// left out when LoadPluginAssemblies collects files to load.
        /// </summary>
        private class InjectionDirectoryInformation
        {
            public Boolean IsProbingPath
            {
                get; set;
            }

            public DirectoryInfo Directory
            {
                get; set;
            }

        }


        /// <summary>
        /// Filled by ComposeParts in Compose and null before that. Each Lazy creates its plugin
        /// instance on first access to Value, while Metadata can be read without instantiating.
        /// </summary>
        [ImportMany(typeof(ICyvivexPlugin))]
        IEnumerable<Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData>> m_plugins { get; set; }

      

        /// <summary>
        /// Created by the first AddInjectionFolders call; until then Compose returns null and
        /// InjectionFolders returns an empty array.
        /// </summary>
        List<InjectionDirectoryInformation> m_directories;


        public CyvivexInjectionManager(CYVIVEXEnvironment environment)
        {
            
            // An environment is required because the public queries read its kernel and database
            // versions.
            if (environment == null)
            {
                throw new ArgumentNullException("CYVIVEX Environment is null");
            }
            this.Environment = environment;

        }

        /// <summary>
        /// Notifies every imported plugin that is an ICyvivexModule: session-aware ones first with
        /// the environment, then through the plain Terminate. A failure in one plugin is logged and
        /// does not stop the others.
        /// </summary>
        public void Terminate()
        {
            if (m_plugins != null)
            {
                // informiere Plugins
                foreach (var plugin in m_plugins)
                {
                    try
                    {

                        // Reading Value may create the plugin here; a failure while creating it
                        // lands in the outer catch and is logged as an implementation problem.
                        ICyvivexModule mod = plugin.Value as ICyvivexModule;
                        if (mod != null)
                        {
                            try
                            {

                                ISessionAwareCyvivexModule modSession = plugin.Value as ISessionAwareCyvivexModule;
                                if(modSession != null)
                                {
                                    modSession.Terminate(Environment);
                                }
                                
                                mod.Terminate();

                            }
                            catch (Exception exPlugin)
                            {
                                CYVIVEXKernel.LogException(5106, this, exPlugin);
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        CYVIVEXKernel.LogError(5107, this, MethodInfo.GetCurrentMethod(), "Plugin must implement ICyvivexPlugin or ICyvivexModule. Please check plugin implementation.");
                        CYVIVEXKernel.LogException(5107, this, ex);
                    }
                }

                
            }

            // Afterwards the manager is empty: Compose returns null until folders are added again,
            // and Plugins and PluginTypes throw because Environment is null.
            m_directories = null;
            m_plugins = null;
            this.Environment = null;
        }

        protected virtual CYVIVEXEnvironment Environment { get; set; }
        

        /// <summary>
        /// Null entries and folders already registered, compared after path normalization, are
        /// skipped. The first registration's probing flag therefore wins: adding a folder again as
        /// probing leaves an earlier non-probing entry unchanged.
        /// </summary>
        public virtual void AddInjectionFolders(DirectoryInfo[] directories, Boolean isProbingPath = false)
        {
            if (m_directories == null)
            {
                m_directories = new List<InjectionDirectoryInformation>();
            }

            if (directories != null)
            {
                foreach (DirectoryInfo directory in directories)
                {
                    if (directory != null)
                    {
                        if (!DirectoryIsRegistered(directory))
                        {
                            m_directories.Add(
                                new InjectionDirectoryInformation() { IsProbingPath = isProbingPath, Directory = directory }
                                );
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Compares normalized full paths; m_directories must already exist, as AddInjectionFolders
        /// ensures before calling this.
        /// </summary>
        private Boolean DirectoryIsRegistered(DirectoryInfo directory)
        {
            if (directory != null)
            {
                String cmpPath = DocumentUtility.NormalizePath(directory.FullName);
                foreach (InjectionDirectoryInformation ind in m_directories)
                {
                    String checkPath = DocumentUtility.NormalizePath(ind.Directory.FullName);
                    if (checkPath.Equals(cmpPath))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual DirectoryInfo[] InjectionFolders()
        {
            return InjectionFolders(true);
        }

        /// <summary>
        /// With includeProbingPaths false, only folders added without the probing flag are
        /// returned.
        /// </summary>
        protected virtual DirectoryInfo[] InjectionFolders(Boolean includeProbingPaths)
        {
            List<DirectoryInfo> result = new List<DirectoryInfo>();
            if (m_directories != null)
            {
                foreach (InjectionDirectoryInformation ind in m_directories)
                {
                    if (includeProbingPaths || !ind.IsProbingPath)
                    {
                        result.Add(ind.Directory);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Instantiates each surviving entry and casts it to T. The type filter checks
        /// Metadata.Type, so the cast relies on the created instance having that declared type.
        /// </summary>
        private List<T> ScanForPlugins<T>(KernelVersions kernelVersion, Version databaseVersion, TargetApplication application)
        {
            List<T> result = new List<T>();
            List<Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData>> plugins = InternalScanForPlugins<T>(kernelVersion, databaseVersion, application);
            if (plugins != null)
            {
                foreach (Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData> plugin in plugins)
                {
                    result.Add((T)plugin.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns distinct declared types without instantiating any plugin.
        /// </summary>
        private List<Type> ScanForPluginTypes<T>(KernelVersions kernelVersion, Version databaseVersion, TargetApplication application)
        {
            List<Type> result = new List<Type>();
            List<Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData>> plugins = InternalScanForPlugins<T>(kernelVersion, databaseVersion, application);
            if (plugins != null)
            {
                foreach (Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData> plugin in plugins)
                {
                    if (!result.Contains(plugin.Metadata.Type))
                    {
                        result.Add(plugin.Metadata.Type);
                    }
                }
            }

            return result;
        }
            
        /// <summary>
        /// Scans with the current versions and no target filter, then looks for the entry whose
        /// instance equals the given plugin. Each Lazy caches its Value, so an instance obtained
        /// through Plugins matches its own entry. A plugin that lost the per-ID version selection
        /// is not found, and null is returned.
        /// </summary>
        public virtual ICyvivexInjectionMetaData GetDetails(ICyvivexPlugin plugin)
        {
            if (plugin != null)
            {
                List<Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData>> plugins = InternalScanForPlugins<ICyvivexPlugin>(Environment.KERNEL_VERSION, Environment.DataBaseVersion, TargetApplication.None);
                if (plugins != null)
                {
                    foreach (Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData> item in plugins)
                    {
                        if (item.Value.Equals(plugin))
                        {
                            return item.Metadata;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Filters run in this order: kernel version, database version, target application, type
        /// assignability, then one entry per metadata ID.
        /// </summary>
        private List<Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData>> InternalScanForPlugins<T>(KernelVersions kernelVersion, Version databaseVersion, TargetApplication application)
        {

            Dictionary<String, int> uidVersions = new Dictionary<string, int>();
            Dictionary<String, Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData>> uidPlugins = new Dictionary<string, Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData>>();

            if (m_plugins != null)
            {
                foreach (Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData> foundPlugin in m_plugins)
                {
                    Boolean valid = true;

                    Version cmpKernelVersion = null;
                    // A missing or unparsable minimum skips this check. For example, a minimum of
                    // "2.1" rejects the plugin when the kernel version converts to 2.0.
                    if (Version.TryParse(foundPlugin.Metadata.MinimumKernelVersion, out cmpKernelVersion))
                    {
                        valid = (cmpKernelVersion <= CYVIVEXEnvironment.ConvertToVersion(kernelVersion));
                    }

                    if (valid)
                    {
                        Version cmpDatabasecVersion = null;
                        if (Version.TryParse(foundPlugin.Metadata.MinimumDatabaseVersion, out cmpDatabasecVersion))
                        {
                            // A null database version accepts any minimum.
                            valid = (databaseVersion == null || cmpDatabasecVersion <= databaseVersion);
                        }



                        // A filter or plugin target of None matches any application. This
                        // check keeps the database result, so a plugin that failed the
                        // database check stays excluded even when the targets match.
                        if (application != TargetApplication.None && foundPlugin.Metadata.TargetApplication != TargetApplication.None)
                        {
                            valid = valid && application == foundPlugin.Metadata.TargetApplication;
                        }

                        if (valid)
                        {
                            // Checks the declared metadata type, so no instance is created while
                            // filtering.
                            if (typeof(T).IsAssignableFrom(foundPlugin.Metadata.Type))
                            {
                                String currentUid = foundPlugin.Metadata.ID;
                                int currentVersion = foundPlugin.Metadata.Version;

                                // Keeps the highest version per ID. For one ID seen at version 3
                                // and then 5, the 5 replaces the 3; in the reverse order the 3 is
                                // dropped. An equal version keeps the entry seen first.
                                if (uidPlugins.ContainsKey(currentUid))
                                {
                                    if (uidVersions.TryGetValue(currentUid, out int knownVersion))
                                    {
                                        valid = currentVersion > knownVersion;
                                        if (valid)
                                        {
                                            // old version found, remove it from list
                                            uidVersions.Remove(currentUid);
                                            uidPlugins.Remove(currentUid);
                                        }
                                    }
                                }

                                if (valid)
                                {
                                    // Both dictionaries are updated together, so they always hold
                                    // the same keys.
                                    uidVersions.Add(currentUid, currentVersion);
                                    uidPlugins.Add(currentUid, foundPlugin);
                                }
                            }

                        }
                    }
                }
            }

            return uidPlugins.Values.ToList();

        }

        public virtual List<T> Plugins<T>(TargetApplication application = TargetApplication.None)
        {

            // The default target None matches plugins for every application; once Terminate has
            // cleared the environment, this throws instead of scanning.
            if (Environment != null)
            {
                return ScanForPlugins<T>(Environment.KERNEL_VERSION, Environment.DataBaseVersion, application);
            }
            else
            {

                throw new NullReferenceException("CYVIVEX Environment is null");
            }
        }

        public virtual List<Type> PluginTypes<T>(TargetApplication application = TargetApplication.None)
        {
            if (Environment != null)
            {
                return ScanForPluginTypes<T>(Environment.KERNEL_VERSION, Environment.DataBaseVersion, application);
            }
            else
            {

                throw new NullReferenceException("CYVIVEX Environment is null");
            }
        }



        /// <summary>
        /// Builds a catalog from every registered folder that still exists and composes this
        /// object, filling m_plugins with the imported exports. Returns the metadata of all
        /// imports, unfiltered and including older versions of the same ID. Returns null when no
        /// folder is registered or none exists.
        /// </summary>
        public virtual ICyvivexInjectionMetaData[] Compose()
        {

            if (m_directories != null)
            {

                AggregateCatalog catalog = new AggregateCatalog();
                foreach (InjectionDirectoryInformation ind in m_directories)
                {
                    if (Directory.Exists(ind.Directory.FullName))
                    {

                        // DirectoryCatalog reads assemblies in that folder itself, not in its
                        // subfolders.
                        catalog.Catalogs.Add(new DirectoryCatalog(ind.Directory.FullName));


                    }
                }



                if (catalog.Catalogs.Count > 0)
                {
                    CompositionContainer container = new CompositionContainer(catalog);
                    try
                    {
                       
                        container.ComposeParts(this);

                    }
                    catch (ReflectionTypeLoadException exRef)
                    {
                        // Each loader exception is logged on its own before rethrowing, since the
                        // outer exception alone does not name the types that failed to load.
                        if (exRef.LoaderExceptions != null)
                        {
                            foreach (Exception ex in exRef.LoaderExceptions)
                            {
                                CYVIVEXKernel.LogException(5109, this, ex);
                            }
                        }
                        throw exRef;
                    }

                    if (m_plugins != null)
                    {
                        List<ICyvivexInjectionMetaData> result = new List<ICyvivexInjectionMetaData>();
                        foreach (Lazy<ICyvivexPlugin, ICyvivexInjectionMetaData> c in m_plugins)
                        {
                            result.Add(c.Metadata);
                        }

                        return result.ToArray();

                    }

                }
            }
            return null;
        }

       

        /// <summary>
        /// True only when the file exists and sits directly in a registered folder; a file in a
        /// subfolder does not match.
        /// </summary>
        private Boolean IsPluginAssembly(String assemblyFullPath, Boolean includeProbingPaths)
        {
            if (!String.IsNullOrEmpty(assemblyFullPath) && File.Exists(assemblyFullPath))
            {
                String directoryPath = Path.GetDirectoryName(assemblyFullPath);

                DirectoryInfo[] directories = InjectionFolders(includeProbingPaths);
                foreach (DirectoryInfo di in directories)
                {
                    if (DocumentUtility.NormalizePath(directoryPath) == DocumentUtility.NormalizePath(di.FullName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public virtual List<String> PluginAssemblies(TargetApplication application = TargetApplication.None)
        {
            return PluginAssemblies(application, true);
        }

        /// <summary>
        /// Requesting Object makes the type filter pass for every plugin, so only the version and
        /// target filters apply. Assemblies are deduplicated by full name and mapped to their file
        /// locations.
        /// </summary>
        private List<String> PluginAssemblies(TargetApplication application, Boolean includeProbingPaths)
        {

            Dictionary<String, String> paths = new Dictionary<string, string>();

            List<Type> plugins = ScanForPluginTypes<Object>(Environment.KERNEL_VERSION, Environment.DataBaseVersion, application);


            foreach (Type item in plugins)
            {
                String fullName = item.Assembly.FullName;
                if (!String.IsNullOrEmpty(fullName))
                {
                    if (!paths.ContainsKey(fullName))
                    {
                        // Assemblies located outside the selected folders, including probing
                        // folders when those are excluded, are left out.
                        if (IsPluginAssembly(item.Assembly.Location, includeProbingPaths))
                        {
                            paths.Add(fullName, item.Assembly.Location);
                        }
                    }
                }
            }

            return paths.Values.ToList();
        }


        /// <summary>
        /// Load all Plugin Assemblies.
        /// </summary>
        public virtual List<Assembly> LoadPluginAssemblies()
        {

            // Loads assemblies from non-probing folders for all target applications. A file that
            // fails to load is logged and skipped, so the result can be shorter than the path
            // list.
            List<Assembly> result = new List<Assembly>();
            foreach (String item in PluginAssemblies(TargetApplication.None, false))
            {
                try
                {
                    Assembly a = Assembly.LoadFrom(item);
                    if (a != null)
                    {
                        result.Add(a);
                    }
                   
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(608, this, ex);
                }

            }

            return result;

        }



    }
}
