/*
 * Abstract tree node that shows a BaseClass object as one or more text lines with an icon, lazily
 * loaded children and a right-click menu for saving and deleting. A placeholder child is added at
 * construction so the node can be expanded. Expanding removes the placeholder and marks the node
 * loaded, and subclasses supply the real children. Setting CYVIVEXObject moves the ObjectChanged
 * subscription to the new object and redraws the text and image. AddNewToView creates an instance
 * of a meta class, adds it to a virtual view item and appends a selected child node for it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Controls;
using System.Windows.Input;

using CYVIVEX.Kernel;
using CYVIVEX.WPF.Controls.Controls;
using CYVIVEX.UIBase;
using CYVIVEX.UIBase.Resources;
using CYVIVEX.Content;

namespace CYVIVEX.WPF.Controls
{
    abstract class CmpTreeViewItem : ImageTreeViewItem
    {
        private BaseClass m_Object;
        private bool m_IsLoaded = false;
        private View m_View;
        private CmpTreeViewItemDummy m_Dummy;
        private bool m_UseDefaultImage = false;
        /// <summary>
        /// The image paths are relative and are resolved against BaseUriHelper.GetBaseUri(this)
        /// where they are used.
        /// </summary>
        protected const string DEFAULTIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/Fentalin_small_icon_32px.png";
        protected const string SAVEIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/saveHS.png";
        protected const string DELETEIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/DeleteHS.png";
        protected const string ADDIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/add.png";
        protected const string COPYIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/copy.png";
        private double m_defaultFontSize = 10;

        protected volatile System.Windows.Controls.ContextMenu m_contextMenu = null;
        /// <summary>
        /// The Save and Delete items are cached so each gets its Click handler only once, however
        /// often the menu is rebuilt.
        /// </summary>
        private volatile CmpMenuItem m_mnuSave = null;
        private volatile CmpMenuItem m_mnuDelete = null;
        protected volatile ImageSource m_imgSrcAdd = null;


        protected TreeViewItem m_selectedTvItem = null;
        public void UpdateNode()
        {
            SetNodeText();
        }

        internal CmpTreeViewItem()
        {
            m_contextMenu = new ContextMenu();
            m_defaultFontSize = FontSize;
            MouseDown += new MouseButtonEventHandler(CmpTreeViewItem_MouseDown);
            AddDummy();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the menu and the placeholder exist before the
        /// object is assigned.
        /// </summary>
        internal CmpTreeViewItem(BaseClass obj)
            : this()
        {
            m_defaultFontSize = FontSize;
            CYVIVEXObject = obj;
        }

        internal BaseClass CYVIVEXObject
        {
            get { return m_Object; }
            // The value must not be null, because SetNodeText, SetNodeImage and the subscription
            // all dereference it. Removing a fresh delegate works because delegates compare equal
            // by target and method.
            set
            {
                if (m_Object != null)
                    m_Object.ObjectChanged -= new BaseClass.BaseClassEventHandler(m_Object_ObjectChanged);
                m_Object = value;
                SetNodeText();
                SetNodeImage();
                m_Object.ObjectChanged += new BaseClass.BaseClassEventHandler(m_Object_ObjectChanged);
            }
        }

        void m_Object_ObjectChanged(BaseClass sender)
        {
            SetNodeText();
        }

        /// <summary>
        /// Adds one TextBlock for each display string. The first line uses the full font size with
        /// a left margin of 5. Later lines are 2 points smaller with a margin of 10. A single
        /// string is centred. Text is bold while the object is unsaved and struck through once it
        /// is deleted.
        /// </summary>
        private void SetNodeText()
        {
            StackPanelTextBlocks.Children.Clear();
            bool first = true;
            double fontsize = FontSize;
            bool center = CYVIVEXObject.DisplayStrings.Length == 1;
            foreach (string ds in CYVIVEXObject.DisplayStrings)
            {

                // Keeps non-blank strings and the exact empty string, which is shown as "?". Null
                // and whitespace-only strings such as "  " are skipped.
                if (!String.IsNullOrWhiteSpace(ds) || ds == "")
                {
                    StackPanelTextBlocks.Children.Add(new TextBlock()

                        {
                            Text = ds == "" ? "?" : ds,
                            TextAlignment = center ? TextAlignment.Center : TextAlignment.Left,
                            FontWeight = CYVIVEXObject.IsSaved() ? FontWeights.Regular : FontWeights.Bold,
                            TextDecorations = CYVIVEXObject.IsDeleted ? TextDecorations.Strikethrough : null,
                            FontSize = first ? fontsize : fontsize - 2,
                            Margin = new Thickness(first ? 5 : 10, 2, 0, 1)
                        }); 
           
                }
                // Cleared even when the string was skipped, so for ["  ", "Name"] the text "Name"
                // is drawn 2 points smaller with margin 10.
                first = false;

            }

        }

        /// <summary>
        /// Acts only while UseObjectImage is true. It falls back to the default icon when the
        /// object has no DisplayData or no icon image.
        /// </summary>
        protected virtual void SetNodeImage()
        {
            if (UseObjectImage)
            {
                if (CYVIVEXObject.DisplayData != null)
                {
                    System.Drawing.Image image = CYVIVEXObject.DisplayData.IconImage();

                    if (image != null)
                        ImageSource = (WPFFunctions.WFormsImageToWPFImage(image)).Source;
                    else
                        ImageSource = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), DEFAULTIMAGEURI));
                }
                else
                    ImageSource = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), DEFAULTIMAGEURI));

            }
        }
        internal View View
        {
            get { return m_View; }
            set { m_View = value; }
        }
        /// <summary>
        /// Set to true after expansion; a successful save of a child resets it to false on this
        /// node.
        /// </summary>
        internal virtual bool IsLoaded
        {
            get { return m_IsLoaded; }
            set { m_IsLoaded = value; }
        }
        internal virtual bool UseObjectImage
        {
            get { return m_UseDefaultImage; }
            // Setting true redraws the image at once; setting false keeps whatever image is
            // already shown.
            set
            {
                m_UseDefaultImage = value;
                if (m_UseDefaultImage)
                    SetNodeImage();
            }
        }
        private void AddDummy()
        {
            // Idempotent: at most one placeholder is added.
            if (m_Dummy == null)
            {
                m_Dummy = new CmpTreeViewItemDummy();
                this.Items.Add(m_Dummy);
            }
        }
        private void KillDummy()
        {
            if (m_Dummy != null)
            {
                this.Items.Remove(m_Dummy);
                m_Dummy = null;
            }
        }

        protected override void OnExpanded(RoutedEventArgs e)
        {
            // The placeholder goes before the base handler runs, so expansion logic sees an empty
            // item list.
            KillDummy();
            base.OnExpanded(e);
            IsLoaded = true;
        }

        private void CmpTreeViewItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a right click selects the node, shows the wait cursor and rebuilds the menu;
            // other buttons pass through.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
                this.IsSelected = true;
                Mouse.OverrideCursor = Cursors.Wait;
                BuildContextMenu();
            }
        }

        protected virtual void BuildContextMenu()
        {

            // Rebuilt on every open, so Save and Delete appear only if they are allowed at that
            // moment. IsEnabled is set once, when an item is first created.
            m_contextMenu.Items.Clear();

            if (CYVIVEXObject.SaveAllowed())
            {
                if (m_mnuSave == null)
                {
                    CmpMenuItem mnu = new CmpMenuItem();
                    mnu.IsEnabled = CYVIVEXObject.SaveAllowed();
                    mnu.Header = strings.Save;
                    mnu.ImageSource = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), SAVEIMAGEURI));
                    m_contextMenu.Items.Add(mnu);
                    mnu.Click += new RoutedEventHandler(mnuSave_Click);
                    m_mnuSave = mnu;
                }
                // A newly created Save item was already added above, so this check keeps it from
                // appearing twice.
                if (!m_contextMenu.Items.Contains(m_mnuSave))
                    m_contextMenu.Items.Add(m_mnuSave);
            }
            if (CYVIVEXObject.DeleteAllowed())
            {

                if (m_mnuDelete == null)
                {
                    CmpMenuItem mnu = new CmpMenuItem();
                    mnu.IsEnabled = CYVIVEXObject.DeleteAllowed();
                    mnu.Header = strings.Remove;
                    mnu.ImageSource = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), DELETEIMAGEURI));
                    mnu.Click += new RoutedEventHandler(mnuDelete_Click);
                    m_mnuDelete = mnu;
                }
                if (!m_contextMenu.Items.Contains(m_mnuDelete))
                    m_contextMenu.Items.Add(m_mnuDelete);
            }
        }
        void mnuSave_Click(object sender, RoutedEventArgs e)
        {
            // On success the parent node is marked unloaded; the node text is redrawn whether or
            // not the save succeeded.
            if (CYVIVEXObject.ShallowSave())
            {
                this.FontWeight = FontWeights.Regular;
                CmpTreeViewItem p = this.Parent as CmpTreeViewItem;
                if (p != null)
                    p.IsLoaded = false;

            }

            UpdateNode();
        }
        void mnuDelete_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation first; Cancel leaves the object untouched, though the text is
            // still redrawn.
            string message = string.Format(CYVIVEX.UIBase.Resources.strings.DoYouReallyWantToDelete1, CYVIVEXObject.Description);
            MessageBoxResult res = MessageBox.Show(message, CYVIVEX.UIBase.Resources.strings.DeleteCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (res == MessageBoxResult.OK)
            {
                if (CYVIVEXObject.ShallowDelete())
                {
                    if (StackPanelTextBlocks.Children.Count > 0 && StackPanelTextBlocks.Children[0] is TextBlock)
                    {
                        (StackPanelTextBlocks.Children[0] as TextBlock).TextDecorations = TextDecorations.Strikethrough;
                    }
                }
            }

            UpdateNode();
        }

        /// <summary>
        /// Returns null when no instance is created. The cast throws if the instance is not a
        /// ContentClass. The new node's text is replaced by a single line from instance.ToString().
        /// </summary>
        protected virtual ContentClass AddNewToView(VirtualViewItem viewitem, MetaClass mc)
        {
            ContentClass instance = (ContentClass)mc.CreateNewInstance();

            if (instance != null)
            {
                viewitem.AddElement(instance);

                CmpTreeViewItemChild newcmpnode = new CmpTreeViewItemChild(instance);
                newcmpnode.UseObjectImage = true;
                newcmpnode.View = View;
                newcmpnode.IsSelected = true;
                newcmpnode.StackPanelTextBlocks.Children.Clear();
                newcmpnode.StackPanelTextBlocks.Children.Add(new TextBlock() { Text = instance.ToString() });
                this.Items.Add(newcmpnode);
            }
            return instance;

        }
        

    }
}
