namespace CYVIVEX.WPF.Gemini.Modules.UndoRedo
{
    /// <summary>
    /// A change a document can take back.
    /// </summary>
    public interface IUndoableAction
    {
        string Name { get; }

        void Execute();

        void Undo();
    }
}
