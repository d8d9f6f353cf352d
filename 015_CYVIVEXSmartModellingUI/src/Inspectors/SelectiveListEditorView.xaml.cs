using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    /// <summary>
    /// The editor's lists and fields; the editor is initialized (once) when it is first shown, its
    /// property being bound then.
    /// </summary>
    public partial class SelectiveListEditorView : UserControl
    {
        private static readonly ConditionalWeakTable<SelectiveListEditorViewModel, object> s_initialized = new ConditionalWeakTable<SelectiveListEditorViewModel, object>();

        public SelectiveListEditorView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var editor = e.NewValue as SelectiveListEditorViewModel;
            object initialized;
            if (editor != null && !s_initialized.TryGetValue(editor, out initialized))
            {
                s_initialized.Add(editor, null);
                editor.Initialize();
            }
        }
    }
}
