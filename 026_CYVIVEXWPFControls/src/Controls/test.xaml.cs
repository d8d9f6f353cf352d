/*
 * Code-behind for a user control whose constructor only loads the content defined in its XAML.
 */
using System.Linq.Expressions;
using System.Windows.Controls;

using CYVIVEX.Kernel;
using CYVIVEX.UIBase.MetaProperties;

namespace CYVIVEX.WPF.Controls.Controls
{
    /// <summary>
    /// Interaction logic for CmpPropertyValueEditor.xaml
    /// </summary>
    public partial class test : UserControl
    {
        public test()
        {
            InitializeComponent();
        }

    }
}
