using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CYVIVEX.Injection;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Starts an environment: begins the initialization, lets the data factory bring in the system
    /// definitions, sets up the file storage, the language, the plugins (from the application's
    /// injection folder and the local plugin folder) and, when asked for, the customizing, and ends the
    /// initialization with the session for the given login, domain and satellite. Hosts adapt single
    /// steps by overriding them.
    /// </summary>
    public class CYVIVEXEnvironmentInitializer : IEnvironmentInitializer
    {
        public CYVIVEXEnvironmentInitializer(CYVIVEXEnvironment environment)
        {
            Environment = environment ?? throw new ArgumentNullException(nameof(environment));
        }

        protected CYVIVEXEnvironment Environment { get; private set; }

        public virtual async Task<IEnvironmentInitInfo> Initialize(EnvironmentParamter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }
            EnvironmentInitInfo info = new EnvironmentInitInfo(Environment);
            try
            {
                Environment.BeginInit();
                Environment.UIContext = parameter.UIContext;

                bool ok = await Environment.CYVIVEXDataFactory().TryInitializeSystemDefinitions(parameter);
                if (!ok)
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20610, this, "System definitions could not be initialized.");
                }

                ok &= InitFileStorage();
                info.CultureInfo = InitLanguage(parameter.Language);
                info.InjectionInformation = InitInjection();

                info.InitCustomizingOK = !parameter.InitCustomizing || InitCustomizing(parameter.ForcedCustomizingVersion, parameter.InitUICustomizing, true);

                Environment.EndInit(parameter.IgnoreUSAM, parameter.LoginName, parameter.DomainName, parameter.SatelliteName);

                info.Tenants = Environment.EvaluateTenantInformation(parameter.LoginName, parameter.DomainName);
                info.LoginName = parameter.LoginName;
                info.SatelliteName = parameter.SatelliteName;
                info.OK = ok && Environment.CurrentSession() != null;
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(20611, this, ex);
                info.OK = false;
            }
            return info;
        }

        /// <summary>
        /// Without a file system factory the environment uses the file system at the data factory's file path.
        /// </summary>
        public virtual bool InitFileStorage()
        {
            return Environment.FileSystem != null;
        }

        /// <summary>
        /// Sets the environment's language from a culture name (e.g. "en"); an empty name keeps the current one.
        /// </summary>
        protected virtual CultureInfo InitLanguage(string language)
        {
            if (!String.IsNullOrEmpty(language))
            {
                Environment.SetCurrentLanguage(new CultureInfo(language));
            }
            return Environment.GetCurrentCultureInfo();
        }

        /// <summary>
        /// Registers the application's injection folder and the local plugin folder (as probing path),
        /// composes the plugins and loads their assemblies.
        /// </summary>
        protected virtual IInjectionInformation InitInjection()
        {
            InjectionInformation result = new InjectionInformation();
            ICyvivexInjectionManager manager = Environment.GetInjectionManager();
            if (manager == null)
            {
                return result;
            }

            IFileSystem fileSystem = Environment.FileSystem;
            if (fileSystem != null)
            {
                if (!String.IsNullOrEmpty(fileSystem.AppDomainInjectionFolderName))
                {
                    manager.AddInjectionFolders(new DirectoryInfo[] { new DirectoryInfo(fileSystem.AppDomainInjectionFolderName) });
                }
                if (!String.IsNullOrEmpty(fileSystem.LocalInjectionPath))
                {
                    manager.AddInjectionFolders(new DirectoryInfo[] { new DirectoryInfo(fileSystem.LocalInjectionPath) }, true);
                }
            }

            ICyvivexInjectionMetaData[] composed = manager.Compose() ?? new ICyvivexInjectionMetaData[0];
            result.AvailablePlugins = manager.PluginAssemblies().ToArray();
            result.LoadedPlugins = manager.LoadPluginAssemblies().ToArray();
            result.InjectedClassifications = Environment.InjectedClassifications.OfType<SystemClassification>().ToArray();
            result.InjectedSelectiveLists = Environment.InjectedSelectiveLists.ToArray();
            result.ConfiguredModules = ConfiguredModules(composed);
            return result;
        }

        /// <summary>
        /// The modules configured in the database; a module counts as installed when a plugin with its UID as ID was found.
        /// </summary>
        protected virtual IModuleInformation[] ConfiguredModules(ICyvivexInjectionMetaData[] plugins)
        {
            List<IModuleInformation> result = new List<IModuleInformation>();
            MetaClass moduleClass = CYVIVEXModule.SystemMetaClass(Environment);
            if (moduleClass != null)
            {
                foreach (CYVIVEXModule module in moduleClass.Instances().OfType<CYVIVEXModule>())
                {
                    bool installed = plugins.Any(p => Guid.TryParse(p.ID, out Guid id) && id.Equals(module.UID));
                    result.Add(new ModuleInformation(module.UID, module.Name, installed));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Loads the customizing: the forced version when given, otherwise the version chosen from the
        /// server's and the locally available versions.
        /// </summary>
        public virtual Boolean InitCustomizing(String forcedVersion, Boolean initUICustomizing, Boolean loadSymbols)
        {
            try
            {
                Environment.PreInitCustomizing(initUICustomizing, out Version serverVersion, out Version localVersion);
                string version = forcedVersion;
                if (String.IsNullOrEmpty(version))
                {
                    Version chosen = EvaluateCorrectCustomizingVersion(serverVersion, localVersion);
                    version = chosen != null ? AbstractCustomizingManager.VersionToString(chosen) : "";
                }
                return Environment.SetCustomizing(version, loadSymbols);
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(20612, this, ex);
                return false;
            }
        }

        /// <summary>
        /// The server's released version; the newest local version only when the server has none.
        /// </summary>
        public virtual Version EvaluateCorrectCustomizingVersion(Version serverVersion, Version localVersion)
        {
            return serverVersion ?? localVersion;
        }

        private class EnvironmentInitInfo : IEnvironmentInitInfo
        {
            public EnvironmentInitInfo(CYVIVEXEnvironment environment)
            {
                Environment = environment;
            }

            public bool OK { get; set; }
            public CYVIVEXEnvironment Environment { get; private set; }
            public CultureInfo CultureInfo { get; set; }
            public bool InitCustomizingOK { get; set; }
            public IInjectionInformation InjectionInformation { get; set; }
            public Tenant[] Tenants { get; set; }
            public string LoginName { get; set; }
            public string SatelliteName { get; set; }
        }

        private class InjectionInformation : IInjectionInformation
        {
            public string[] AvailablePlugins { get; set; } = new string[0];
            public Assembly[] LoadedPlugins { get; set; } = new Assembly[0];
            public SystemClassification[] InjectedClassifications { get; set; } = new SystemClassification[0];
            public SelectiveList[] InjectedSelectiveLists { get; set; } = new SelectiveList[0];
            public IModuleInformation[] ConfiguredModules { get; set; } = new IModuleInformation[0];
        }

        private class ModuleInformation : IModuleInformation
        {
            public ModuleInformation(Guid uid, string name, bool installed)
            {
                UID = uid;
                Name = name;
                Installed = installed;
            }

            public Guid UID { get; private set; }
            public string Name { get; private set; }
            public bool Installed { get; private set; }
        }
    }
}
