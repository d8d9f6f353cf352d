/*
 * Graph element for one SMInstance. Initialize makes it visible and gives it one reverse-relation
 * input ("<--") and one relation output ("-->"). The SmartModel property hides the base one and
 * types it as SMInstance.
 */
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Connectors;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Elements
{
    /// <summary>
    /// An instance in the relation instance graph: its relations start at its output and the
    /// relations that point at it end at its input.
    /// </summary>
    [DataContract(IsReference = true)]
    public class RelationalInstanceViewModel : SmartModelViewModel
    {
        public RelationalInstanceViewModel(Source source, SMInstance instance, WorksheetViewModel graph, double x = 0, double y = 0)
            : base(source, graph, x, y)
        {
            SmartModel = instance;
        }

        public override void Initialize()
        {
            base.Initialize();
            IsVisible = true;
            // Connectors are appended, not replaced, so every call to Initialize adds another
            // pair.
            InputConnectors.Add(new ReverseRelationConnectorViewModel(this, "<--"));
            OutputConnectors.Add(new RelationConnectorViewModel(this, "-->"));
        }

        public new SMInstance SmartModel
        {
            // The 'as' cast yields null when the base holds a model that is not an SMInstance.
            get { return base.SmartModel as SMInstance; }
            set { base.SmartModel = value; }
        }

        public override string TypeDescription
        {
            get { return "Instance"; }
        }
    }
}
