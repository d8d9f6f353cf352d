/*
 * Paints in red the text between StartOffset and EndOffset, cut to each line, but only on lines
 * whose start offset lies inside that range.
 */
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.Controls
{
    public class OffsetColorizer : DocumentColorizingTransformer
    {
        public int StartOffset { get; set; }
        public int EndOffset { get; set; }

        protected override void ColorizeLine(DocumentLine line)
        {
            if (line.Length == 0)
                return;

            if (line.Offset > EndOffset || line.Offset < StartOffset)
                return;

            // For example, a range of 10 to 25 on a line spanning offsets 12 to 30 gives from = 12
            // and to = 25. Empty lines return early and are not colored.
            var from = line.Offset > StartOffset ? line.Offset : StartOffset;
            var to = EndOffset > line.EndOffset ? line.EndOffset : EndOffset;


            ChangeLinePart(from, to, element => element.TextRunProperties.SetForegroundBrush(Brushes.Red));
        }
    }
}
