using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Compiler;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using MetaDefinitionSerializedItem = CYVIVEX.Service.MetaDefinitionSerializedItem;
using CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands;
using CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM;
using CYVIVEX.SmartStudio.Startup;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.ViewModels
{
    /// <summary>
    /// The environment document: the versions and the database of the connected environment
    /// (SmartModelerObjectService.CYVIVEXEnvironment). It closes with the environment. While it is
    /// the active document it handles the environment's code commands (through the customizing
    /// compiler: the staged customizing version's code is compiled, then deployed locally or on the
    /// server) and meta-definition commands (on an ACM context the user chooses).
    /// </summary>
    [Export(typeof(IEnvironmentViewModule)), PartCreationPolicy(CreationPolicy.Shared)]
    public class EnvironmentViewModel : WPF.Gemini.Framework.Document, IEnvironmentViewModule, IEnvironmentDependency,
        ICommandHandler<AssembleCommandDefinition>, ICommandHandler<CheckSyntaxCommandDefinition>, ICommandHandler<StageLocalCommandDefinition>,
        ICommandHandler<DeployCommandDefinition>, ICommandHandler<TestLocalCommandDefinition>, ICommandHandler<PublishNewVersionCommandDefinition>,
        ICommandHandler<AssembleACMCommandDefinition>, ICommandHandler<DeployACMCommandDefinition>, ICommandHandler<DeleteACMCommandDefinition>
    {
        private readonly IMetaDefinitionsProvider _metaDefinitions = new MetaDefinitionsProvider();
        private Context _context;
        private ICustomCodeCompiler _compiler;

        public EnvironmentViewModel()
        {
            DisplayName = "Environment";
        }

        private static CYVIVEXEnvironment Environment
        {
            get { return SmartModelerObjectService.CYVIVEXEnvironment; }
        }

        public string CustomizingVersion
        {
            get { return Environment?.CustomizingManager?.CurrentCustomizingVersionText; }
        }

        public string DatabaseName
        {
            get { return Environment?.DataFactory?.DataProvider?.DatabaseName; }
        }

        public string DatabaseVersion
        {
            get { return Environment?.DataBaseVersion?.ToString(); }
        }

        public string KernelVersion
        {
            get { return Environment?.KernelVersion?.ToString(); }
        }

        public bool CloseWithoutAsking { get; set; }

        #region Code

        /// <summary>
        /// The customizing version being worked on: the last staged one, else the current release.
        /// </summary>
        private CustomizingClass Candidate
        {
            get { return Environment.CustomizingManager.GetLastStagedCustomizing(Environment.KERNEL_VERSION) ?? Environment.CustomizingManager.CurrentCustomizing; }
        }

        private ICustomCodeCompiler CreateCompiler()
        {
            var compiler = new CustomCodeCompiler(Environment);
            compiler.Progress += (s, e) => SmartModelerUIService.PostOutputMessage(this, e.Type.ToString());
            compiler.Output += (s, e) => SmartModelerUIService.PostOutputMessage(this, e.LineNumber >= 0 ? string.Format("({0},{1}) {2} {3}", e.LineNumber, e.ColumnNumber, e.ErrorNumber, e.Message) : e.Message);
            return compiler;
        }

        private bool Compile(ICustomCodeCompiler compiler, bool asDeploymentCandidate, bool debug = false)
        {
            CustomizingClass candidate = Candidate;
            return candidate != null && compiler.Compile(compiler.GetCustomCode(candidate.VersionMajor, candidate.VersionMinor, candidate.VersionRevision), asDeploymentCandidate, debug);
        }

        private bool Deploy(ICustomCodeCompiler compiler, bool onServer, bool debug = false)
        {
            CustomizingClass deployed;
            bool result = compiler.DeployCurrentCandidate(Candidate, out deployed, onServer, debug);
            SmartModelerUIService.PostSmartMessage(this, result ? string.Format("Customizing {0} deployed", AbstractCustomizingManager.VersionToString(AbstractCustomizingManager.CustomizingToVersion(deployed)))
                : "Deployment failed", result ? SmartModelerUIService.SmartMessageItemType.Info : SmartModelerUIService.SmartMessageItemType.Error);
            return result;
        }

        /// <summary>
        /// Runs a code job off the UI thread; its compiler is kept for the deploy commands, which
        /// deploy what the last assembling compiled.
        /// </summary>
        private Task RunCode(System.Func<ICustomCodeCompiler, bool> job, bool newCompiler = true)
        {
            if (newCompiler || _compiler == null)
                _compiler = CreateCompiler();
            ICustomCodeCompiler compiler = _compiler;
            return Task.Run(() => job(compiler));
        }


        void ICommandHandler<AssembleCommandDefinition>.Update(Command command) { command.Enabled = Environment != null; }
        Task ICommandHandler<AssembleCommandDefinition>.Run(Command command) { return RunCode(c => Compile(c, true)); }

        void ICommandHandler<CheckSyntaxCommandDefinition>.Update(Command command) { command.Enabled = Environment != null; }
        Task ICommandHandler<CheckSyntaxCommandDefinition>.Run(Command command) { return RunCode(c => Compile(c, false)); }

        void ICommandHandler<StageLocalCommandDefinition>.Update(Command command) { command.Enabled = Environment != null && _compiler != null; }
        Task ICommandHandler<StageLocalCommandDefinition>.Run(Command command) { return RunCode(c => Deploy(c, false), false); }

        void ICommandHandler<DeployCommandDefinition>.Update(Command command) { command.Enabled = Environment != null && _compiler != null; }
        Task ICommandHandler<DeployCommandDefinition>.Run(Command command) { return RunCode(c => Deploy(c, true), false); }

        void ICommandHandler<TestLocalCommandDefinition>.Update(Command command) { command.Enabled = Environment != null; }
        Task ICommandHandler<TestLocalCommandDefinition>.Run(Command command) { return RunCode(c => Compile(c, true, true) && Deploy(c, false, true)); }

        void ICommandHandler<PublishNewVersionCommandDefinition>.Update(Command command) { command.Enabled = Environment != null; }
        Task ICommandHandler<PublishNewVersionCommandDefinition>.Run(Command command) { return RunCode(c => Compile(c, true) && Deploy(c, true)); }

        #endregion

        #region Meta-definitions

        /// <summary>
        /// The ACM context the meta-definition commands work on, chosen by the user once.
        /// </summary>
        private Context ChooseContext()
        {
            if (_context == null)
            {
                var contexts = Query.CreateTemporaryInstance(Environment, Context.SystemMetaClass(Environment)).Evaluate().OfType<Context>().ToList();
                new StudioUIContext().ChooseSingleInstance("ACM context", "Meta-definitions of context", contexts, out _context, true, true);
            }
            return _context;
        }

        void ICommandHandler<AssembleACMCommandDefinition>.Update(Command command) { command.Enabled = Environment != null; }
        Task ICommandHandler<AssembleACMCommandDefinition>.Run(Command command)
        {
            Context context = ChooseContext();
            if (context != null)
            {
                MetaDefinitionSerializedItem metaDefinitions;
                SmartModelerUIService.PostOutputMessage(this, _metaDefinitions.PreviewMetaDefinitions(context, out metaDefinitions));
            }
            return TaskUtility.Completed;
        }

        void ICommandHandler<DeployACMCommandDefinition>.Update(Command command) { command.Enabled = _context != null && _metaDefinitions.GetCurrentACMStatus(_context) == ACMStatus.PREVIEW; }
        Task ICommandHandler<DeployACMCommandDefinition>.Run(Command command)
        {
            SmartModelerUIService.PostOutputMessage(this, _metaDefinitions.ReleasePreviewedMetaDefinitions(_context) ? "Meta-definitions released" : "Release of meta-definitions failed");
            return TaskUtility.Completed;
        }

        void ICommandHandler<DeleteACMCommandDefinition>.Update(Command command) { command.Enabled = _context != null; }
        Task ICommandHandler<DeleteACMCommandDefinition>.Run(Command command)
        {
            _metaDefinitions.ClearMetaDefinitions(_context);
            return TaskUtility.Completed;
        }

        #endregion
    }
}
