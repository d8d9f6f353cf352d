/*
 * Code-behind for a user control whose constructor only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;


using CYVIVEX.WPF.Controls.MetaProperties;
using CYVIVEX.Kernel;
using CYVIVEX.Content;

namespace CYVIVEX.WPF.Controls.Controls
{
    /// <summary>
    /// Interaction logic for CmpRelationDataEditor.xaml
    /// </summary>
    public partial class CmpRelationDataEditor : UserControl
    {
        public CmpRelationDataEditor()
        {
            InitializeComponent();
        }

    }
}
