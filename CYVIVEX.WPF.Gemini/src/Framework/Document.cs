/*
 * Gives each document its own undo/redo manager, created the first time UndoRedoManager is read
 * and kept for the document's life.
 */
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// Base of the documents.
    /// </summary>
    public abstract class Document : LayoutItemBase, IDocument
    {
        private IUndoRedoManager _undoRedoManager;

        public IUndoRedoManager UndoRedoManager
        {
            get { return _undoRedoManager ?? (_undoRedoManager = new UndoRedoManager()); }
        }
    }
}
