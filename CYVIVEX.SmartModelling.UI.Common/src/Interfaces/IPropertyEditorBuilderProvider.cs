using System.ComponentModel;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Common.Interfaces
{
    /// <summary>
    /// Editors of one kind of document, asked before the default ones for the objects shown in it.
    /// </summary>
    public interface IPropertyEditorBuilderProvider
    {
        IEditor CreateEditor(PropertyDescriptor propertyDescriptor);
    }

    /// <summary>
    /// The export contract of the editors of the document type TDocument.
    /// </summary>
    public interface IGenericPropertyEditorBuilderProvider<TDocument>
    {
    }
}
