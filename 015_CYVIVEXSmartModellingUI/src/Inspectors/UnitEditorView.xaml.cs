using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    /// <summary>
    /// The editor's lists and fields; the editor is initialized (once) when it is first shown, its
    /// property being bound then.
    /// </summary>
    public partial class UnitEditorView : UserControl
    {
        private static readonly ConditionalWeakTable<UnitEditorViewModel, object> s_initialized = new ConditionalWeakTable<UnitEditorViewModel, object>();

        public UnitEditorView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var editor = e.NewValue as UnitEditorViewModel;
            object initialized;
            if (editor != null && !s_initialized.TryGetValue(editor, out initialized))
            {
                s_initialized.Add(editor, null);
                editor.Initialize();
            }
        }
    }
}
