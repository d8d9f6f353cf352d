// Stand-in for the AvalonEdit text editor (not served by a registry): only the members the snippet editor
// calls, handed on to a WPF TextBox: the text and its changes, inserting at the caret, the caret's line and
// offset, the line under a point, scrolling to a line, tab-to-spaces; highlighting definitions are named
// only, and line colorizers are accepted but a TextBox draws no colours.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditorOptions
    {
        public bool ConvertTabsToSpaces { get; set; }

        public int IndentationSize { get; set; } = 4;
    }

    public struct TextViewPosition
    {
        public TextViewPosition(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; set; }

        public int Column { get; set; }
    }

    public class TextEditor : ContentControl
    {
        private readonly TextBox _textBox;
        private readonly TextDocument _document;
        private readonly TextArea _textArea;

        public TextEditor()
        {
            _textBox = new TextBox
            {
                AcceptsReturn = true,
                AcceptsTab = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            _document = new TextDocument(_textBox);
            _textArea = new TextArea(_textBox);
            _textBox.TextChanged += (s, e) => OnTextChanged(EventArgs.Empty);
            _textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            Content = _textBox;
            Options = new TextEditorOptions();
        }

        public event EventHandler TextChanged;

        protected virtual void OnTextChanged(EventArgs e)
        {
            TextChanged?.Invoke(this, e);
        }

        public string Text
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        public TextDocument Document
        {
            get { return _document; }
        }

        public TextArea TextArea
        {
            get { return _textArea; }
        }

        public TextEditorOptions Options { get; set; }

        /// <summary>
        /// Stored only in this stub; AvalonEdit shows a line-number margin when it is true, but the
        /// TextBox draws none.
        /// </summary>
        public bool ShowLineNumbers { get; set; }

        /// <summary>
        /// Stored only in this stub, so the text keeps one colour; AvalonEdit colours the text by
        /// the definition that is set.
        /// </summary>
        public IHighlightingDefinition SyntaxHighlighting { get; set; }

        public void ScrollToLine(int line)
        {
            _textBox.ScrollToLine(Math.Max(0, line - 1));
        }

        /// <summary>
        /// The 1-based line and column of the character under a point of the editor, null where there is
        /// no character.
        /// </summary>
        public TextViewPosition? GetPositionFromPoint(Point point)
        {
            int index = _textBox.GetCharacterIndexFromPoint(TranslatePoint(point, _textBox), true);
            if (index < 0)
                return null;
            int line = _textBox.GetLineIndexFromCharacterIndex(index);
            return new TextViewPosition(line + 1, index - _textBox.GetCharacterIndexFromLineIndex(line) + 1);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab && Options != null && Options.ConvertTabsToSpaces)
            {
                int caret = _textBox.CaretIndex;
                string spaces = new string(' ', Options.IndentationSize);
                _textBox.Text = _textBox.Text.Insert(caret, spaces);
                _textBox.CaretIndex = caret + spaces.Length;
                e.Handled = true;
            }
        }
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    public class TextArea
    {
        private readonly Caret _caret;

        internal TextArea(TextBox textBox)
        {
            _caret = new Caret(textBox);
        }

        public Caret Caret
        {
            get { return _caret; }
        }
    }

    /// <summary>
    /// The caret: its 0-based offset in the text and its 1-based line.
    /// </summary>
    public class Caret
    {
        private readonly TextBox _textBox;

        internal Caret(TextBox textBox)
        {
            _textBox = textBox;
        }

        public int Offset
        {
            get { return _textBox.CaretIndex; }
            set { _textBox.CaretIndex = value; }
        }

        public int Line
        {
            get { return _textBox.GetLineIndexFromCharacterIndex(_textBox.CaretIndex) + 1; }
            set
            {
                int index = _textBox.GetCharacterIndexFromLineIndex(Math.Max(0, value - 1));
                if (index >= 0)
                    _textBox.CaretIndex = index;
            }
        }
    }
}

namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument
    {
        private readonly TextBox _textBox;

        internal TextDocument(TextBox textBox)
        {
            _textBox = textBox;
        }

        public string Text
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        public void Insert(int offset, string text)
        {
            // This stub replaces the TextBox's whole text with a copied string; AvalonEdit changes
            // only the inserted range of the document.
            _textBox.Text = _textBox.Text.Insert(offset, text);
        }
    }

    /// <summary>
    /// A line of the document: its start and end offset and its length without the line break.
    /// </summary>
    public class DocumentLine
    {
        public DocumentLine(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public int Offset { get; private set; }

        public int Length { get; private set; }

        public int EndOffset
        {
            get { return Offset + Length; }
        }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    /// <summary>
    /// Highlighting definitions by name; every name gets a definition of that name.
    /// </summary>
    public class HighlightingManager
    {
        private static readonly HighlightingManager s_instance = new HighlightingManager();
        private readonly Dictionary<string, IHighlightingDefinition> _definitions = new Dictionary<string, IHighlightingDefinition>();

        public static HighlightingManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Any name, known or not, gives a definition here, cached per name; AvalonEdit's
        /// GetDefinition gives null for a name it has no definition for.
        /// </summary>
        public IHighlightingDefinition GetDefinition(string name)
        {
            IHighlightingDefinition definition;
            if (!_definitions.TryGetValue(name, out definition))
                definition = _definitions[name] = new NamedHighlightingDefinition(name);
            return definition;
        }

        private class NamedHighlightingDefinition : IHighlightingDefinition
        {
            public NamedHighlightingDefinition(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }
    }
}

namespace ICSharpCode.AvalonEdit.Rendering
{
    public class VisualLineElementTextRunProperties
    {
        public Brush ForegroundBrush { get; private set; }

        public void SetForegroundBrush(Brush foregroundBrush)
        {
            ForegroundBrush = foregroundBrush;
        }
    }

    public class VisualLineElement
    {
        public VisualLineElement(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
            TextRunProperties = new VisualLineElementTextRunProperties();
        }

        public int StartOffset { get; private set; }

        public int EndOffset { get; private set; }

        public VisualLineElementTextRunProperties TextRunProperties { get; private set; }
    }

    /// <summary>
    /// Colours parts of lines: ColorizeLine is called per line and calls ChangeLinePart for the parts to
    /// change; the changed parts are kept in Elements.
    /// </summary>
    public abstract class DocumentColorizingTransformer
    {
        private readonly List<VisualLineElement> _elements = new List<VisualLineElement>();

        public IList<VisualLineElement> Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Nothing in this stub calls ColorizeLine while drawing, only this method does;
        /// AvalonEdit's text view calls it for each visible line as it renders.
        /// </summary>
        public void Colorize(ICSharpCode.AvalonEdit.Document.DocumentLine line)
        {
            ColorizeLine(line);
        }

        protected abstract void ColorizeLine(ICSharpCode.AvalonEdit.Document.DocumentLine line);

        /// <summary>
        /// This stub makes one element per call and adds it to Elements, which is never cleared;
        /// AvalonEdit applies the action to the visual line's existing elements within the range.
        /// </summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            VisualLineElement element = new VisualLineElement(startOffset, endOffset);
            action(element);
            _elements.Add(element);
        }
    }
}
