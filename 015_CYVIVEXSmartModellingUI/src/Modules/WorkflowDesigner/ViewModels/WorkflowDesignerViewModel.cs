/*
 * Document that edits the workflow of the connected environment in the Windows Workflow Foundation
 * designer. Setting Workflow looks up the matching Kernel.Workflow, rebuilds the designer and
 * notifies the bound designer and property-inspector views. The toolbox lists the concrete CYVIVEX
 * activities. Any model change marks the document dirty. Confirm is enabled only while it is dirty
 * and a kernel workflow exists, and it writes the designer's XAML back and saves it.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.WorkflowDesigner.ViewModels
{
    using System.Activities;
    using System.Activities.Core.Presentation;
    using System.Activities.Presentation;
    using System.Activities.Presentation.Toolbox;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using System.Windows;
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.UI.Commands;
    using CYVIVEX.SmartModelling.UI.Services;
    using CYVIVEX.WorkflowBase;
    using CYVIVEX.WPF.Gemini.Framework;
    using CYVIVEX.WPF.Gemini.Framework.Commands;
    using CYVIVEX.WPF.Gemini.Framework.Threading;
    using static CYVIVEX.SmartModelling.Common.CommonAccess;

    /// <summary>
    /// Edits a workflow of the connected environment in the framework's workflow designer, with the
    /// CYVIVEX activities (and the designers they name) in its toolbox; Confirm writes the designed
    /// XAML back to the environment's workflow.
    /// </summary>
    [Export(typeof(IWorkflowDesignerModule))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WorkflowDesignerViewModel : Document, IWorkflowDesignerModule,
        ICommandHandler<ConfirmCommandDefinition>
    {
        /// <summary>
        /// Static, so DesignerMetadata is registered only once across all designer documents.
        /// </summary>
        private static bool s_metadataRegistered;

        private SMWorkflow _workflow;
        /// <summary>
        /// Null when no environment is connected or the provider finds no Kernel.Workflow; Confirm
        /// then stays disabled.
        /// </summary>
        private Kernel.Workflow _kernelWorkflow;
        private WorkflowDesigner _designer;
        private ToolboxControl _toolbox;
        /// <summary>
        /// Set by the designer's ModelChanged event and cleared after loading and after a confirm.
        /// </summary>
        private bool _isDirty;

        [ImportingConstructor]
        public WorkflowDesignerViewModel()
        { }

        public SMWorkflow Workflow
        {
            get { return _workflow; }
            set
            {
                _workflow = value;
                // A null workflow leaves the document without a display name.
                DisplayName = value != null ? value.DisplayText : null;
                _kernelWorkflow = SmartModelerObjectService.CYVIVEXEnvironment == null ? null
                    : GetSmartModelProvider(SmartModelerObjectService.CYVIVEXEnvironment).FindCYVIVEXObject(value) as Kernel.Workflow;
                // The designer is rebuilt on every set, so the three notifications below let the
                // bound views pick up the new designer's controls.
                LoadDesigner();
                NotifyOfPropertyChange(() => Workflow);
                NotifyOfPropertyChange(() => DesignerView);
                NotifyOfPropertyChange(() => PropertyInspectorView);
            }
        }

        public UIElement DesignerView
        {
            // Null until a workflow has been set.
            get { return _designer != null ? _designer.View : null; }
        }

        public UIElement PropertyInspectorView
        {
            get { return _designer != null ? _designer.PropertyInspectorView : null; }
        }

        public ToolboxControl Toolbox
        {
            get
            {
                // Built once on first access; later reads return the same control.
                if (_toolbox == null)
                {
                    ToolboxCategory category = new ToolboxCategory("CYVIVEX");
                    foreach (System.Type type in CYVIVEXActivities.ActivityList())
                    {
                        // Abstract types and interfaces cannot be instantiated, so they are left
                        // out of the toolbox.
                        if (!type.IsAbstract && !type.IsInterface)
                            category.Add(new ToolboxItemWrapper(type));
                    }
                    _toolbox = new ToolboxControl();
                    _toolbox.Categories.Add(category);
                }
                return _toolbox;
            }
        }

        /// <summary>
        /// A new designer with the workflow's XAML; a workflow without XAML starts empty, with the
        /// argument its generated call passes (CYVIVEXObject, the calling object) and the
        /// activities read.
        /// </summary>
        private void LoadDesigner()
        {
            if (!s_metadataRegistered)
            {
                new DesignerMetadata().Register();
                s_metadataRegistered = true;
            }
            _designer = new WorkflowDesigner();
            if (_kernelWorkflow != null && _kernelWorkflow.XAML != null)
            {
                // Text has to be assigned before the parameterless Load, which parses it.
                _designer.Text = _kernelWorkflow.XAML;
                _designer.Load();
            }
            else
                _designer.Load(new ActivityBuilder
                {
                    Properties = { new DynamicActivityProperty { Name = "CYVIVEXObject", Type = typeof(InArgument<Kernel.BaseClass>) } }
                });
            // Subscribed after loading, so loading does not mark the document dirty; the reset
            // below clears any state left from a previous workflow.
            _designer.ModelChanged += (sender, e) => _isDirty = true;
            _isDirty = false;
        }

        void ICommandHandler<ConfirmCommandDefinition>.Update(Command command)
        {
            // Needs both unsaved designer changes and a kernel workflow to write to.
            command.Enabled = _isDirty && _kernelWorkflow != null;
        }

        Task ICommandHandler<ConfirmCommandDefinition>.Run(Command command)
        {
            // Flush pushes the designer's current model into Text; without it Text could still
            // hold the XAML that was loaded.
            _designer.Flush();
            _kernelWorkflow.XAML = _designer.Text;
            _kernelWorkflow.Save();
            _isDirty = false;
            return TaskUtility.Completed;
        }
    }
}
