using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;
using CYVIVEX.SmartStudio.Modules.ProjectView;
using CYVIVEX.SmartStudio.Startup;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Modules.Settings;
using Xunit;

namespace StudioModules.Tests
{
    public class SampleWorksheetViewModel : WorksheetViewModel
    {
        public List<ViewModelBase> Elements = new List<ViewModelBase>();

        public SampleWorksheetViewModel() : base(null) { }

        public override Task ShowSituation(Situation situation, CYVIVEX.SmartModelling.UI.Modules.Pickers.Source primarySource, System.Threading.CancellationToken? cancelToken, string situationInfo = null) { return TaskUtility.Completed; }
        public override Task SetElements(ICollection<ViewModelBase> value) { Elements = value.ToList(); return TaskUtility.Completed; }
        public override List<ViewModelBase> GetElements() { return Elements; }
    }

    public class StudioCompositionTests
    {
        /// <summary>
        /// The studio's catalog as its bootstrapper (AppBootstrapper.SelectAssemblies) composes it: the
        /// program, the shell and every CYVIVEX assembly beside it. (The bootstrapper itself can't be
        /// loaded here: its start-up signature needs WPF.)
        /// </summary>
        private static List<Assembly> Catalog()
        {
            Assembly program = typeof(CYVIVEXConnection).Assembly;
            var assemblies = new List<Assembly> { program, typeof(ILayoutItem).Assembly };
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(new Uri(program.CodeBase).LocalPath), "CYVIVEX*.dll"))
                assemblies.Add(Assembly.Load(AssemblyName.GetAssemblyName(file)));
            return assemblies.Distinct().ToList();
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>
        /// Mono has no WPF: a type that needs it (a view) can't be inspected and counts as no match.
        /// </summary>
        private static bool Is(Type type, Func<Type, bool> test)
        {
            try { return test(type); }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// The shell's convention (ViewLocator): "ViewModel" in the full name of the type or a base
        /// type becomes "View". A view found in the metadata but not loadable (it needs WPF) counts.
        /// </summary>
        private static bool HasView(Type type, List<Assembly> assemblies)
        {
            for (Type t = type; t != null && t != typeof(object) && !t.IsGenericType; t = t.BaseType)
            {
                string viewName = t.FullName.Replace("ViewModel", "View");
                if (viewName == t.FullName || viewName.EndsWith("ViewModel"))
                    continue;
                foreach (Assembly assembly in assemblies)
                {
                    try
                    {
                        if (assembly.GetType(viewName, false) != null)
                            return true;
                    }
                    catch (FileNotFoundException)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Fact]
        public void Every_command_has_a_handler_and_every_screen_a_view()
        {
            List<Assembly> assemblies = Catalog();
            List<Type> types = assemblies.SelectMany(Types).Where(t => Is(t, x => x.IsClass && !x.IsAbstract && !x.ContainsGenericParameters)).ToList();

            var definitions = types.Where(t => Is(t, x => x.IsDefined(typeof(CommandDefinitionAttribute), false)));
            var unhandled = definitions.Where(d => !types.Any(h => Is(h, x => typeof(ICommandHandler<>).MakeGenericType(d).IsAssignableFrom(x)
                && (x.IsDefined(typeof(CommandHandlerAttribute), false) || typeof(ILayoutItem).IsAssignableFrom(x) || typeof(IShell).IsAssignableFrom(x)))));

            var screens = types.Where(t => Is(t, x => typeof(IScreen).IsAssignableFrom(x) || typeof(ISettingsEditor).IsAssignableFrom(x) || typeof(IEditor).IsAssignableFrom(x)));
            var withoutView = screens.Where(s => !HasView(s, assemblies));

            string missing = string.Join(Environment.NewLine, unhandled.Select(d => "no handler: " + d.FullName).Concat(withoutView.Select(s => "no view: " + s.FullName)).OrderBy(m => m));
            Assert.True(missing.Length == 0, missing);
        }

        private class Shell : IShell
        {
            public IDocument ActiveItem { get; set; }
            public ILayoutItem ActiveLayoutItem { get; set; }
            public IObservableCollection<IDocument> Documents { get; } = new BindableCollection<IDocument>();
            public IObservableCollection<ITool> Tools { get; } = new BindableCollection<ITool>();
            public void ShowTool<TTool>() where TTool : ITool { }
            public void ShowTool(ITool model) { }
            public void OpenDocument(IDocument model) { ActiveItem = model; if (!Documents.Contains(model)) Documents.Add(model); }
            public void CloseDocument(IDocument document) { Documents.Remove(document); }
        }

        [Fact]
        public async Task Project_with_a_worksheet_is_saved_closed_and_reopened_with_it()
        {
            var shell = new Shell();
            IoC.GetInstance = (type, key) => type == typeof(IShell) ? shell : Activator.CreateInstance(type);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".smp");
            try
            {
                ProjectLifeCycleHandler.CloseProject();
                var project = new ProjectViewModel();
                await project.New(file);
                await project.Save(file);
                SmartModelerUIService.CurrentProject = project;
                var worksheet = new SampleWorksheetViewModel { WorksheetName = "Plant" };
                await worksheet.Save();
                ProjectLifeCycleHandler.CloseProject();
                Assert.Null(SmartModelerUIService.CurrentProject);

                var reopened = new ProjectViewModel();
                ProjectLifeCycleHandler.LoadProject(reopened, file);
                Assert.Same(reopened, SmartModelerUIService.CurrentProject);
                await reopened.OpenWorksheet(Assert.Single(reopened.Worksheets));

                var opened = Assert.IsType<SampleWorksheetViewModel>(shell.ActiveItem);
                Assert.Equal("Plant", opened.WorksheetName);
                Assert.NotNull(opened.Situation);
            }
            finally
            {
                File.Delete(file);
                ProjectLifeCycleHandler.CloseProject();
            }
        }
    }
}
