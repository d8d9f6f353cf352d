using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions
{
    /// <summary>
    /// The editor builders every inspected object uses (modules add theirs when they initialize); the
    /// first builder that applies to a property builds its editor.
    /// </summary>
    public static class DefaultPropertyInspectors
    {
        private static readonly List<PropertyEditorBuilder> s_inspectorBuilders = new List<PropertyEditorBuilder>();

        public static List<PropertyEditorBuilder> InspectorBuilders
        {
            get { return s_inspectorBuilders; }
        }

        /// <summary>
        /// The editor of the first applicable builder, null when none applies.
        /// </summary>
        public static IEditor CreateEditor(PropertyDescriptor propertyDescriptor)
        {
            foreach (PropertyEditorBuilder builder in s_inspectorBuilders)
            {
                if (builder.IsApplicable(propertyDescriptor))
                    return builder.BuildEditor(propertyDescriptor);
            }
            return null;
        }
    }
}
