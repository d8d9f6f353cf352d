/*
 * Supplies menu items that show an icon for a model object, and a tree node that opens, describes
 * and builds context menus for one object. On initialization the node queues a tooltip build, and
 * a context-menu request queues a menu build. Both hop through the thread pool and then run back
 * on the dispatcher at Send priority, so the UI work happens on the UI thread. The menu build adds
 * the inherited menu, a cached "New..." submenu made from the view's child items and their derived
 * meta classes, and two clipboard entries.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using System.Diagnostics;
using CYVIVEX.Kernel;
using CYVIVEX.Document;
using System.Activities.Tracking;
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.UIBase;
using CYVIVEX.Kernel.Classification;
using System.Threading;
using System.IO;
using System.Windows.Media.Imaging;

using System.Windows.Controls;
using System.Windows.Input;


namespace CYVIVEX.WPF.Controls
{
    /// <summary>
    /// Menu item with a 16x16 image slot as its icon, carrying the model object and view item it
    /// acts on.
    /// </summary>
    internal class CmpMenuItem: MenuItem
    {
        private const string DEFAULTIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/Fentalin_small_icon_32px.png";
        private Image m_image = null;
        private bool m_UseDefaultImage = false;

        internal CmpMenuItem()
        {
            m_image = new Image();
            m_image.Width = 16;
            m_image.Height = 16;
            this.Icon = m_image;
        }

        /// <summary>
        /// Object whose icon SetMenuImage uses; for "New" entries it is the MetaClass to create.
        /// </summary>
        internal BaseClass CYVIVEXObject { get; set; }

        internal VirtualViewItem ViewItem { get; set; }

        internal System.Windows.Media.ImageSource ImageSource
        {
            get
            {
                return m_image.Source;
            }
            set
            {
                m_image.Source = value;
            }
        }

        /// <summary>
        /// The getter returns the stored flag. Setting true refreshes the image from CYVIVEXObject
        /// at once; setting false leaves the current image alone.
        /// </summary>
        internal virtual bool UseObjectImage
        {
            get
            {
                return m_UseDefaultImage;
            }
            set
            {
                m_UseDefaultImage = value;
                if (m_UseDefaultImage)
                    this.SetMenuImage();
            }
        }

        /// <summary>
        /// Uses the object's icon, converted from System.Drawing, when one is present. Otherwise it
        /// uses the embedded default image resolved against this element's base URI. Does nothing
        /// unless UseObjectImage is true.
        /// </summary>
        protected virtual void SetMenuImage()
        {
            if (this.UseObjectImage)
            {
                if (this.CYVIVEXObject!=null && (this.CYVIVEXObject.DisplayData!=null))
                {
                    System.Drawing.Image img = this.CYVIVEXObject.DisplayData.IconImage();
                    if (img != null)
                        this.ImageSource = WPFFunctions.WFormsImageToWPFImage(img).Source;
                    else
                        this.ImageSource = new BitmapImage(new Uri(System.Windows.Navigation.BaseUriHelper.GetBaseUri(this), DEFAULTIMAGEURI));
                }
                else
                   this.ImageSource = new BitmapImage(new Uri(System.Windows.Navigation.BaseUriHelper.GetBaseUri(this), DEFAULTIMAGEURI));
            }
        }
    }
    /// <summary>
    /// Tree node for one model object, adding double-click opening, a UID tooltip and an extended
    /// context menu to CmpTreeViewItem.
    /// </summary>
    internal class CmpTreeViewItemChild : CmpTreeViewItem
    {
        /// <summary>
        /// Cache for the "New..." submenu. Once built it is reused, so later changes to the view's
        /// child items are not picked up.
        /// </summary>
        protected CmpMenuItem m_mnuNew = null;
        internal CmpTreeViewItemChild()
        {
            this.MouseDoubleClick += new MouseButtonEventHandler(CmpTreeViewItemChild_MouseDoubleClick);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the double-click handler is attached in both
        /// cases.
        /// </summary>
        internal CmpTreeViewItemChild(BaseClass obj)
            : this()
        {
            this.CYVIVEXObject = obj;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // The tooltip is built later; MakeToolTip marshals back to the dispatcher before
            // touching the element.
            ThreadPool.QueueUserWorkItem(new WaitCallback(MakeToolTip));
        }

        protected override void BuildContextMenu()
        {
            // Replaces the base behaviour with a queued MakeContextMenu, which calls the base menu
            // builder itself on the UI thread and then opens the menu.
            ThreadPool.QueueUserWorkItem(new WaitCallback(MakeContextMenu));
        }

        private CmpMenuItem BuildNewMenu()
        {
            if (m_mnuNew == null)
            {
                CmpMenuItem mnuCreate = new CmpMenuItem
                {
                    Header = CYVIVEX.UIBase.Resources.strings.New + "...",
                    ImageSource = new BitmapImage(new Uri(System.Windows.Navigation.BaseUriHelper.GetBaseUri(this), ADDIMAGEURI))
                };
                // Makes one entry per child view item of this object that names a target meta
                // class; items without one are skipped.
                CYVIVEXClassList<VirtualViewItem> vci = this.View.ChildItems((ContentClass)this.CYVIVEXObject, false);
                foreach (VirtualViewItem viewItem in vci)
                {
                    if (viewItem.TargetMetaClass() != null)
                    {

                        // Initializers run in order. Setting UseObjectImage before CYVIVEXObject
                        // loads the default image, and the add image assigned next is what stays
                        // shown.
                        CmpMenuItem mnuNew = new CmpMenuItem
                        {
                            Header = "[" + viewItem.TargetMetaClass().ToString() + "] in [" + viewItem.ToString() + "]",
                            UseObjectImage = true,
                            ImageSource = new BitmapImage(new Uri(ADDIMAGEURI, UriKind.Relative)),
                            CYVIVEXObject = viewItem.TargetMetaClass(),
                            ViewItem = viewItem
                        };
                        mnuCreate.Items.Add(mnuNew);
                        // Only first-level entries get the handler. Click is a bubbling routed
                        // event, so clicks on nested derived-class entries also arrive here with
                        // e.Source set to that entry.
                        mnuNew.Click += new RoutedEventHandler(mnuNew_Click);
                        BuildDerivatesMenu(mnuNew, viewItem.TargetMetaClass());
                    }
                }
                m_mnuNew = mnuCreate;
                return mnuCreate;
            }
            else
                return m_mnuNew; 
        }

        /// <summary>
        /// Adds one entry per derived meta class and recurses, so a chain A, B derived from A, C
        /// derived from B becomes A &gt; B &gt; C. Each level copies the root's ViewItem, so every
        /// entry creates into the same view item.
        /// </summary>
        private void BuildDerivatesMenu(CmpMenuItem root, MetaClass mc)
        {
            foreach (MetaClass derivedmc in mc.Derivates())
            {
                CmpMenuItem mnu = new CmpMenuItem
                {
                    Header = "[" + derivedmc.ToString() + "]",
                    UseObjectImage = true,
                    ImageSource = new BitmapImage(new Uri(System.Windows.Navigation.BaseUriHelper.GetBaseUri(this), ADDIMAGEURI)),
                    CYVIVEXObject = derivedmc,
                    ViewItem = root.ViewItem
                };
                root.Items.Add(mnu);
                BuildDerivatesMenu(mnu, derivedmc);
            }
        }
        void mnuNew_Click(object sender, RoutedEventArgs e)
        {
            // Reads e.Source rather than sender, because sender is the first-level entry that owns
            // the handler.
            CmpMenuItem mnu = e.Source as CmpMenuItem;
            if (mnu != null)
                this.AddNewToView(mnu.ViewItem, mnu.CYVIVEXObject as MetaClass);
        }

        private void CmpTreeViewItemChild_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only the selected node acts on the double-click, and it then marks the event
            // handled.
            if (sender is TreeViewItem && (sender as TreeViewItem).IsSelected)
            {
                e.Handled = true;
                // Objects whose meta class implements the text document classification are written
                // to a temp file instead of going through the document helpers.
                if (this.CYVIVEXObject != null && this.CYVIVEXObject.MetaClass != null && this.CYVIVEXObject.MetaClass.ImplementsInterface(new TextDocumentClassification(this.CYVIVEXObject.Environment)))
                {
                    string filecontent = null;
                    string filetype = null;
                    if (this.CYVIVEXObject.TryGetValue<string>(TextDocumentClassification.TEXTCONTENT_PROPERTY_NAME, out filecontent) &&
                        this.CYVIVEXObject.TryGetValue<string>(FileDocumentClassification.FILETYPE_PROPERTY_NAME, out filetype))
                    {
                        // The stored file type may carry a wildcard prefix, so "*.csv" becomes
                        // "csv". Types with invalid file name characters or an executable
                        // extension fall back to "txt".
                        string ext = filetype.TrimStart('*', '.');
                        if (ext.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || IsExecutableExtension(ext))
                            ext = "txt";
                        // A fresh GUID name gives each opening its own file. Process.Start then
                        // opens it with the program registered for the extension.
                        String temppath = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + "." + ext;
                        File.WriteAllText(temppath, filecontent);
                        System.Diagnostics.Process.Start(temppath);
                    }
                }
                else
                {
                    if (this.CYVIVEXObject is DocumentClass)
                    {
                        UIFunctions.OpenFileDocument(this.CYVIVEXObject as DocumentClass);
                    }

                    if (this.CYVIVEXObject is ReportDocument)
                    {
                        UIFunctions.OpenReportDocument(this.CYVIVEXObject as ReportDocument);
                    }
                }
            }
        }

        /// <summary>
        /// Reduces ext to its last dot-separated segment after trimming trailing dots and spaces.
        /// It then compares that segment, ignoring case, with a fixed list plus each PATHEXT entry
        /// stripped of its leading dot. Example: "tar.EXE. " becomes "tar.EXE", then "EXE", which
        /// matches, so the caller uses "txt".
        /// </summary>
        private static bool IsExecutableExtension(string ext)
        {
            string last = ext.TrimEnd('.', ' ');
            last = last.Substring(last.LastIndexOf('.') + 1).Trim();
            string[] known = { "EXE", "COM", "BAT", "CMD", "SCR", "PIF", "VBS", "VBE", "JS", "JSE", "WSF", "WSH", "WSC", "MSC", "MSI", "MSP", "PS1", "PSM1", "HTA", "LNK", "REG", "CPL", "JAR", "URL", "SCF", "INF", "APPLICATION", "GADGET", "DLL" };
            string pathext = Environment.GetEnvironmentVariable("PATHEXT") ?? string.Empty;
            return known.Concat(pathext.Split(';').Select(p => p.Trim().TrimStart('.')))
                .Any(k => k.Length > 0 && string.Equals(k, last, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The tooltip shows the meta class's namespace, name, optional description and UID, then
        /// the object's UID. Null-conditionals leave missing parts blank.
        /// </summary>
        private void MakeToolTip(object item)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ThreadStart(() =>
            {
                StringBuilder sb = new StringBuilder();
                // {{ and }} in the format string produce literal braces around the UID.
                sb.AppendLine(string.Format("MetaClass = {0}.{1} {2} {{{3}}}", this.CYVIVEXObject?.MetaClass?.Namespace, this.CYVIVEXObject?.MetaClass?.Name, !string.IsNullOrEmpty(this.CYVIVEXObject?.MetaClass?.Description) ? " (" + this.CYVIVEXObject?.MetaClass?.Description + ")":"", this.CYVIVEXObject?.MetaClass?.UID));
                sb.Append(string.Format("UID {{{0}}}", this.CYVIVEXObject?.UID));
                this.ToolTip = sb.ToString();
            }));
        }

        /// <summary>
        /// Runs on a pool thread only to post the real work. Everything inside the lambda runs on
        /// the UI thread because it reads and changes WPF elements.
        /// </summary>
        private void MakeContextMenu(object item)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ThreadStart(() =>
            {
                // The base builder runs first, so the entries below come after whatever it adds.
                base.BuildContextMenu();
                CmpMenuItem mnuCreate = this.BuildNewMenu();
                if (mnuCreate != null)
                {
                    this.m_contextMenu?.Items?.Add(mnuCreate);
                }

                this.m_contextMenu.Items.Add(new Separator());
                CmpMenuItem mnuCopyUID = new CmpMenuItem
                {
                    Header = CYVIVEX.UIBase.Resources.strings.Copy + " UID",
                    ToolTip = new ToolTip() { Content = "{" + this.CYVIVEXObject?.UID + "}" },
                    ImageSource = new BitmapImage(new Uri(System.Windows.Navigation.BaseUriHelper.GetBaseUri(this), COPYIMAGEURI))
                };
                // The UID is read when the item is clicked, not when the menu is built.
                mnuCopyUID.Click += new RoutedEventHandler((sender, e) =>
                {
                    Clipboard.SetText(this.CYVIVEXObject?.UID.ToString());
                });

                this.m_contextMenu.Items.Add(mnuCopyUID);

                CmpMenuItem mnuCopyMetaUID = new CmpMenuItem
                {
                    Header = CYVIVEX.UIBase.Resources.strings.Copy + " MetaUID",
                    ToolTip = new ToolTip() { Content = (this.CYVIVEXObject?.MetaClass?.Name != null ? this.CYVIVEXObject?.MetaClass?.Name + " " :"")  +  (this.CYVIVEXObject?.MetaClass?.Description != null ? this.CYVIVEXObject?.MetaClass?.Description + " ": "") + "{" + this.CYVIVEXObject?.MetaClass?.UID + "}" },
                    ImageSource = new BitmapImage(new Uri(System.Windows.Navigation.BaseUriHelper.GetBaseUri(this), COPYIMAGEURI))
                };
                mnuCopyMetaUID.Click += new RoutedEventHandler((sender, e) =>
                {
                    Clipboard.SetText(this.CYVIVEXObject?.MetaClass?.UID.ToString());
                });

                this.m_contextMenu.Items.Add(mnuCopyMetaUID);

                // Clears any override cursor before the menu is opened programmatically.
                Mouse.OverrideCursor = null;
                this.m_contextMenu.IsOpen = true;
            }));
        }
    }
}
