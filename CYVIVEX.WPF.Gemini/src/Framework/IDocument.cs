using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// A layout item shown in the document area, with its own undo/redo history.
    /// </summary>
    public interface IDocument : ILayoutItem
    {
        IUndoRedoManager UndoRedoManager { get; }
    }
}
