/*
 * Lets the user pick views from a checkbox drop-down and browse their content objects as a tree
 * that loads one level at a time. Callers fill Views and call Activate, which builds unchecked
 * drop-down entries. Checking or unchecking an entry, or closing the drop-down, runs ComboChanged,
 * which rebuilds the selected list; LoadSelectedViews then places each selected view's root
 * objects in the tree. Expanding a node loads its children according to the current style, which
 * the style button toggles. Selecting a node raises SelectionChanged with its object, and Ctrl+S
 * or the save button shallow-saves the environment's unsaved objects and refreshes the affected
 * nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CYVIVEX.Kernel;
using System.Threading;
using CYVIVEX.Content;

namespace CYVIVEX.WPF.Controls
{
    public partial class ViewBrowser : UserControl
    {
        List<View> m_AllViews;
        /// <summary>
        /// These are the views whose roots are shown in the tree; ComboChanged rebuilds this list
        /// from the checked entries.
        /// </summary>
        List<View> m_SelectedViews;
        /// <summary>
        /// Decides how LoadNextViewLevel expands a node; it defaults to showing all children.
        /// </summary>
        ViewBrowserStyles m_Style;
        /// <summary>
        /// One row of the views drop-down; ComboChanged reads Checked to work out which views are
        /// selected.
        /// </summary>
        internal class ComboCheckItem
        {
            public Boolean Checked
            {
                get;
                set;
            }

            public View View
            {
                get;
                set;
            }

            public String DisplayText
            {
                get;
                set;
            }
        }

        public ViewBrowser()
        {
            InitializeComponent();
            m_AllViews = new List<View>();
            m_SelectedViews = new List<View>();
            m_Style = ViewBrowserStyles.ViewBrowseAllChildren;
        }

        public ViewBrowserStyles ViewStyle
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        public void Activate()
        {
            // Clears the tree and recreates every drop-down entry, unchecked, from the current
            // Views list.
            tvViews.Items.Clear();
            List<ComboCheckItem> sources = new List<ComboCheckItem>();
            foreach (View v in m_AllViews)
            {
                ComboCheckItem itm = new ComboCheckItem();
                itm.Checked = false;
                itm.View = v;
                itm.DisplayText = HotFixLabelInDisplayText(v.DisplayString);
                sources.Add(itm);
            }
            cmbViews.ItemsSource = sources;
            cmbViews.ToolTip = UIBase.Resources.strings.Views;
            btnViewStyle.ToolTip = UIBase.Resources.strings.DeselectAllViews;
            btnSaveAll.ToolTip = UIBase.Resources.strings.SaveAll;
        }


        // Bad .. label contains an underscore. We need to escape the first one - otherwise it becomes invisible :-P
        private String HotFixLabelInDisplayText(String text)
        {
            // Only the first underscore is doubled, so "Main_View_A" becomes "Main__View_A".
            int pos = text.IndexOf('_');
            if (pos < 0)
                return text;
            return text.Substring(0, pos) + "_" + text.Substring(pos);
        }


        #region Public properties and events
        public event ViewBrowserEventHandler SelectionChanged;

        /// <summary>
        /// This returns the list itself: callers add views to it, then call Activate to show them.
        /// </summary>
        public List<View> Views
        {
            get { return m_AllViews; }
        }

        #endregion // Public properties and events

        #region Private functions
        private void LoadSelectedViews()
        {
            Cursor cur = Cursor;
            Cursor = Cursors.Wait;
            tvViews.Items.Clear();
            foreach (View v in m_SelectedViews)
            {
                CYVIVEXClassList<ContentClass> roots = v.RootObjects();
                foreach (ContentClass cc in roots)
                {
                    CmpTreeViewItemChild newItem = new CmpTreeViewItemChild(cc);
                    newItem.View = v;
                    SetSubNode(null, newItem);
                    // Only root nodes get this handler; Expanded is a bubbling routed event, so
                    // expansions of deeper nodes reach it too.
                    newItem.Expanded += new RoutedEventHandler(newItem_Expanded);
                }
            }
            Cursor = cur;
        }

        void newItem_Expanded(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the node that was actually expanded, which may be a descendant of
            // the root holding this handler.
            CmpTreeViewItem item = (e.OriginalSource as CmpTreeViewItem);
            if (item != null)
            {
                if (!item.IsLoaded)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    ThreadPool.QueueUserWorkItem(delegate(object state)
                    {
                        // The thread-pool hop only schedules the load back onto the UI thread at
                        // Background priority. The tree items are still created on the thread that
                        // owns the tree, after pending higher-priority work.
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (ThreadStart)delegate() { LoadNextViewLevel(item); });
                    });
                    Mouse.OverrideCursor = null;
                }
            }
        }

        private void LoadNextViewLevel(CmpTreeViewItem node)
        {
            Cursor cur = Cursor;
            // Clearing first means a node expanded again is rebuilt rather than given duplicate
            // children.
            node.Items.Clear();
            switch (m_Style)
            {
                case ViewBrowserStyles.ViewBrowseAllChildren:
                    CYVIVEXClassList<ContentClass> subitems = new CYVIVEXClassList<ContentClass>();
                    // Children come in the view's sort order; entries with no object or a
                    // non-ContentClass object are dropped, and deleted objects are skipped below.
                    List<ViewSortInformation> si = node.View.SortedChildren((ContentClass)node.CYVIVEXObject);
                    if (si != null)
                    {
                        foreach (ViewSortInformation vsi in si)
                        {
                            if ((vsi.ContentObject != null) && (vsi.ContentObject is ContentClass))
                            {
                                subitems.Add((ContentClass)vsi.ContentObject);
                            }
                        }
                    }
                    foreach (ContentClass cc in subitems)
                    {
                        if (!cc.IsDeleted)
                        {
                            CmpTreeViewItemChild newItem = new CmpTreeViewItemChild(cc);
                            SetSubNode(node, newItem);
                        }
                    }
                    break;
                case ViewBrowserStyles.ViewBrowseFolders:
                    // This style alternates levels: a content node lists the virtual items of its
                    // object, and a virtual node lists that item's non-deleted children.
                    if ((node) is CmpTreeViewItemChild)
                    {
                        CYVIVEXClassList<VirtualViewItem> virtualChildren = node.View.ChildItems((ContentClass)node.CYVIVEXObject, false);
                        foreach (VirtualViewItem vvi in virtualChildren)
                        {
                            if (!vvi.IsDeleted)
                            {
                                CmpTreeViewItemVirtual newItem = new CmpTreeViewItemVirtual(vvi);
                                SetSubNode(node, newItem);
                            }
                        }
                    }
                    if ((node) is CmpTreeViewItemVirtual)
                    {
                        CmpTreeViewItemVirtual virtualnode = (CmpTreeViewItemVirtual)node;
                        CYVIVEXClassList<ContentClass> children = virtualnode.CYVIVEXObject.Children(false);
                        foreach (ContentClass cc in children)
                        {
                            if (!cc.IsDeleted)
                            {
                                CmpTreeViewItemChild newItem = new CmpTreeViewItemChild(cc);
                                SetSubNode(node, newItem);
                            }
                        }
                    }
                    break;
            }
            Cursor = cur;
        }

        private void SetSubNode(CmpTreeViewItem node, CmpTreeViewItem subnode)
        {
            subnode.UseObjectImage = true;
            // A null parent means a root node; child nodes inherit the parent's View so that their
            // own expansion queries the same view.
            if (node != null)
            {
                subnode.View = node.View;
                node.Items.Add(subnode);
            }
            else
                tvViews.Items.Add(subnode);
            subnode.IsExpanded = false;
        }

        #endregion // Private functions

        /// <summary>
        /// The checkbox handlers set this flag so that the next drop-down close does not repeat
        /// ComboChanged.
        /// </summary>
        bool m_cmbViewsChangedIsHandled = false;

        private void cmbViews_DropDownClosed(object sender, EventArgs e)
        {
            // A close without any checkbox change clears the text and recomputes the selection;
            // the flag is reset after every close.
            if (!m_cmbViewsChangedIsHandled)
            {
                cmbViews.Text = "";
                ComboChanged();
            }
            m_cmbViewsChangedIsHandled = false;
        }

        #region Private Functions
        private void tvViews_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ViewBrowserEventArgs args = new ViewBrowserEventArgs();
            // NewValue is null when the selection is cleared, and then no event is raised. The
            // cast relies on every tree node being a CmpTreeViewItem, as SetSubNode adds them.
            if (e.NewValue != null)
            {
                args.CYVIVEXObject = ((CmpTreeViewItem)e.NewValue).CYVIVEXObject;
                OnSelectionChanged(args);
            }
        }

        private void ComboChanged()
        {
            String cmbTxt = "";
            m_SelectedViews.Clear();
            foreach (ComboCheckItem itmDelCheck in cmbViews.Items)
            { 
                if (itmDelCheck.Checked)
                {
                    m_SelectedViews.Add(itmDelCheck.View);
                    // Entries are joined with no separator, giving text such as "Sales (S1)Stock
                    // (S2)".
                    cmbTxt += itmDelCheck.View.Description + " (" + itmDelCheck.View.Name + ")"; 
                }
            }
            cmbViews.Text = cmbTxt;
            LoadSelectedViews();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            m_cmbViewsChangedIsHandled = true;
            ComboChanged();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            m_cmbViewsChangedIsHandled = true;
            ComboChanged();
        }

        private void btnViewStyle_Click(object sender, RoutedEventArgs e)
        {
            ToggleViewStyle();
        }

        private void ToggleViewStyle()
        {
            // Cycles through the first two style values: integer value 0 moves to 1, and 1 or
            // higher returns to ViewBrowseAllChildren.
            if ((int)m_Style < 1)
            {
                m_Style += 1;
            }
            else
            {
                m_Style = ViewBrowserStyles.ViewBrowseAllChildren;
            }
            // Activate recreates the drop-down entries unchecked, while the tree is rebuilt from
            // the previously selected views under the new style.
            Activate();
            LoadSelectedViews();
        }

        protected virtual void OnSelectionChanged(ViewBrowserEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Requires exactly the Control modifier, so Ctrl+Shift+S does not save.
            if (e.Key == Key.S && Keyboard.Modifiers == ModifierKeys.Control)
            { //save all data in a vust
                SaveAllData();
            }
        }

        private void btnSaveAll_Click(object sender, RoutedEventArgs e)
        {
            SaveAllData();
        }

        public void SaveAllData()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                CYVIVEXEnvironment env = null;
                // The environment comes from the first root node whose object has one; with an
                // empty tree nothing is saved.
                foreach (TreeViewItem item in tvViews.Items)
                {
                    if (item != null && item is CmpTreeViewItem)
                    {
                        if ((item as CmpTreeViewItem).CYVIVEXObject != null)
                        {
                            if ((env = (item as CmpTreeViewItem).CYVIVEXObject.Environment) != null)
                            {
                                break;
                            }
                        }
                    }
                }
                if (env != null)
                {
                    // Every unsaved object of that environment is saved, not only those shown in
                    // the tree.
                    CYVIVEXClassList<BaseClass> tosave = env.UnsavedObjects();
                    if (tosave != null && tosave.Count > 0)
                    {
                        foreach (BaseClass cc in tosave)
                        {
                            cc.ShallowSave();
                        }
                        // Only nodes whose objects were in the save list get refreshed.
                        foreach (Object item in tvViews.Items)
                        {
                            if (item != null && item is CmpTreeViewItem)
                            {
                                updateSubItems(item as CmpTreeViewItem, tosave);
                            }
                        }
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Refreshes only the direct child nodes of item, not item itself or any deeper levels. A
        /// null list refreshes every child node.
        /// </summary>
        private void updateSubItems(CmpTreeViewItem item, CYVIVEXClassList<BaseClass> tosave = null)
        {
            foreach (Object subItem in item.Items)
            {
                if ((subItem != null) && (subItem is CmpTreeViewItem))
                {
                    if (tosave == null || tosave.Contains((subItem as CmpTreeViewItem).CYVIVEXObject))
                        (subItem as CmpTreeViewItem).UpdateNode();
                }
            }
        }
        #endregion // Private Functions
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
        }
    }
}
