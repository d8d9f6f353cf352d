/*
 * Undoable action that pairs the graph's DeleteElement with UnDeleteElement for one element.
 * Unlike RemoveElement, it records no list of attached connections, so Undo restores nothing
 * besides the element itself.
 */
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Actions
{
    /// <summary>
    /// Marks the element deleted (it stays on the canvas); Undo clears the mark.
    /// </summary>
    public class DeleteElement : IUndoableAction
    {
        private readonly GraphViewModel _graph;
        private readonly ElementViewModel _element;

        public DeleteElement(GraphViewModel graph, ElementViewModel element)
        {
            _graph = graph;
            _element = element;
        }

        public string Name
        {
            // The element must be non-null, because its current Name is read here without a check.
            get { return string.Format("Delete {0}", _element.Name); }
        }

        public void Execute()
        {
            _graph.DeleteElement(_element);
        }

        public void Undo()
        {
            _graph.UnDeleteElement(_element);
        }
    }
}
