/*
 * View model for a link from a classification's output connector to a meta class's input
 * connector. The link shows, and can edit, whether that meta class implements the classification.
 * Edits go through the active document's undo/redo manager as implement or exempt actions. Refresh
 * then re-raises the computed property so bound editors pick up the new state.
 */
using Caliburn.Micro;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels
{
    [DataContract(IsReference = true)]
    public class ClassificationConnectionViewModel : ConnectionViewModel
    {
        private Type _editorBuilderContractType;

        public ClassificationConnectionViewModel(OutputConnectorViewModel from)
            : this(from, null)
        {
        }

        public ClassificationConnectionViewModel(OutputConnectorViewModel from, InputConnectorViewModel to)
            : base(from, to)
        {
        }

        [Inspectable(InspectableAttribute.AccessLevel.OnlyGet)]
        [Category("System")]
        public bool ImplementClassification
        {
            get 
            {
                // Yields true only when both connectors exist and carry values, and the target
                // meta class reports that it implements the source classification. A half-built
                // link being dragged reads as false.
                if (To != null && To.Value != null && From != null && From.Value != null)
                    return (To.Value as SMMetaClass).ImplementsClassification(From.Value as SMClassification);
                return false;
            }
            set
            {
                // Routing the change through the active shell item's undo/redo manager makes each
                // toggle undoable. This assumes the shell has an active item with such a manager.
                var undoRedoManager = IoC.Get<IShell>().ActiveItem.UndoRedoManager;

                if (value)
                    undoRedoManager.ExecuteAction(new CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Actions.ImplementClassification(From.Element.Worksheet as InheritanceGraphViewModel, To.Element as InheritanceGraph.ViewModels.Elements.MetaClassViewModel, From.Value as SMClassification, null));
                else 
                    undoRedoManager.ExecuteAction(new CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Actions.ExemptClassification(From.Element.Worksheet as InheritanceGraphViewModel, To.Element as InheritanceGraph.ViewModels.Elements.MetaClassViewModel, From.Value as SMClassification, null));
                
                // The property has no backing field, so it must announce its change explicitly for
                // the view to re-read the model.
                Refresh();
            }
        }

        public WorksheetViewModel Worksheet { get; set; }

        public override Type PropertyEditorBuilderProviderContractType
        {
            get
            {
                // Builds the contract type on first use and caches it. While Worksheet is null it
                // returns null and retries on the next read. Once built, later changes to
                // Worksheet do not change the result.
                if (_editorBuilderContractType == null && Worksheet != null)
                {
                    var type = Worksheet.GetType();
                    // Closes the open generic interface over the worksheet's runtime type. For
                    // example, an InheritanceGraphViewModel worksheet gives
                    // IGenericPropertyEditorBuilderProvider<InheritanceGraphViewModel>.
                    var contractType = typeof(CYVIVEX.SmartModelling.UI.Common.Interfaces.IGenericPropertyEditorBuilderProvider<>).MakeGenericType(type);

                    _editorBuilderContractType = contractType;
                }

                return _editorBuilderContractType;
            }
        }

        public override void Refresh()
        {
            base.Refresh();

            // Calls the base refresh first, then raises ImplementClassification on its own.
            RaisePropertyChanged(() => ImplementClassification);
        }
    }
}
