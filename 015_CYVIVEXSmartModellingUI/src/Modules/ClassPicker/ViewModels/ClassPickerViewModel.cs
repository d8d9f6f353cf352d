/*
 * Shows the meta classes of the loaded model in a picker that can switch between a flat list and a
 * hierarchy of root classes. The picker base provides collection, selection and grouping
 * behaviour; this class supplies the source, the sort order and the icon. It also handles the list
 * and tree toolbar commands. Their Update methods set the enabled and checked state, and their Run
 * methods set ViewTree, which reloads the source. Running the default command opens a new
 * inheritance graph document and drops a clone of the selected meta class into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using CYVIVEX.SmartModelling.UI.Services;

using CYVIVEX.SmartModelling.UI.Modules.Pickers;

using Caliburn.Micro;
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.SmartModelling.UI.Modules.ClassPicker.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using System.Threading.Tasks;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassPicker.ViewModels
{
    using Common = CYVIVEX.SmartModelling.Common;
    [Export(typeof(ClassPickerViewModel))]
    public class ClassPickerViewModel : PickerBaseViewModel,
        ICommandHandler<ViewListCommandDefinition>,
        ICommandHandler<ViewTreeCommandDefinition>
    {
        #region Constructors
        /// <summary>
        /// MEF builds the export through this parameterless constructor, because the other
        /// constructor has no importing attribute.
        /// </summary>
        public ClassPickerViewModel()
        {
        }

        /// <summary>
        /// Passes the event aggregator and the external commands on to the picker base.
        /// </summary>
        public ClassPickerViewModel(IEventAggregator eventAggregator, CYVIVEX.SmartModelling.UI.Interfaces.ISmartModelCommand[] externalCommands)
            : base(eventAggregator, externalCommands)
        {
        }
        #endregion

        #region Fields
        /// <summary>
        /// Starts as false, so the flat list is shown first. Change it only through ViewTree, so
        /// that change notification and the source reload take place.
        /// </summary>
        private bool _viewTree = false;
        #endregion

        #region META - DATA

        public override string DisplayName { get { return "MetaClasses"; } }

        protected override IEnumerable SourceCollection
        {
            // Tree mode binds only MetaClassRoots. List mode binds the full MetaClasses
            // collection.
            get { return ViewTree ? SmartModelerObjectService.MetaClassRoots : SmartModelerObjectService.MetaClasses; }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/MetaClass.png");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The base behaviour runs first. If a selection can then be acted on, a new inheritance
        /// graph is resolved, named after the selected model, opened as a document, and given a
        /// meta class element at position 0,0. That element wraps a clone of the selected model,
        /// not the model object itself.
        /// </summary>
        public override void ExecuteDefaultCommand()
        {
            base.ExecuteDefaultCommand();

            if (CanExecuteDefaultCommand())
            {
                var viewModel = IoC.Get<InheritanceGraphViewModel>();
                // For a selected model named Vehicle, the worksheet name becomes Vehicle.smmeta.
                viewModel.WorksheetName = string.Format("{0}.smmeta", SelectedObject.SmartModel.Name);

                var shell = IoC.Get<IShell>();
                // The document is opened before the drop, so the element goes into a graph that
                // the shell already shows.
                shell.OpenDocument(viewModel);
                // The as cast passes null as the model if Clone returns something other than an
                // SMMetaClass.
                viewModel.OnElementDropped(new MetaClassViewModel(SelectedObject.Source,
                    SelectedObject.SmartModel.Clone() as Common.Models.SMMetaClass,
                    viewModel, 0, 0));
            }
        }

        /// <summary>
        /// Items are sorted by Name, and by Description where names are equal. Both sort rules are
        /// added before the base setup runs.
        /// </summary>
        protected override void OnCollectionViewInitialized(ICollectionView view)
        {
            view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription("Description", ListSortDirection.Ascending));

            base.OnCollectionViewInitialized(view);
        }


        /// <summary>
        /// Every set raises change notification and reloads the source, even when the new value
        /// equals the old one.
        /// </summary>
        public virtual bool ViewTree
        {
            get { return _viewTree; }
            set
            {
                _viewTree = value;
                NotifyOfPropertyChange(() => ViewTree);

                UpdateSource();
            }
        }

        #endregion

        #region Command Management
        void ICommandHandler<ViewListCommandDefinition>.Update(Command command)
        {
            // Both view toggles are enabled only while a project or a CYVIVEX environment is loaded.
            command.Enabled = SmartModelerObjectService.CurrentProject != null || SmartModelerObjectService.CYVIVEXEnvironment != null;
            // The list button is checked whenever tree mode is off, so exactly one of the two
            // toggle buttons is checked at a time.
            command.Checked = !ViewTree;
        }

        Task ICommandHandler<ViewListCommandDefinition>.Run(Command command)
        {
            // Switching through the property rebuilds the view from the flat MetaClasses
            // collection.
            ViewTree = false;

            return TaskUtility.Completed;
        }

        void ICommandHandler<ViewTreeCommandDefinition>.Update(Command command)
        {
            // Uses the same enabling rule as the list toggle.
            command.Enabled = SmartModelerObjectService.CurrentProject != null || SmartModelerObjectService.CYVIVEXEnvironment != null;
            command.Checked = ViewTree;
        }

        Task ICommandHandler<ViewTreeCommandDefinition>.Run(Command command)
        {
            // Switching through the property rebinds the view to MetaClassRoots.
            ViewTree = true;

            return TaskUtility.Completed;
        }

        #endregion
    }
}
