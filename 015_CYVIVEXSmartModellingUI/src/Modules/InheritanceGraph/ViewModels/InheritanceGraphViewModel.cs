/*
 * Runs the inheritance graph document. It maps meta class and classification models to element
 * view models, links the elements on the graph by parent and classification relations, lays them
 * out, and handles drops from the toolbox and pickers. ResolveAndShowDependencies may first add a
 * missing parent element and then connects the class to the class elements already shown.
 * InternalAutoArrange and ArrangeElement share the _autoArrangeYOffset row counter. The class is
 * exported as NonShared, so each IoC lookup yields a new graph.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Commands;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Modules.Toolbox.Models;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels
{
    /// <summary>
    /// The inheritance graph (.smmeta): meta classes connected to their parent classes and to the
    /// classifications they implement. Dropping a class shows its parent and derived classes and its
    /// classifications that are on the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [Export(typeof(InheritanceGraphViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class InheritanceGraphViewModel : GraphViewModel, IDropable, ICommandHandler<SelectOwningMetaClassCommandDefinition>
    {
        /// <summary>
        /// Injected inspector, handed to the base through the Inspector override.
        /// </summary>
        private readonly IInspectorTool _inspectorTool;
        /// <summary>
        /// Next free row Y during auto arrange; it is reset at the start and advanced by both
        /// InternalAutoArrange and ArrangeElement.
        /// </summary>
        private double _autoArrangeYOffset;

        /// <summary>
        /// MEF entry point: no name, and the commands for SMMetaClass models are passed on as the
        /// base's command array.
        /// </summary>
        [ImportingConstructor]
        public InheritanceGraphViewModel(IInspectorTool inspectorTool, [ImportMany] ISmartModelCommand<SMMetaClass>[] externalCommands)
            : this(inspectorTool, null, externalCommands)
        {
        }

        protected InheritanceGraphViewModel(IInspectorTool inspectorTool, string name, ISmartModelCommand[] externalCommands)
            : base(name, externalCommands)
        {
            _inspectorTool = inspectorTool;
        }

        protected override IInspectorTool Inspector => _inspectorTool;

        protected override string DefaultName => "Inheritance";

        protected override string Extension => ".smmeta";

        public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Inheritance.png");

        protected override string GetImportFilters()
        {
            // With Extension .smmeta this yields the filter "CYVIVEX Meta Model
            // (*.smmeta)|*.smmeta".
            return "CYVIVEX Meta Model (*" + Extension + ")|*" + Extension;
        }

        public override bool ImportFileIsValid(string fileName)
        {
            // Path.GetExtension keeps the dot, and case is ignored, so a file named graph.SMMETA
            // is accepted.
            return string.Equals(Path.GetExtension(fileName), Extension, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Shows the situation saved in the import file.
        /// </summary>
        public override Task<bool> ImportSituation()
        {
            // With no import file set, the user gets a message and the task completes with false.
            if (ImportFileName == null)
            {
                SmartModelerUIService.PostSmartMessage(this, "File format not recognized", SmartModelerUIService.SmartMessageItemType.Message);
                return Task.FromResult(false);
            }
            DeSerializeDC(ImportFileName);
            // Cleared after reading so that a later import does not reload the same file.
            ImportFileName = null;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Drops the element without the events of a user's drop when preventEvents is set.
        /// </summary>
        public ElementViewModel OnElementDropped(ElementViewModel element, bool userTriggered = false, bool preventEvents = false)
        {
            // Forwards userTriggered only when preventEvents is false: true with false gives true,
            // and every other pair gives false.
            return base.OnElementDropped(element, userTriggered && !preventEvents);
        }

        protected override ElementViewModel CreateViewModel(SMObject model, Source source)
        {
            // Checked before SMMetaClass because a classification is also passed as an
            // SMMetaClass; the other order would make classifications plain class elements.
            if (model is SMClassification)
                return new ClassificationViewModel(source, (SMMetaClass)model, this);
            if (model is SMMetaClass)
                return new MetaClassViewModel(source, (SMMetaClass)model, this);
            // Other models get no element, and callers such as ResolveAndShowDependencies check
            // for null.
            return null;
        }

        public override Predicate<SMObject> GetFilterPredicate()
        {
            return model => model is SMMetaClass || model is SMMetaClass2MetaProperty || model is SMMetaProperty || model is SMSelectiveList || model is SMSelectiveItem || model is SMUnit || model is SMUnitItem || model is SMInstance;
        }

        protected override WorksheetViewModel GetNewWorksheetInstance(string title)
        {
            // The NonShared export makes this a new graph, which takes the title and this graph's
            // Parent.
            var graph = IoC.Get<InheritanceGraphViewModel>();
            graph.WorksheetName = title;
            graph.Parent = Parent;
            return graph;
        }

        protected override void OnSettingsRequested()
        {
            SmartModelerUIService.NavigateToSettings(typeof(InheritanceGraphSettingsViewModel));
        }

        #region dependencies

        /// <summary>
        /// Connects the class to its parent and derived classes on the graph and to the
        /// classifications on the graph it implements; with ResolveDependencies its parent class
        /// is put on the graph first.
        /// </summary>
        public override void ResolveAndShowDependencies(ElementViewModel element, CancellationToken? cancelToken)
        {
            var metaClass = element as MetaClassViewModel;
            // Only class elements with a model have dependencies to show.
            if (metaClass?.SmartModel == null)
                return;
            // The busy token is removed in finally, whether the method succeeds, is cancelled or
            // throws.
            Guid busyToken = AddBusyToken("ResolveAndShowDependencies: " + element.Name);
            try
            {
                cancelToken?.ThrowIfCancellationRequested();
                var parentModel = metaClass.SmartModel.Parent;
                // A snapshot of the class elements; it is retaken after a parent is added so the
                // loop below links to that parent.
                var elements = ThreadSafeElementsCopy.OfType<MetaClassViewModel>().ToList();
                // The parent is added only when the element asks for dependencies, has a parent
                // and is not a classification, and no element already SoftEquals that parent.
                if (metaClass.ResolveDependencies && parentModel != null && !(metaClass is ClassificationViewModel)
                    && !elements.Any(e => e.SmartModel != null && e.SmartModel.SoftEquals(parentModel)))
                {
                    var parent = CreateViewModel(parentModel, metaClass.Source);
                    if (parent != null)
                    {
                        parent.X = metaClass.X;
                        // Placed 200 above the child: a class at (400, 500) gets its parent at
                        // (400, 300).
                        parent.Y = metaClass.Y - 200;
                        OnElementDropped(parent, false, cancelToken);
                        elements = ThreadSafeElementsCopy.OfType<MetaClassViewModel>().ToList();
                    }
                }
                // There are three cases for each other element: it is a classification the class
                // implements, this element is a classification the other implements, or the two
                // are classes where either may be the other's parent. Each link goes from a
                // children output to a parent or classification input.
                foreach (var other in elements.Where(e => e != metaClass && e.SmartModel != null))
                {
                    cancelToken?.ThrowIfCancellationRequested();
                    if (other is ClassificationViewModel)
                    {
                        if (!(metaClass is ClassificationViewModel) && metaClass.SmartModel.ImplementsClassification(other.SmartModel as SMClassification))
                            ShowConnectionIfNecessary(Output(other), metaClass.InputConnectors.OfType<ClassificationConnectorViewModel>().FirstOrDefault());
                    }
                    else if (metaClass is ClassificationViewModel)
                    {
                        if (other.SmartModel.ImplementsClassification(metaClass.SmartModel as SMClassification))
                            ShowConnectionIfNecessary(Output(metaClass), other.InputConnectors.OfType<ClassificationConnectorViewModel>().FirstOrDefault());
                    }
                    else
                    {
                        // Both directions are checked, so the link is made whichever of the two
                        // was dropped first.
                        if (metaClass.SmartModel.Parent != null && metaClass.SmartModel.Parent.SoftEquals(other.SmartModel))
                            ShowConnectionIfNecessary(Output(other), ParentInput(metaClass));
                        if (other.SmartModel.Parent != null && other.SmartModel.Parent.SoftEquals(metaClass.SmartModel))
                            ShowConnectionIfNecessary(Output(metaClass), ParentInput(other));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // On cancellation the element being resolved is taken off the graph with its
                // connections before the exception goes on.
                RemoveElementAndConnections(element);
                throw;
            }
            finally
            {
                RemoveBusyToken(busyToken);
            }
        }

        /// <summary>
        /// First children output, or null when the element has none.
        /// </summary>
        private static OutputConnectorViewModel Output(ElementViewModel element)
        {
            return element.OutputConnectors.OfType<ChildrenConnectorViewModel>().FirstOrDefault();
        }

        private static InputConnectorViewModel ParentInput(ElementViewModel element)
        {
            return element.InputConnectors.OfType<ParentConnectorViewModel>().FirstOrDefault();
        }

        protected override ConnectionViewModel CreateConnectionViewModel(OutputConnectorViewModel output, InputConnectorViewModel input, object arg = null)
        {
            // A classification output going into a classification input gets its own connection
            // type; any other pair uses the base type.
            if (output.Element is ClassificationViewModel && input is ClassificationConnectorViewModel)
                return new ClassificationConnectionViewModel(output, input) { Worksheet = this };
            return base.CreateConnectionViewModel(output, input, arg);
        }

        public override ConnectionViewModel GetConnectionInstance(OutputConnectorViewModel from)
        {
            // Starting a drag from a classification's output picks the classification connection
            // type; the lock is released before falling back to the base.
            lock (ConnectionLock)
            {
                if (from.Element is ClassificationViewModel)
                    return new ClassificationConnectionViewModel(from) { Worksheet = this };
            }
            return base.GetConnectionInstance(from);
        }

        #endregion

        #region layout

        /// <summary>
        /// Each class without a connected parent starts a band at X 0; its derived classes follow
        /// to the right, one row per path; classifications are placed left of their classes.
        /// </summary>
        protected override void InternalAutoArrange()
        {
            _autoArrangeYOffset = 0.0;
            // Roots are class elements, not classifications, whose parent input is missing or
            // unconnected.
            foreach (var root in ThreadSafeElementsCopy.OfType<MetaClassViewModel>().Where(e => !(e is ClassificationViewModel)).ToList())
            {
                var parent = ParentInput(root);
                if (parent == null || !parent.IsConnected)
                {
                    // Each root starts a band at X 0; after its subtree the offset drops 200 so
                    // that the next root begins below it.
                    root.X = 0.0;
                    root.Y = _autoArrangeYOffset;
                    TraverseGraphRecursively(root, ArrangeElement, null);
                    _autoArrangeYOffset += 200;
                }
            }
        }

        private void ArrangeElement(ElementViewModel element, ElementViewModel parent, int yIndex)
        {
            // Each level moves 300 right of its parent: root at 0, child at 300, grandchild at
            // 600.
            element.X = parent != null ? parent.X + 300 : 0.0;
            // An element with yIndex above 0 moves the offset 200 lower first, so it starts a new
            // row; with yIndex 0 it stays on the current row.
            if (yIndex > 0)
                _autoArrangeYOffset += 200;
            element.Y = _autoArrangeYOffset;
            // Classifications go offset to the left of the element and step down by half the
            // offset; with an offset of 100 the first two land at Y+50 and Y+100.
            var offset = Properties.InheritanceGraph.Default.ClassificationOffset;
            // Counts across all classification connectors of the element, starting at 1 so the
            // first classification sits below the element's top.
            var childIndex = 1;
            foreach (var connector in element.InputConnectors.OfType<ClassificationConnectorViewModel>())
            {
                foreach (var connection in connector.Connections.ToList())
                {
                    var classification = connection.From?.Element;
                    // A connection without a source element is skipped and does not advance
                    // childIndex.
                    if (classification == null)
                        continue;
                    classification.X = element.X - offset;
                    classification.Y = element.Y + offset / 2 * childIndex;
                    childIndex++;
                }
            }
        }

        #endregion

        #region commands

        /// <summary>
        /// The element of the class the selected meta property is linked on (its link's MetaClass), when the
        /// property is one of a class element's on this graph and that class is on it too.
        /// </summary>
        private MetaClassViewModel OwningMetaClassElement()
        {
            // The selection comes from the UI service; anything other than a meta property view
            // model gives null.
            var property = SmartModelerUIService.SelectedObject as MetaPropertyViewModel;
            var owner = property?.MC2MP?.MetaClass;
            // The property's element must be on this graph. The element returned is the one whose
            // class SoftEquals the link's MetaClass, which can differ from the element that lists
            // the property.
            if (owner == null || !ThreadSafeElementsCopy.Contains(property.ParentViewModel))
                return null;
            return ThreadSafeElementsCopy.OfType<MetaClassViewModel>().FirstOrDefault(e => e.SmartModel != null && e.SmartModel.SoftEquals(owner));
        }

        void ICommandHandler<SelectOwningMetaClassCommandDefinition>.Update(Command command)
        {
            // Enabled only while such an owner element exists on the graph.
            command.Enabled = OwningMetaClassElement() != null;
        }

        Task ICommandHandler<SelectOwningMetaClassCommandDefinition>.Run(Command command)
        {
            var owner = OwningMetaClassElement();
            if (owner != null)
                SelectSingleElement(owner);
            return TaskUtility.Completed;
        }

        #endregion

        #region drag and drop

        public Type DataType => typeof(IDragable);

        public string DataFormat => null;

        public bool PostCheckData(object data)
        {
            // Any non-null data is accepted; Drop ignores types it does not handle.
            return data != null;
        }

        public void TargetLeft()
        {
        }

        /// <summary>
        /// Toolbox items become new elements of their kind, picker items elements of a copy of
        /// their model.
        /// </summary>
        public virtual void Drop(object sender, object data, int index = -1, double x = 0.0, double y = 0.0)
        {
            ElementViewModel elementVM = null;
            var toolboxItem = data as ToolboxItem;
            // Toolbox drops create elements by item type with Source.UNKNOWN and mark them new;
            // unknown item types create nothing.
            if (toolboxItem != null)
            {
                if (toolboxItem.ItemType == typeof(ClassificationViewModel))
                    elementVM = new ClassificationViewModel(Source.UNKNOWN, this, x, y);
                else if (toolboxItem.ItemType == typeof(MetaClassViewModel))
                    elementVM = new MetaClassViewModel(Source.UNKNOWN, this, x, y);
                else if (toolboxItem.ItemType == typeof(RemarkViewModel))
                    elementVM = new RemarkViewModel(this, x, y);
                if (elementVM != null)
                {
                    elementVM.IsNew = true;
                    // Calls the base directly with userTriggered true, bypassing the overload
                    // above.
                    base.OnElementDropped(elementVM, true);
                }
            }
            var pickerItem = data as PickerItemViewModel;
            if (pickerItem?.SmartModel is SMMetaClass)
            {
                // The element gets a clone rather than the picker's own model object, and
                // CreateViewModel picks a classification or class element from the clone's type.
                elementVM = CreateViewModel(pickerItem.SmartModel.Clone(), pickerItem.Source);
                elementVM.X = x;
                elementVM.Y = y;
                base.OnElementDropped(elementVM, true);
            }
        }

        #endregion
    }
}
