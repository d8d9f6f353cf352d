using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions
{
    /// <summary>
    /// The editor builders every inspected object uses (modules add theirs when they initialize); the
    /// first builder that applies to a property builds its editor. Strings, numbers, booleans and enums
    /// no builder takes get the plain editors.
    /// </summary>
    public static class DefaultPropertyInspectors
    {
        private static readonly List<PropertyEditorBuilder> s_inspectorBuilders = new List<PropertyEditorBuilder>();

        public static List<PropertyEditorBuilder> InspectorBuilders
        {
            get { return s_inspectorBuilders; }
        }

        /// <summary>
        /// The editor of the first applicable builder, else the plain editor of the property's type; null
        /// for other types.
        /// </summary>
        public static IEditor CreateEditor(PropertyDescriptor propertyDescriptor)
        {
            foreach (PropertyEditorBuilder builder in s_inspectorBuilders)
            {
                if (builder.IsApplicable(propertyDescriptor))
                    return builder.BuildEditor(propertyDescriptor);
            }
            return CreatePlainEditor(propertyDescriptor.PropertyType);
        }

        private static IEditor CreatePlainEditor(Type type)
        {
            Type valueType = Nullable.GetUnderlyingType(type) ?? type;
            if (valueType == typeof(bool))
                return new CheckBoxEditorViewModel();
            if (valueType.IsEnum)
                return new EnumEditorViewModel();
            TypeCode code = Type.GetTypeCode(valueType);
            if (type == typeof(string) || (code >= TypeCode.SByte && code <= TypeCode.Decimal))
                return new TextBoxEditorViewModel();
            return null;
        }
    }
}
