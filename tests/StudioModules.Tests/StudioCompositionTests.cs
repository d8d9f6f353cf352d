/*
 * Tests the studio's composition and its project lifecycle. One test reads the studio assemblies'
 * metadata with Mono.Cecil and checks that every concrete command definition has a handler and
 * every concrete screen, settings editor or editor has a view under the ViewModel-to-View naming
 * rule. Supertypes, Close, Has and HasView support it by walking base types and interfaces,
 * treating a type whose assembly can't be resolved as a leaf. The other tests replace
 * IoC.GetInstance with their own lookup, work on projects mostly kept in temporary .smp files, and
 * close the project in a finally block. SampleWorksheetViewModel and the stub Shell let a
 * worksheet and the shell be used without a UI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Caliburn.Micro;
using Mono.Cecil;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Organization;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.Actions;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;
using CYVIVEX.SmartStudio.Modules.ProjectView;
using CYVIVEX.SmartStudio.Startup;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Modules.Settings;
using CYVIVEX.WPF.Gemini.Modules.Shell.Commands;
using CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels;
using Xunit;

namespace StudioModules.Tests
{
    /// <summary>
    /// Minimal worksheet keeping its elements in a public list; ShowSituation does nothing and
    /// returns a completed task.
    /// </summary>
    public class SampleWorksheetViewModel : WorksheetViewModel
    {
        public List<ViewModelBase> Elements = new List<ViewModelBase>();

        public SampleWorksheetViewModel() : base(null) { }

        public override Task ShowSituation(Situation situation, CYVIVEX.SmartModelling.UI.Modules.Pickers.Source primarySource, System.Threading.CancellationToken? cancelToken, string situationInfo = null) { return TaskUtility.Completed; }
        /// <summary>
        /// SetElements copies the given collection into a new list; GetElements hands back that
        /// list itself.
        /// </summary>
        public override Task SetElements(ICollection<ViewModelBase> value) { Elements = value.ToList(); return TaskUtility.Completed; }
        public override List<ViewModelBase> GetElements() { return Elements; }
    }

    public class StudioCompositionTests
    {
        /// <summary>
        /// The studio's catalog as its bootstrapper (AppBootstrapper.SelectAssemblies) composes it: the
        /// program, the shell and every CYVIVEX assembly beside it, read from their metadata (Mono.Cecil), so
        /// that types Mono can't load (they need WPF: views, and classes with a field of a WPF type) count too.
        /// </summary>
        private static List<TypeDefinition> Catalog()
        {
            Assembly program = typeof(CYVIVEXConnection).Assembly;
            // The local path of CodeBase gives the folder the program assembly was loaded from.
            string folder = Path.GetDirectoryName(new Uri(program.CodeBase).LocalPath);
            var resolver = new DefaultAssemblyResolver();
            // The resolver searches that folder, so base and attribute types in sibling assemblies
            // can be resolved.
            resolver.AddSearchDirectory(folder);
            // The program and shell assemblies may also match CYVIVEX*.dll; Distinct on full paths
            // reads each file once.
            var files = new[] { program.Location, typeof(ILayoutItem).Assembly.Location }.Concat(Directory.GetFiles(folder, "CYVIVEX*.dll"));
            return files.Select(Path.GetFullPath).Distinct()
                .SelectMany(f => AssemblyDefinition.ReadAssembly(f, new ReaderParameters { AssemblyResolver = resolver }).MainModule.GetTypes()).ToList();
        }

        private static TypeDefinition Resolve(TypeReference type)
        {
            // Returns null when the type's assembly can't be found, so callers stop walking at
            // that type.
            try { return type.Resolve(); }
            catch (AssemblyResolutionException) { return null; } // WPF's assemblies are not here
        }

        /// <summary>
        /// The full names of the type, its base types and every interface they implement, with the
        /// generic arguments of the type filled in (CommandHandlerBase&lt;T&gt; : ICommandHandler&lt;T&gt;).
        /// </summary>
        private static IEnumerable<string> Supertypes(TypeReference type)
        {
            // The type's own name comes first; a generic instance's FullName carries its
            // arguments, e.g. Ns.ICommandHandler`1<Ns.SaveDef>.
            var names = new List<string> { type.FullName };
            TypeDefinition definition = Resolve(type);
            if (definition == null)
                return names;
            // Parents are closed over this type's generic arguments before recursing: from
            // CommandHandlerBase<SaveDef>, its interface ICommandHandler<T> becomes
            // ICommandHandler<SaveDef>. Names may repeat; callers put them in a set.
            foreach (TypeReference parent in definition.Interfaces.Select(i => i.InterfaceType).Concat(new[] { definition.BaseType }).Where(t => t != null))
                names.AddRange(Supertypes(Close(parent, type as GenericInstanceType)));
            return names;
        }

        private static TypeReference Close(TypeReference type, GenericInstanceType instance)
        {
            // A generic parameter becomes the argument at its position: T at position 0 of
            // CommandHandlerBase<SaveDef> gives SaveDef.
            if (instance != null && type is GenericParameter parameter)
                return instance.GenericArguments[parameter.Position];
            // Without an instance, or for a non-generic type, there is nothing to substitute.
            if (instance == null || !(type is GenericInstanceType generic))
                return type;
            // Rebuilds the generic instance with each argument closed recursively, so a nested
            // argument such as List<T> is substituted too.
            var closed = new GenericInstanceType(generic.ElementType);
            foreach (TypeReference argument in generic.GenericArguments)
                closed.GenericArguments.Add(Close(argument, instance));
            return closed;
        }

        private static bool Has(TypeDefinition type, Type attribute)
        {
            // Compares full names through the attribute's supertypes, so an attribute derived from
            // the given one counts; the types come from metadata, not loaded types.
            return type.CustomAttributes.Any(a => Supertypes(a.AttributeType).Contains(attribute.FullName));
        }

        /// <summary>
        /// The shell's convention (ViewLocator): "ViewModel" in the full name of the type or a base
        /// type becomes "View".
        /// </summary>
        private static bool HasView(TypeDefinition type, HashSet<string> names)
        {
            // Walks up the base classes, stopping at System.Object, at a generic base instance, or
            // where a base can't be resolved.
            for (TypeReference t = type; t != null && !(t is GenericInstanceType) && t.FullName != "System.Object"; t = Resolve(t)?.BaseType)
            {
                // Every occurrence is replaced: Ns.ViewModels.ShellViewModel gives
                // Ns.Views.ShellView, which must be in the catalog.
                string viewName = t.FullName.Replace("ViewModel", "View");
                if (viewName != t.FullName && !viewName.EndsWith("ViewModel") && names.Contains(viewName))
                    return true;
            }
            return false;
        }

        [Fact]
        public void Every_command_has_a_handler_and_every_screen_a_view()
        {
            List<TypeDefinition> catalog = Catalog();
            var names = new HashSet<string>(catalog.Select(t => t.FullName));
            // Only concrete, non-generic classes are checked, each paired with the set of its
            // supertype names.
            var types = catalog.Where(t => t.IsClass && !t.IsAbstract && !t.HasGenericParameters).Select(t => new { Type = t, Supertypes = new HashSet<string>(Supertypes(t)) }).ToList();

            var definitions = types.Where(t => Has(t.Type, typeof(CommandDefinitionAttribute)));
            // Handled means some type implements ICommandHandler of the definition, e.g.
            // Ns.ICommandHandler`1<Ns.SaveFileCommandDefinition>, and is marked CommandHandler or
            // is a layout item or shell.
            var unhandled = definitions.Where(d => !types.Any(h => h.Supertypes.Contains(typeof(ICommandHandler<>).FullName + "<" + d.Type.FullName + ">")
                && (Has(h.Type, typeof(CommandHandlerAttribute)) || h.Supertypes.Contains(typeof(ILayoutItem).FullName) || h.Supertypes.Contains(typeof(IShell).FullName))));

            var screens = types.Where(t => new[] { typeof(IScreen), typeof(ISettingsEditor), typeof(IEditor) }.Any(s => t.Supertypes.Contains(s.FullName)));
            var withoutView = screens.Where(s => !HasView(s.Type, names));

            // All misses are sorted into one message, so a failure lists every missing handler and
            // view at once.
            string missing = string.Join(Environment.NewLine, unhandled.Select(d => "no handler: " + d.Type.FullName).Concat(withoutView.Select(s => "no view: " + s.Type.FullName)).OrderBy(m => m));
            Assert.True(missing.Length == 0, missing);
        }

        /// <summary>
        /// Stub shell that records documents: OpenDocument makes the document active and adds it
        /// only once; ShowTool does nothing.
        /// </summary>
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
            // Any other type is created with its parameterless constructor.
            IoC.GetInstance = (type, key) => type == typeof(IShell) ? shell : Activator.CreateInstance(type);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".smp");
            try
            {
                // Clears any project an earlier test left current.
                ProjectLifeCycleHandler.CloseProject();
                var project = new ProjectViewModel();
                // New then Save writes the project file before the worksheet is added.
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
                // The stub shell makes the opened worksheet its ActiveItem, which must again be a
                // SampleWorksheetViewModel with its saved name.
                await reopened.OpenWorksheet(Assert.Single(reopened.Worksheets));

                var opened = Assert.IsType<SampleWorksheetViewModel>(shell.ActiveItem);
                Assert.Equal("Plant", opened.WorksheetName);
                Assert.NotNull(opened.Situation);
            }
            finally
            {
                // Runs even if an assertion fails, removing the temporary file and the current
                // project.
                File.Delete(file);
                ProjectLifeCycleHandler.CloseProject();
            }
        }

        [Fact]
        public async Task Removing_a_worksheet_that_is_not_open_is_undone()
        {
            // Here every other type resolves to null, and each IShell request gets a new stub.
            IoC.GetInstance = (type, key) => type == typeof(IShell) ? new Shell() : null;
            try
            {
                var project = new ProjectViewModel();
                // Plant.smp is only a name; this test never saves the project.
                await project.New("Plant.smp");
                var worksheet = new Worksheet { Name = "Plant", Type = typeof(SampleWorksheetViewModel).FullName };
                // Added to both the view model's list and the project's AllWorksheets; Undo must
                // restore it in both.
                project.Worksheets.Add(worksheet);
                project.Project.AllWorksheets.Add(worksheet);
                var remove = new RemoveWorksheet(project, worksheet);

                remove.Execute();
                Assert.Empty(project.Worksheets);
                remove.Undo();

                Assert.Same(worksheet, Assert.Single(project.Worksheets));
                Assert.Same(worksheet, Assert.Single(project.Project.AllWorksheets));
            }
            finally
            {
                ProjectLifeCycleHandler.CloseProject();
            }
        }

        [Fact]
        public async Task File_save_writes_the_active_project_document_to_its_file()
        {
            var shell = new ShellViewModel();
            var definition = new SaveFileCommandDefinition();
            // Only the save definition and its handler are registered, so the command can only
            // route to SaveFileCommandHandler.
            var service = new CommandService(new CommandDefinitionBase[] { definition });
            var router = new CommandRouter(new ICommandHandler[] { new SaveFileCommandHandler(shell, new IEditorProvider[0]) });
            IoC.GetInstance = (type, key) => type == typeof(IShell) ? shell : type == typeof(CommandRouter) ? (object)router : null;
            await shell.ActivateAsync();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".smp");
            try
            {
                var project = new ProjectViewModel();
                await project.New(file);
                await project.Save(file);
                // Renamed and marked dirty after the last save, so the file holds the old state
                // until the command runs.
                project.Project.Name = "Plant";
                project.IsDirty = true;
                shell.OpenDocument(project);

                // Executes through the service's targetable command, so it goes through the
                // CommandRouter from IoC to the handler.
                service.GetTargetableCommand(service.GetCommand(definition)).Execute(null);

                Assert.False(project.IsDirty);
                var reopened = new ProjectViewModel();
                // Loading from the file shows the name really reached disk.
                await reopened.Load(file);
                Assert.Equal("Plant", reopened.ProjectName);
            }
            finally
            {
                File.Delete(file);
                ProjectLifeCycleHandler.CloseProject();
            }
        }
    }
}
