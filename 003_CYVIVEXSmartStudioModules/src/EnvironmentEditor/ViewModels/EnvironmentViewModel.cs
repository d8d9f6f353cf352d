/*
 * Every property reads the environment anew from SmartModelerObjectService, so values follow the
 * current connection and are null while none exists. Code commands run on a worker task through a
 * customizing compiler that RunCode keeps in _compiler. The stage and deploy commands reuse that
 * kept compiler, so they are enabled only after some code command has created one. Meta-definition
 * commands need an ACM context, which ChooseContext asks the user for and then caches.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.Compiler;
using CYVIVEX.Content.ACM;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands;
using CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM;
using CYVIVEX.SmartStudio.Startup;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using MetaDefinitionSerializedItem = CYVIVEX.Service.MetaDefinitionSerializedItem;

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
        /// <summary>
        /// One provider for the lifetime of this shared document; preview, release and clear all go
        /// through it.
        /// </summary>
        private readonly IMetaDefinitionsProvider _metaDefinitions = new MetaDefinitionsProvider();
        /// <summary>
        /// Once set, it is kept for every later meta-definition command; nothing in this class
        /// resets it.
        /// </summary>
        private Context _context;
        /// <summary>
        /// The compiler of the last code job that asked for a new one. It stays null until the
        /// first code command runs, which keeps stage and deploy disabled.
        /// </summary>
        private ICustomCodeCompiler _compiler;

        public EnvironmentViewModel()
        {
            DisplayName = "Environment";
        }

        private static CYVIVEXEnvironment Environment
        {
            // Read on every access, so a disconnect or reconnect is seen without any notification
            // to this document.
            get { return SmartModelerObjectService.CYVIVEXEnvironment; }
        }

        public string CustomizingVersion
        {
            // The null-conditional chain gives null instead of throwing while no environment or
            // manager exists.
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

        /// <summary>
        /// The database's system settings, edited in the inspector (SystemSettingsEditorViewModel).
        /// </summary>
        public Dictionary<SystemSettings, CYVIVEXEnvironment.SystemSetting> Settings
        {
            get { return Environment?.DatabaseSettings; }
        }

        /// <summary>
        /// The injection metadata of the environment's plug-ins (those fitting its kernel), shown in the inspector.
        /// </summary>
        public List<ICyvivexInjectionMetaData> PlugIns
        {
            get
            {
                // The as-cast gives null for any other injection manager type. The ?. chain then
                // makes the whole property null rather than an empty list.
                var manager = Environment?.GetInjectionManager() as CyvivexInjectionManager;
                return manager?.Plugins<ICyvivexPlugin>().Select(manager.GetDetails).ToList();
            }
        }

        public bool CloseWithoutAsking { get; set; }

        /// <summary>
        /// The inspector shows the settings and plug-ins while the document is active.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // The filter shows just Settings and PlugIns, not the version strings or
            // CloseWithoutAsking.
            IoC.Get<IInspectorTool>().SelectedObject = new InspectableObjectBuilder()
                .WithObjectProperties(this, p => p.Name == nameof(Settings) || p.Name == nameof(PlugIns)).ToInspectableObject();
        }

        #region Code

        /// <summary>
        /// The customizing version being worked on: the last staged one, else the current release.
        /// </summary>
        private CustomizingClass Candidate
        {
            get
            {
                // Falls back to the current release when nothing is staged for this kernel
                // version. Compile treats a null result as failure.
                return Environment.CustomizingManager.GetLastStagedCustomizing(Environment.KERNEL_VERSION)
                    ?? Environment.CustomizingManager.CurrentCustomizing;
            }
        }

        private ICustomCodeCompiler CreateCompiler()
        {
            var compiler = new CustomCodeCompiler(Environment);
            // Each progress step is posted only as the name of its type.
            compiler.Progress += (s, e) => SmartModelerUIService.PostOutputMessage(this, e.Type.ToString());
            // A message with a position reads like (12,5), then the error number and the message.
            // A negative LineNumber means no position, and the message is posted alone.
            compiler.Output += (s, e) => SmartModelerUIService.PostOutputMessage(this,
                e.LineNumber >= 0 ? string.Format("({0},{1}) {2} {3}", e.LineNumber, e.ColumnNumber, e.ErrorNumber, e.Message) : e.Message);
            return compiler;
        }

        private bool Compile(ICustomCodeCompiler compiler, bool asDeploymentCandidate, bool debug = false)
        {
            CustomizingClass candidate = Candidate;
            // The code is fetched by the candidate's major, minor and revision, so the compiled
            // code belongs to exactly that version.
            return candidate != null && compiler.Compile(compiler.GetCustomCode(candidate.VersionMajor, candidate.VersionMinor,
                candidate.VersionRevision), asDeploymentCandidate, debug);
        }

        private bool Deploy(ICustomCodeCompiler compiler, CustomizingClass candidate, bool onServer, bool debug = false)
        {
            CustomizingClass deployed;
            // deployed is used only when the deployment succeeded; its version text goes into the
            // success message.
            bool result = compiler.DeployCurrentCandidate(candidate, out deployed, onServer, debug);
            string version = result ? AbstractCustomizingManager.VersionToString(AbstractCustomizingManager.CustomizingToVersion(deployed)) : null;
            SmartModelerUIService.PostSmartMessage(this, result ? string.Format("Customizing {0} deployed", version) : "Deployment failed",
                result ? SmartModelerUIService.SmartMessageItemType.Info : SmartModelerUIService.SmartMessageItemType.Error);
            return result;
        }

        /// <summary>
        /// Quick publish: the compiled candidate takes the next revision of its version
        /// (GetNextVersionNumber) and is deployed on the server under it.
        /// </summary>
        private bool PublishNewVersion(ICustomCodeCompiler compiler)
        {
            // A null candidate makes Compile return false, so the dereferences below never see
            // null.
            CustomizingClass candidate = Candidate;
            if (!Compile(compiler, true))
                return false;
            System.Version next = AbstractCustomizingManager.StringToVersion(
                Environment.CustomizingManager.GetNextVersionNumber(candidate.VersionMajor, candidate.VersionMinor, false));
            // Only Minor and Revision come from the next version; Major stays as it was, and the
            // parsed Build is not used.
            candidate.VersionMinor = next.Minor;
            candidate.VersionRevision = next.Revision;
            return Deploy(compiler, candidate, true);
        }

        /// <summary>
        /// Runs a code job off the UI thread; its compiler is kept for the deploy commands, which
        /// deploy what the last assembling compiled.
        /// </summary>
        private Task RunCode(System.Func<ICustomCodeCompiler, bool> job, bool newCompiler = true)
        {
            // The deploy commands pass false to reuse the kept compiler, so they deploy what it
            // last compiled. If none exists yet, one is made anyway.
            if (newCompiler || _compiler == null)
                _compiler = CreateCompiler();
            // Copied to a local so the task keeps its own compiler even if another command
            // replaces _compiler meanwhile.
            ICustomCodeCompiler compiler = _compiler;
            return Task.Run(() => job(compiler));
        }

        void ICommandHandler<AssembleCommandDefinition>.Update(Command command)
        {
            command.Enabled = Environment != null;
        }

        Task ICommandHandler<AssembleCommandDefinition>.Run(Command command)
        {
            return RunCode(c => Compile(c, true));
        }

        void ICommandHandler<CheckSyntaxCommandDefinition>.Update(Command command)
        {
            command.Enabled = Environment != null;
        }

        Task ICommandHandler<CheckSyntaxCommandDefinition>.Run(Command command)
        {
            return RunCode(c => Compile(c, false));
        }

        void ICommandHandler<StageLocalCommandDefinition>.Update(Command command)
        {
            // Needs a kept compiler, so some code command must have run before.
            command.Enabled = Environment != null && _compiler != null;
        }

        Task ICommandHandler<StageLocalCommandDefinition>.Run(Command command)
        {
            // Deploys locally (onServer false) with the kept compiler, without compiling first.
            return RunCode(c => Deploy(c, Candidate, false), false);
        }

        void ICommandHandler<DeployCommandDefinition>.Update(Command command)
        {
            command.Enabled = Environment != null && _compiler != null;
        }

        Task ICommandHandler<DeployCommandDefinition>.Run(Command command)
        {
            // Same as stage, but deploys on the server.
            return RunCode(c => Deploy(c, Candidate, true), false);
        }

        void ICommandHandler<TestLocalCommandDefinition>.Update(Command command)
        {
            command.Enabled = Environment != null;
        }

        Task ICommandHandler<TestLocalCommandDefinition>.Run(Command command)
        {
            // The && means a failed debug compile deploys nothing. Both steps run in debug mode
            // and deploy locally.
            return RunCode(c => Compile(c, true, true) && Deploy(c, Candidate, false, true));
        }

        void ICommandHandler<PublishNewVersionCommandDefinition>.Update(Command command)
        {
            command.Enabled = Environment != null;
        }

        Task ICommandHandler<PublishNewVersionCommandDefinition>.Run(Command command)
        {
            // Publishing compiles with a new compiler, then deploys on the server under the next
            // version.
            return RunCode(PublishNewVersion);
        }

        #endregion

        #region Meta-definitions

        /// <summary>
        /// The ACM context the meta-definition commands work on, chosen by the user once.
        /// </summary>
        private Context ChooseContext()
        {
            if (_context == null)
            {
                // Evaluates the instances of the context meta class and keeps those that are
                // Context objects.
                var contexts = Query.CreateTemporaryInstance(Environment, Context.SystemMetaClass(Environment)).Evaluate().OfType<Context>().ToList();
                // The choice goes straight into _context. While it stays null, the user is asked
                // again on the next command.
                new StudioUIContext().ChooseSingleInstance("ACM context", "Meta-definitions of context", contexts, out _context, true, true);
            }
            return _context;
        }

        void ICommandHandler<AssembleACMCommandDefinition>.Update(Command command)
        {
            command.Enabled = Environment != null;
        }

        Task ICommandHandler<AssembleACMCommandDefinition>.Run(Command command)
        {
            // Runs on the calling thread and returns an already completed task, unlike the code
            // commands.
            Context context = ChooseContext();
            if (context != null)
            {
                MetaDefinitionSerializedItem metaDefinitions;
                // Only previews: the output text is posted, and the serialized meta-definitions
                // are not used here.
                SmartModelerUIService.PostOutputMessage(this, _metaDefinitions.PreviewMetaDefinitions(context, out metaDefinitions));
            }
            return TaskUtility.Completed;
        }

        void ICommandHandler<DeployACMCommandDefinition>.Update(Command command)
        {
            // Release is offered only while the provider reports PREVIEW for the chosen context.
            command.Enabled = _context != null && _metaDefinitions.GetCurrentACMStatus(_context) == ACMStatus.PREVIEW;
        }

        Task ICommandHandler<DeployACMCommandDefinition>.Run(Command command)
        {
            // Relies on the Update check above for a non-null _context.
            SmartModelerUIService.PostOutputMessage(this,
                _metaDefinitions.ReleasePreviewedMetaDefinitions(_context) ? "Meta-definitions released" : "Release of meta-definitions failed");
            return TaskUtility.Completed;
        }

        void ICommandHandler<DeleteACMCommandDefinition>.Update(Command command)
        {
            command.Enabled = _context != null;
        }

        Task ICommandHandler<DeleteACMCommandDefinition>.Run(Command command)
        {
            // Clears the chosen context's meta-definitions with no confirmation and no output
            // message.
            _metaDefinitions.ClearMetaDefinitions(_context);
            return TaskUtility.Completed;
        }

        #endregion
    }
}
