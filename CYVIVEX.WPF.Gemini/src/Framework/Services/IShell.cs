using Caliburn.Micro;

namespace CYVIVEX.WPF.Gemini.Framework.Services
{
    /// <summary>
    /// The studio's main window: its open documents and tool panels, the active one, and opening,
    /// showing and closing them.
    /// </summary>
    public interface IShell
    {
        IDocument ActiveItem { get; }

        ILayoutItem ActiveLayoutItem { get; set; }

        IObservableCollection<IDocument> Documents { get; }

        IObservableCollection<ITool> Tools { get; }

        void ShowTool<TTool>() where TTool : ITool;

        void ShowTool(ITool model);

        void OpenDocument(IDocument model);

        void CloseDocument(IDocument document);
    }
}
