/*
 * A text editor set up for code, in Consolas with line numbers and tabs turned into spaces, that
 * accepts picker items dragged onto it. While a drag passes over it, the caret follows the mouse
 * to the line under the pointer. On drop it asks its data context, which must be a
 * SnippetEditorViewModel, for code for the dropped item and inserts that code at the caret, so the
 * code lands on the line last hovered.
 */
using ICSharpCode.AvalonEdit.Document;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;

namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.Controls
{
	public class CodeEditor : TextEditor
	{
		public CodeEditor()
		{
			FontFamily = new FontFamily("Consolas");
			FontSize = 14;
			FontWeight = FontWeights.Light;
			Background = new SolidColorBrush(Colors.Transparent);
			ShowLineNumbers = true;
			Options = new TextEditorOptions()
				{
					ConvertTabsToSpaces = true
				};
		}

		private SnippetEditorViewModel ViewModel
		{
			get { return (SnippetEditorViewModel)DataContext; }
		}

		#region Code Editing Support
		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);

			// Copy or move is offered only when the dragged picker item carries a smart model, but
			// the event is marked handled for every picker item.
			if (e.Data.GetDataPresent(typeof(PickerItemViewModel)))
			{
				var source = e.Data.GetData(typeof(PickerItemViewModel)) as PickerItemViewModel;
				if (source.SmartModel != null)
				{
					e.Effects = DragDropEffects.Copy | DragDropEffects.Move;
				}

			    e.Handled = true;
			}

			// Move the anchor line to the mouse position.
			if (this.GetPositionFromPoint(e.GetPosition(this)).HasValue)
			{
				this.TextArea.Caret.Line = this.GetPositionFromPoint(e.GetPosition(this)).Value.Line;
			}
		}

		protected override void OnDrop(DragEventArgs e)
		{
			base.OnDrop(e);

			if (e.Data.GetDataPresent(typeof(PickerItemViewModel)))
			{
				var smartModel = e.Data.GetData(typeof(PickerItemViewModel)) as PickerItemViewModel;
				// A null result, as for any model that is not a workflow, leaves the document
				// unchanged.
				var insertCode = ViewModel.GetInsertSnippet(smartModel.SmartModel);
				if (insertCode != null)
					Document.Insert(TextArea.Caret.Offset, insertCode);
			}
		}
		#endregion

	}
}
