/*
 * Puts a classification on the inheritance graph as a kind of meta class element. Unlike its base,
 * it builds no input connectors, so nothing connects into it. Its single output links it to the
 * classification inputs of the classes that implement it.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// A classification (an interface meta classes implement); its output leads to the classes
    /// that implement it.
    /// </summary>
    [DataContract(IsReference = true)]
    [ToolboxItem(typeof(InheritanceGraphViewModel), "Classification", "Classes", "pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class ClassificationViewModel : MetaClassViewModel
    {
        /// <summary>
        /// A classification created from the toolbox gets a fresh Guid and an empty name, namespace
        /// and description.
        /// </summary>
        public ClassificationViewModel(Source source, WorksheetViewModel graph, double x, double y)
            : base(source, new SMClassification { UBIKID = Guid.NewGuid(), Name = "", Namespace = "", Description = "", AreDirectDependenciesSpecified = true }, graph, x, y)
        {
        }

        public ClassificationViewModel(Source source, SMMetaClass classification, WorksheetViewModel graph, double x = 0, double y = 0)
            : base(source, classification, graph, x, y)
        {
        }

        /// <summary>
        /// Does not call the base Initialize, so the PARENT and CLASSIFICATIONS inputs of a meta
        /// class are never added to a classification.
        /// </summary>
        public override void Initialize()
        {
            IsVisible = true;
            OutputConnectors.Add(new Graphs.ViewModels.ChildrenConnectorViewModel(this, "IMPLEMENTED BY"));
        }

        public override string TypeDescription
        {
            get { return "Classification"; }
        }
    }
}
