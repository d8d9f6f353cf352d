/*
 * Keeps two stacks of actions. Running an action pushes it for undo and empties redo, and Undo and
 * Redo move actions between the stacks, undoing or re-executing each one.
 */
using System.Collections.Generic;

namespace CYVIVEX.WPF.Gemini.Modules.UndoRedo
{
    /// <summary>
    /// Runs actions and keeps them for undo; undone actions can be redone until a new action runs.
    /// </summary>
    public class UndoRedoManager : IUndoRedoManager
    {
        private readonly Stack<IUndoableAction> _undoStack = new Stack<IUndoableAction>();
        private readonly Stack<IUndoableAction> _redoStack = new Stack<IUndoableAction>();

        public bool CanUndo
        {
            get { return _undoStack.Count > 0; }
        }

        public bool CanRedo
        {
            get { return _redoStack.Count > 0; }
        }

        public void ExecuteAction(IUndoableAction action)
        {
            action.Execute();
            _undoStack.Push(action);
            // A new action empties the redo history, since those undone actions followed an
            // earlier state.
            _redoStack.Clear();
        }

        public void Undo(int actionCount)
        {
            // The loop stops early on an empty stack, so Undo(5) with three actions undoes all
            // three, and zero or less does nothing. With A, B, C pushed, Undo(2) undoes C, then B,
            // leaving B on top of the redo stack.
            for (int i = 0; i < actionCount && _undoStack.Count > 0; i++)
            {
                IUndoableAction action = _undoStack.Pop();
                action.Undo();
                _redoStack.Push(action);
            }
        }

        public void Redo(int actionCount)
        {
            for (int i = 0; i < actionCount && _redoStack.Count > 0; i++)
            {
                IUndoableAction action = _redoStack.Pop();
                action.Execute();
                _undoStack.Push(action);
            }
        }
    }
}
