/*
 * A document exposing a settable IInstancesViewModel as its root object.
 */
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    public interface IBulkEditorModule : IDocument
    {
        IInstancesViewModel RootObject { get; set; }
    }
}
