/*
 * Collects editor rows for objects and packs them into an InspectableObject. Each
 * WithObjectProperties call appends that object's rows, in descriptor order, to one list the
 * builder keeps, so rows for several objects can be gathered before ToInspectableObject copies the
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Common.Interfaces;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector
{
    /// <summary>
    /// Builds the inspectable form of an object: an editor for each of its browsable properties that
    /// passes the filter and has an editor, asking the object's document editors first and the default
    /// editors then.
    /// </summary>
    public class InspectableObjectBuilder
    {
        private readonly List<IInspector> _inspectors = new List<IInspector>();

        public InspectableObjectBuilder WithObjectProperties(object instance, Func<PropertyDescriptor, bool> propertyFilter)
        {
            // Stays null unless the object names a provider contract. If that contract has no
            // export, the bootstrapper's GetInstance throws. The cast gives null when the export
            // is of another type.
            IPropertyEditorBuilderProvider documentEditors = null;
            IInspectableObjectProvider provider = instance as IInspectableObjectProvider;
            if (provider != null && provider.PropertyEditorBuilderProviderContractType != null)
                documentEditors = IoC.GetInstance(provider.PropertyEditorBuilderProviderContractType, null) as IPropertyEditorBuilderProvider;

            // The filter is called only for browsable properties.
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(instance).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable && propertyFilter(p)))
            {
                // A null from the document provider falls through to the default editors. A
                // property that neither of them can edit gets no row.
                IEditor editor = (documentEditors != null ? documentEditors.CreateEditor(property) : null)
                    ?? DefaultPropertyInspectors.CreateEditor(property);
                if (editor != null)
                {
                    // Setting the binding also subscribes the editor to the property's value
                    // changes, as EditorBase does.
                    editor.BoundPropertyDescriptor = new BoundPropertyDescriptor(instance, property);
                    _inspectors.Add(editor);
                }
            }
            // Returns the builder so that calls can be chained.
            return this;
        }

        public InspectableObject ToInspectableObject()
        {
            return new InspectableObject(_inspectors);
        }
    }
}
