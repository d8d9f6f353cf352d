using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.Inspectors
{
    /// <summary>
    /// Interaction logic for SystemSettingsEditorView.xaml
    /// </summary>
    public partial class SystemSettingsEditorView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML and holds no logic of its own.
        /// </summary>
        public SystemSettingsEditorView()
        {
            InitializeComponent();
        }
    }
    public partial class InjectionMetaDataEditorView : UserControl
    {
        /// <summary>
        /// The injection metadata view follows the same pattern and is kept in this file.
        /// </summary>
        public InjectionMetaDataEditorView()
        {
            InitializeComponent();
        }
    }
}
