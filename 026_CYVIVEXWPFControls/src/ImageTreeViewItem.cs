/*
 * Tree node whose header is a thin gray bordered box holding a 16x16 image followed by a vertical
 * stack for text lines. Derived nodes fill the header through the protected panel properties and
 * set the icon through ImageSource.
 */
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Document;
using System.Activities.Tracking;
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.UIBase;
using CYVIVEX.Kernel.Classification;

using System.Windows.Controls;
using System.Windows.Media;

namespace CYVIVEX.WPF.Controls
{
    public class ImageTreeViewItem : TreeViewItem
    {
        protected Image m_image = null;
        private StackPanel m_stackPanelHeader = null;
        private StackPanel m_stackPanelTextBlocks = null;

        public ImageTreeViewItem()
        {
            this.CreateTreeViewItemTemplate();
        }

        public ImageSource ImageSource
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
        /// Setting these properties only replaces the stored reference; the panel already placed in
        /// the header stays where it is.
        /// </summary>
        protected StackPanel StackPanelHeader
        {
            get
            {
                return m_stackPanelHeader;
            }
            set
            {
                m_stackPanelHeader = value;
            }
        }

        protected StackPanel StackPanelTextBlocks
        {
            get
            {
                return m_stackPanelTextBlocks;
            }
            set
            {
                m_stackPanelTextBlocks = value;
            }
        }


        private void CreateTreeViewItemTemplate()
        {
            // The negative margin pulls the border out by one unit on each side, and MinWidth 150
            // gives short headers a common width.
            Border brdHeader = new Border
            {
                BorderThickness = new Thickness(0.3),
                BorderBrush = System.Windows.Media.Brushes.Gray,
                Padding = new Thickness(5, 1, 5, 1),
                MinWidth = 150,
                Margin = new System.Windows.Thickness(-1)
            };
            m_stackPanelHeader = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Margin = new System.Windows.Thickness(1, 2, 1, 2)
            };
            brdHeader.Child = m_stackPanelHeader;
            // The whole border becomes the Header, so header text must be added as children of the
            // text panel rather than assigned to Header.
            this.Header = brdHeader;
            this.Padding = new System.Windows.Thickness(0);
            this.Margin = new System.Windows.Thickness(2);

            m_image = new Image
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                Width = 16,
                Height = 16,
                Margin = new System.Windows.Thickness(6, 0, 4, 0)
            };
            m_stackPanelHeader.Children.Add(m_image);
            // Text lines stack vertically to the right of the image, since both sit in the
            // horizontal header panel.
            m_stackPanelTextBlocks = new StackPanel
            {
                Orientation = Orientation.Vertical
            };
            m_stackPanelHeader.Children.Add(m_stackPanelTextBlocks);
        }
    }
}
