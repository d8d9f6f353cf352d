/*
 * Tree node for a VirtualViewItem that accepts dropped files and offers "New" menu items for the
 * view's target meta class and all of its derived classes. Each dropped path and each menu click
 * goes through AddNewToView, which creates an instance and adds it to the view. For dropped files
 * the path is then assigned if the instance is a DocumentClass. The node's icon is always the
 * fixed view image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

using CYVIVEX.Kernel;
using CYVIVEX.Content;
using CYVIVEX.Document;


namespace CYVIVEX.WPF.Controls
{
    class CmpTreeViewItemVirtual : CmpTreeViewItem
    {
        private const string VIEWIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/FindNext_VS.png";
        private CmpMenuItem m_mnuNew = null;

        internal CmpTreeViewItemVirtual()
        {
            AllowDrop = true;
        }
        /// <summary>
        /// Assigns through the base property, so the object is not checked to be a VirtualViewItem
        /// here.
        /// </summary>
        internal CmpTreeViewItemVirtual(BaseClass obj)
            : this()
        {
            base.CYVIVEXObject = obj;
        }

        /// <summary>
        /// The getter's cast throws if the node holds something other than a VirtualViewItem.
        /// </summary>
        internal new VirtualViewItem CYVIVEXObject
        {
            get { return (VirtualViewItem)base.CYVIVEXObject; }
            set { base.CYVIVEXObject = value; }
        }
        protected override void SetNodeImage()
        {
            // Uses a plain relative URI instead of resolving it against the base URI.
            ImageSource = new BitmapImage(new Uri(VIEWIMAGEURI, UriKind.Relative)); 
        }

        #region drag and drop content
        /// <summary>
        /// Offers Link for valid file drops and None otherwise, and marks the event handled.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e)
        {
            if (IsDragObjectValid(e.Data, this))
                e.Effects = DragDropEffects.Link;
            else
                e.Effects = DragDropEffects.None;
            e.Handled = true;
            base.OnDragEnter(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            if (IsDragObjectValid(e.Data, this))
                e.Effects = DragDropEffects.Link;
            else
                e.Effects = DragDropEffects.None;
            e.Handled = true;
            base.OnDragOver(e);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            if (IsDragObjectValid(e.Data, this))
                e.Effects = DragDropEffects.Link;
            else
                e.Effects = DragDropEffects.None;
            e.Handled = true;
            base.OnDragLeave(e);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            StoreData(e.Data);
            e.Handled = true;
            base.OnDrop(e);
        }

        /// <summary>
        /// Compares the exact runtime type, so a node of a subclass rejects drops. Any data that
        /// can be converted to a file list counts.
        /// </summary>
        bool IsDragObjectValid(IDataObject dragobject, TreeViewItem node)
        {
            if (dragobject.GetDataPresent(System.Windows.DataFormats.FileDrop, true) && node.GetType() == typeof(CmpTreeViewItemVirtual))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Creates one new instance for each dropped path. An instance that is not a DocumentClass
        /// is still added to the view, but gets no path.
        /// </summary>
        void StoreData(IDataObject dropobject)
        {
            if (dropobject.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                string[] folderpaths = dropobject.GetData(System.Windows.DataFormats.FileDrop, true) as string[];
                foreach (string p in folderpaths)
                {
                    DocumentClass newdoc = AddNewToView(CYVIVEXObject, CYVIVEXObject.TargetMetaClass()) as DocumentClass;
                    if (newdoc != null)
                    {
                        newdoc.FullPath = p;
                    }
                }
            }
        }
        #endregion

        protected override void BuildContextMenu()
        {
            base.BuildContextMenu();
            // The New item is built once and reused, so its header shows the target meta class as
            // it was at the first right click.
            if (m_mnuNew == null)
            {
                CmpMenuItem mnu = new CmpMenuItem();

                mnu.Header = "New [" + CYVIVEXObject.TargetMetaClass().ToString() + "]";
                mnu.UseObjectImage = true;
                mnu.ImageSource = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), ADDIMAGEURI));
                mnu.ViewItem = CYVIVEXObject;
                mnu.CYVIVEXObject = CYVIVEXObject.TargetMetaClass();
                mnu.Click += new RoutedEventHandler(mnuNew_Click);

                BuildDerivatesMenu(mnu, CYVIVEXObject.TargetMetaClass());
                m_mnuNew = mnu;

            }
            // Added after the base has cleared the menu, so it appears once per opening.
            m_contextMenu.Items.Add(m_mnuNew);

        }
        /// <summary>
        /// Recursive: each derived class gets an item nested under its parent's item, and every
        /// item shares the root's ViewItem.
        /// </summary>
        private void BuildDerivatesMenu(CmpMenuItem root, MetaClass mc)
        {

            foreach (MetaClass d in mc.Derivates())
            {

                CmpMenuItem metamnu = new CmpMenuItem();
                metamnu.Header = "New [" + d.ToString() + "]";
                metamnu.UseObjectImage = true;
                metamnu.ImageSource = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), ADDIMAGEURI));
                metamnu.CYVIVEXObject = d;
                metamnu.ViewItem = root.ViewItem;
                root.Items.Add(metamnu);
                BuildDerivatesMenu(metamnu, d);
            }

        }
        /// <summary>
        /// Only the root item has this handler; clicks on nested items bubble up to it, so e.Source
        /// identifies the item that was clicked, not the sender.
        /// </summary>
        void mnuNew_Click(object sender, RoutedEventArgs e)
        {
            CmpMenuItem mnu = e.Source as CmpMenuItem;
            if (mnu != null)
                AddNewToView(mnu.ViewItem, mnu.CYVIVEXObject as MetaClass);
        }

    }
}
