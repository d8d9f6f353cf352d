/*
 * When the module starts, it registers the property editor builders the inspector uses for graph
 * element types. These cover input and output connectors, data types, selective lists, units, meta
 * classes, meta properties and relations. Each builder pairs a property type with the editor view
 * model created for it, and each is appended to the shared
 * DefaultPropertyInspectors.InspectorBuilders collection. The class is abstract, so concrete graph
 * modules inherit this registration through Initialize.
 */
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Inspectors;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.Inspectors;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs
{
    public abstract class GraphModule : ModuleBase
    {
        public override void Initialize()
        {
            // The builders are added before the base Initialize runs, so they are already in the
            // collection while the rest of module start-up executes.
            DefaultPropertyInspectors.InspectorBuilders.Add (new InputConnectorPropertyEditorBuilder<ViewModels.InputConnectorViewModel, InputConnectorEditorViewModel>());
            DefaultPropertyInspectors.InspectorBuilders.Add (new OutputConnectorPropertyEditorBuilder<ViewModels.OutputConnectorViewModel, OutputConnectorEditorViewModel>());
            DefaultPropertyInspectors.InspectorBuilders.Add (new DataTypePropertyEditorBuilder <SmartModelling.Common.Models.Enum.SMPropertyTypes, DataTypeEditorViewModel>());
            DefaultPropertyInspectors.InspectorBuilders.Add (new SelectiveListPropertyEditorBuilder <SmartModelling.Common.Models.SMSelectiveList, SelectiveListEditorViewModel>());
            DefaultPropertyInspectors.InspectorBuilders.Add (new UnitPropertyEditorBuilder <SmartModelling.Common.Models.SMUnitItem, UnitEditorViewModel>());
            DefaultPropertyInspectors.InspectorBuilders.Add (new MetaClassPropertyEditorBuilder <SmartModelling.Common.Models.SMMetaClass, MetaClassEditorViewModel>());
            DefaultPropertyInspectors.InspectorBuilders.Add (new MetaPropertyPropertyEditorBuilder <SmartModelling.Common.Models.SMMetaProperty, MetaPropertyEditorViewModel>());
            DefaultPropertyInspectors.InspectorBuilders.Add (new RelationPropertyEditorBuilder <SmartModelling.Common.Models.SMRelation, RelationEditorViewModel>());

            // call base
            base.Initialize();
        }

    }
}
