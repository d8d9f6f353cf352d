/*
 * Placeholder child labelled "Loading..." that lets an unloaded node be expanded.
 */
using System.Windows.Controls;

namespace CYVIVEX.WPF.Controls
{
    class CmpTreeViewItemDummy : TreeViewItem    
    {
        internal CmpTreeViewItemDummy()
        {
            Header = "Loading...";
        }
    }

}
