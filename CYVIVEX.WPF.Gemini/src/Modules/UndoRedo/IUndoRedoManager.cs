namespace CYVIVEX.WPF.Gemini.Modules.UndoRedo
{
    /// <summary>
    /// The undo/redo history of a document.
    /// </summary>
    public interface IUndoRedoManager
    {
        bool CanUndo { get; }

        bool CanRedo { get; }

        void ExecuteAction(IUndoableAction action);

        void Undo(int actionCount);

        void Redo(int actionCount);
    }
}
