/*
 * Represents an application node in the application graph as a view model that wraps an
 * SMApplication model. Dropping a picker item that holds an SMContext, or an existing
 * ContextViewModel, onto the node makes a context node and attaches it as a child through the
 * owning graph's AddChild. Initialize makes the node visible and gives it a selected "CONTEXT"
 * output connector, which is where those children hang. Two nodes count as equal when their
 * wrapped models are equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.Elements;
using static CYVIVEX.SmartModelling.Common.CommonAccess;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
    [DataContract(IsReference = true)]
    [ToolboxItem(typeof(ApplicationGraphViewModel), "Application"
        , "ACM","pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class ApplicationViewModel : SmartModelViewModel, IDropable
    {
        public ApplicationViewModel(Source source, ApplicationGraphViewModel relationGraph, double x, double y)
            : base(source, relationGraph, x, y)
        {
            // A node placed from the toolbox gets a brand-new model with a fresh Guid and empty
            // strings.
            SmartModel = SmartModelFactory.CreateApplicationSmartModel(Guid.NewGuid(), "", "", "");
        }

        public ApplicationViewModel(Source source, SMApplication application, ApplicationGraphViewModel relationGraph, double x = 0, double y = 0)
            : base(source, relationGraph, x, y)
        {
            SmartModel = application;
        }

        public override void Initialize()
        {
            base.Initialize();

            IsVisible = true;
            // Adds the "CONTEXT" children connector and selects it; each call to
            // AddChildrenConnector adds another connector.
            AddChildrenConnector().IsSelected = true;
        }

        public SMApplication SmartModel
        {
            // Yields null if the base model is not an SMApplication.
            get { return base.SmartModel as SMApplication; }
            set { base.SmartModel = value; }
        }

        public Type DataType
        {
            // Drops are matched by the IDragable type rather than by a clipboard format, so
            // DataFormat stays null.
            get { return typeof(IDragable); }
        }

        public string DataFormat
        {
            get { return null; }
        }

        public bool PostCheckData(object data)
        {
            // Any non-null payload passes the post-check; the real type filtering happens in Drop.
            return data != null;
        }

        public void TargetLeft()
        {
        }

        public void Drop(object sender, object data, int index = -1, double x = 0, double y = 0)
        {
            // Drop relies on the node living on an ApplicationGraphViewModel worksheet, since
            // graphViewModel is used without a null check.
            ApplicationGraphViewModel graphViewModel = Worksheet as ApplicationGraphViewModel;
            // The payload must implement IDragable; its DataType list picks the branches below,
            // and both run if it lists both types.
            List<Type> dataTypes = ((IDragable)data).DataType;

            if (dataTypes.Contains(typeof(PickerItemViewModel)))
            {
                PickerItemViewModel pickerItem = data as PickerItemViewModel;
                if (pickerItem != null)
                {
                    if (pickerItem.SmartModel is SMContext)
                    {
                        // The picker's model is cloned so the new node owns its own copy rather
                        // than sharing the picker item's instance.
                        ContextViewModel elementViewModel = new ContextViewModel(pickerItem.Source, pickerItem.SmartModel.Clone() as SMContext, graphViewModel, 0, 0);
                        graphViewModel.AddChild(this, elementViewModel);
                    }
                }
            }

            if (dataTypes.Contains(typeof(ContextViewModel)))
            {
                ContextViewModel context = data as ContextViewModel;
                // An existing context node is flagged IsNew before being attached as a child of
                // this application.
                context.IsNew = true;
                graphViewModel.AddChild(this, context);
            }
        }

        public override bool Equals(object obj)
        {
            // A node without a model never equals anything, including itself.
            if (SmartModel == null || obj == null) return false;

            if (!(obj is ApplicationViewModel)) return false;

            return SmartModel.Equals((obj as ApplicationViewModel).SmartModel);
        }

        protected OutputConnectorViewModel AddChildrenConnector()
        {
            ChildrenConnectorViewModel outputConnector = new ChildrenConnectorViewModel(this, "CONTEXT");
            OutputConnectors.Add(outputConnector);

            return outputConnector;
        }

        public override string TypeDescription
        {
            get { return "Application"; }
        }
    }
}
