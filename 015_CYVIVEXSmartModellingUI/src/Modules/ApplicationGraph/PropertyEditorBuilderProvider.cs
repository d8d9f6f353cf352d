/*
 * Supplies property editors for the inspector when an ApplicationGraphViewModel is shown. It keeps
 * an ordered list of four editor builders, which is created on first access. For each property
 * descriptor it asks each builder in turn and returns the editor from the first builder that
 * accepts it, or null if none does.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Common.Interfaces;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph
{
    [Export(typeof(IGenericPropertyEditorBuilderProvider<ViewModels.ApplicationGraphViewModel>))]
    public class PropertyEditorBuilderProvider : IGenericPropertyEditorBuilderProvider<ViewModels.ApplicationGraphViewModel>, IPropertyEditorBuilderProvider
    {
        private List<PropertyEditorBuilder> _inspectorBuilders;
        /// <summary>
        /// The list is built the first time it is read and then reused, because the null-coalescing
        /// assignment stores it in the field.
        /// </summary>
        public List<PropertyEditorBuilder> InspectorBuilders => _inspectorBuilders ?? (_inspectorBuilders = InitInspectorBuilders());

        /// <summary>
        /// List order is the priority: if two builders both accept a descriptor, the one added
        /// earlier wins. New builders go before any broader ones they should override.
        /// </summary>
        private List<PropertyEditorBuilder> InitInspectorBuilders()
        {
            var builders = new List<PropertyEditorBuilder>();
            builders.Add(new ApplicationGraph.Inspectors.ACMStatusPropertyEditorBuilder<SmartModelling.Common.Models.Enum.SMACMStatus, ApplicationGraph.Inspectors.ACMStatusEditorViewModel>());
            builders.Add(new ApplicationGraph.Inspectors.ACMDeleteConfigPropertyEditorBuilder<SmartModelling.Common.Models.Enum.SMACMDeleteConfig, ApplicationGraph.Inspectors.ACMDeleteConfigEditorViewModel>());
            builders.Add(new ApplicationGraph.Inspectors.ScopedObjectPropertyEditorBuilder<SmartModelling.Common.IScopable, ApplicationGraph.Inspectors.ScopedObjectEditorViewModel>());
            builders.Add(new ApplicationGraph.Inspectors.ScopeConnectionLinkPropertyPropertyEditorBuilder<SmartModelling.Common.Models.SMMetaProperty, ApplicationGraph.Inspectors.ScopeConnectionLinkPropertyEditorViewModel>());
            return builders;
        }

        /// <summary>
        /// Asks the builders in list order. A property no builder accepts gets null, and the caller
        /// must handle that.
        /// </summary>
        public IEditor CreateEditor(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            foreach (var propertyEditorBuilder in InspectorBuilders)
            {
                if (propertyEditorBuilder.IsApplicable(propertyDescriptor))
                    return propertyEditorBuilder.BuildEditor(propertyDescriptor);
            }
            return null;
        }

    }

}
