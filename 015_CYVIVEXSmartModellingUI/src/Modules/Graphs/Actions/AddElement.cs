/*
 * Undoable action that puts one element on the graph. Execute and Undo pass the same stored
 * element, so a redo brings back that instance.
 */
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Actions
{
    /// <summary>
    /// Puts the element on the graph; Undo removes it with its connections.
    /// </summary>
    public class AddElement : IUndoableAction
    {
        private readonly GraphViewModel _graph;
        private readonly ElementViewModel _element;

        public AddElement(GraphViewModel graph, ElementViewModel element)
        {
            _graph = graph;
            _element = element;
        }

        public string Name
        {
            // The element must be non-null. Its Name is read each time the label is built, so a
            // later rename shows here.
            get { return string.Format("Add {0}", _element.Name); }
        }

        public void Execute()
        {
            _graph.AddElement(_element);
        }

        public void Undo()
        {
            _graph.RemoveElement(_element);
        }
    }
}
