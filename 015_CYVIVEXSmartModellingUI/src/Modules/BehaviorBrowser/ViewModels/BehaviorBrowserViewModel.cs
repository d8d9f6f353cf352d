/*
 * Provides a right-side tool pane that shows the code snippets of the selected model object, split
 * into event, property, method and custom lists. Setting SelectedObject raises change
 * notifications and then calls Init. Init clears all four lists and refills them from the object's
 * Code lists, wrapping each entry in a SnippetViewModel. RequestNavigate is called from the view
 * when an item is double-clicked. It opens a snippet in either the debugger module or the plain
 * editor module, depending on the UseRoslyn setting, and opens a workflow in the workflow
 * designer.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser.ViewModels
{
    using Caliburn.Micro;

    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.UI.Common;
    using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor;
    using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels;
    using CYVIVEX.SmartModelling.UI.Modules.WorkflowDesigner;
    using CYVIVEX.SmartModelling.UI.Properties;
    using System;
    using System.ComponentModel.Composition;
    using CYVIVEX.WPF.Gemini.Framework;
    using CYVIVEX.WPF.Gemini.Framework.Services;
    using CYVIVEX.SmartModelling.Common.Models.Code;

    [Export(typeof(IBehaviorBrowser))]
    public class BehaviorBrowserViewModel : Tool, IBehaviorBrowser
    {
        #region Members
        /// <summary>
        /// Set through SelectedObject so that Init runs on every change.
        /// </summary>
        private SMMetaClass _selectedObject;
       
        /// <summary>
        /// Init clears and refills these instances in place, so bound views keep the same
        /// collection objects.
        /// </summary>
        private BindableCollection<SnippetViewModel> _customSnippets = new BindableCollection<SnippetViewModel>();
        private BindableCollection<SnippetViewModel> _eventSnippets = new BindableCollection<SnippetViewModel>();
        private BindableCollection<SnippetViewModel> _methodSnippets = new BindableCollection<SnippetViewModel>();
        private BindableCollection<SnippetViewModel> _propertySnippets = new BindableCollection<SnippetViewModel>();

        /// <summary>
        /// Created on the first call to Init and used to lock the refill of all four lists.
        /// </summary>
        private Object _snippetLock = null;
        #endregion


        #region Constructors
        [ImportingConstructor]
        public BehaviorBrowserViewModel()
            : base()
        {
        }
        #endregion

        #region Properties

        public BindableCollection<SnippetViewModel> CustomSnippets
        {
            get { return _customSnippets; }
            set { _customSnippets = value; }
        }

        public override string DisplayName
        {
            get { return "Behaviors"; }
        }

        public BindableCollection<SnippetViewModel> EventSnippets
        {
            get { return _eventSnippets; }
            set { _eventSnippets = value; }
        }

        public bool IsValidObject
        {
            // False when nothing is selected or when the selection is an SMClassification; for
            // example, a null selection gives false.
            get { return SelectedObject != null && SelectedObject != null && !(SelectedObject is SMClassification); }
        }

        public BindableCollection<SnippetViewModel> MethodSnippets
        {
            get { return _methodSnippets; }
            set { _methodSnippets = value; }
        }

        public override PaneLocation PreferredLocation
        {
             get { return PaneLocation.Right; }
        }

        public BindableCollection<SnippetViewModel> PropertySnippets
        {
            get { return _propertySnippets; }
            set { _propertySnippets = value; }
        }
        public SMMetaClass SelectedObject
        {
            get { return _selectedObject; }
            set
            {
                _selectedObject = value;
                NotifyOfPropertyChange(() => this.SelectedObject);
                // IsValidObject is derived from SelectedObject, so bindings to it must be told of
                // the change as well.
                NotifyOfPropertyChange(() => this.IsValidObject);
                // Runs even when the value is null or unchanged; a null selection leaves all four
                // lists empty.
                this.Init();
            }
        }

        #endregion


        /// <summary>
        /// Only SnippetViewModel and WorkflowViewModel are handled; any other value, including
        /// null, does nothing.
        /// </summary>
        public void RequestNavigate(Object dataContext)
        {
            if (dataContext is SnippetViewModel)
            {
                ISnippetEditorModule snippetEditor = null;
                // The debugger module is held through the editor interface, so both choices are
                // opened in the same way below.
                if (BehaviorBrowser.Default.UseRoslyn)
                    snippetEditor = IoC.Get<ISnippetDebuggerModule>();
                else
                    snippetEditor = IoC.Get<ISnippetEditorModule>();

                // The snippet is assigned before the shell opens the document.
                snippetEditor.Snippet = dataContext as SnippetViewModel;
                IoC.Get<IShell>().OpenDocument(snippetEditor);
            }
            else if (dataContext is WorkflowViewModel)
            {
                IWorkflowDesignerModule workflowDesigner = IoC.Get<IWorkflowDesignerModule>();
                // The designer receives the SMWorkflow model, not the view model that wraps it.
                workflowDesigner.Workflow = (dataContext as WorkflowViewModel).SmartModel;
                IoC.Get<IShell>().OpenDocument(workflowDesigner);
            }
        }

        private void Init()
        {
            lock (_snippetLock ?? (_snippetLock = new Object()))
            {
                this.EventSnippets.Clear();
                this.PropertySnippets.Clear();
                this.MethodSnippets.Clear();
                this.CustomSnippets.Clear();

                // With no selection, or a selection that has no Code, the lists stay empty after
                // the clears above.
                if (_selectedObject != null && _selectedObject.Code != null)
                {
                    // The typed foreach casts each entry to SMCodeSnippetEvent, so an entry of
                    // another type would throw InvalidCastException; the same holds for the loops
                    // below.
                    foreach (SMCodeSnippetEvent snippet in _selectedObject.Code.EventCodeList)
                    {
                        _eventSnippets.Add(new SnippetViewModel(snippet));
                    }

                    foreach (SMCodeSnippetProperty snippet in _selectedObject.Code.PropertyCodeList)
                    {
                        _propertySnippets.Add(new SnippetViewModel(snippet));
                    }

                    foreach (SMCodeSnippetMethod snippet in _selectedObject.Code.MethodCodeList)
                    {
                        _methodSnippets.Add(new SnippetViewModel(snippet));
                    }

                    foreach (SMCodeSnippetCustom snippet in _selectedObject.Code.CustomCodeList)
                    {
                        _customSnippets.Add(new SnippetViewModel(snippet));
                    }
                }
            }
        }

        
    }
}
