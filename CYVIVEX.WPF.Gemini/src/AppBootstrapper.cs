/*
 * Wires Caliburn.Micro to a MEF container. Configure builds the catalog and the container.
 * GetInstance, GetAllInstances and BuildUp then answer Caliburn's IoC lookups from that container.
 * OnStartup runs later, at application startup, and relies on the container already being
 * composed: it shows the shell, runs each module's two setup passes and binds the shortcuts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.WPF.Gemini
{
    /// <summary>
    /// Starts the studio: composes the program's and the studio assemblies' MEF parts (with the window
    /// manager and the event aggregator), shows the shell, initializes every module and then post-
    /// initializes them, and binds the keyboard shortcuts to the main window.
    /// </summary>
    public class AppBootstrapper : BootstrapperBase
    {
        protected CompositionContainer Container { get; private set; }

        /// <summary>
        /// The program and every CYVIVEX assembly beside it.
        /// </summary>
        protected virtual IEnumerable<Assembly> SelectAssemblies()
        {
            // Falls back to this assembly when there is no managed entry assembly, for example
            // under an unmanaged host.
            Assembly entry = Assembly.GetEntryAssembly() ?? typeof(AppBootstrapper).Assembly;
            var assemblies = new List<Assembly> { entry, typeof(AppBootstrapper).Assembly };
            string folder = Path.GetDirectoryName(entry.Location);
            // Only files matching CYVIVEX*.dll in the program's own folder are loaded. The
            // Contains check skips an assembly already in the list when LoadFrom returns the
            // loaded instance.
            foreach (string file in Directory.GetFiles(folder, "CYVIVEX*.dll"))
            {
                Assembly assembly = Assembly.LoadFrom(file);
                if (!assemblies.Contains(assembly))
                    assemblies.Add(assembly);
            }
            return assemblies;
        }

        protected override void Configure()
        {
            // Each assembly gets its own catalog; the aggregate exposes all of their exports to
            // the one container.
            var catalog = new AggregateCatalog(SelectAssemblies().Select(a => new AssemblyCatalog(a)));
            Container = new CompositionContainer(catalog);

            // The window manager, event aggregator and container are added as ready-made
            // instances, so parts can import them even though none of them carries an export
            // attribute.
            var batch = new CompositionBatch();
            batch.AddExportedValue<IWindowManager>(new WindowManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue(Container);
            Container.Compose(batch);
        }

        protected override object GetInstance(Type service, string key)
        {
            // Without a key, the contract is the type's MEF contract name, for example the full
            // type name for IShell. A key is used as the contract name unchanged.
            string contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(service) : key;
            // Returns the first export when several match. When nothing matches it throws instead
            // of returning null.
            object instance = Container.GetExportedValues<object>(contract).FirstOrDefault();
            if (instance == null)
                throw new InvalidOperationException("Could not locate any instances of contract " + contract + ".");
            return instance;
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            // Gives an empty sequence rather than an error when nothing is exported.
            return Container.GetExportedValues<object>(AttributedModelServices.GetContractName(service));
        }

        protected override void BuildUp(object instance)
        {
            // Satisfies the imports of an object the container did not create. They are set once
            // and not recomposed.
            Container.SatisfyImportsOnce(instance);
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // Shown first so that Application.Current.MainWindow exists when the gestures are
            // bound at the end.
            DisplayRootViewFor<IShell>();

            // Listed once so that both passes walk the same modules in the same order. Every
            // Initialize finishes before the first PostInitialize starts.
            List<IModule> modules = Container.GetExportedValues<IModule>().ToList();
            foreach (IModule module in modules)
                module.Initialize();
            foreach (IModule module in modules)
                module.PostInitialize();

            // Binds the shortcuts on the main window, the Shell scope, after all modules have run.
            IoC.Get<ICommandKeyGestureService>().BindKeyGestures(Application.Current.MainWindow);
        }
    }
}
