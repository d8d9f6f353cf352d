/*
 * Flat toolbar button laid out as a horizontal panel. The panel holds a 16x16 image and, only
 * while Text is non-empty, a text block. The button drops to half opacity whenever IsEnabled turns
 * false.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.WPF.Controls
{
    public class ImageToolbarButton : Button
    {
        private StackPanel m_stackPanel = null;
        private Image m_image = null;
        private TextBlock m_textBlock = null;

        public ImageToolbarButton(bool noBorder = true)
        {
            this.CreateButtonTemplate(noBorder);
        }

        /// <summary>
        /// Background and border thickness are cleared in every case; noBorder also makes the
        /// border brush transparent. The text block is created here but not added, so a new button
        /// shows only its image.
        /// </summary>
        private void CreateButtonTemplate(bool noBorder = true)
        {
            m_stackPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal
            };
            if (noBorder)
            {
                this.BorderBrush = System.Windows.Media.Brushes.Transparent;
            }
            this.Background = System.Windows.Media.Brushes.Transparent;
            this.BorderThickness = new System.Windows.Thickness(0);
            this.Margin = new System.Windows.Thickness(2, 0, 2, 0);
            // Negative vertical padding trims one unit above and below the content.
            this.Padding = new System.Windows.Thickness(0, -1, 0, -1);
            this.Content = m_stackPanel;
            m_image = new Image();
            m_image.Height = m_image.Width = 16;
            m_image.Margin = new System.Windows.Thickness(1, 1, 2, 1);
            m_stackPanel.Children.Add(m_image);
            m_textBlock = new TextBlock
            {
                Margin = new System.Windows.Thickness(2),
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };
        }

        override protected void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Watching IsEnabled here dims a disabled button to 0.5 opacity and restores 1 when it
            // is enabled again.
            if (e.Property.Name == "IsEnabled")
            {
                SetEnabled((bool)e.NewValue);
            }
        }

        private void SetEnabled(bool isEnabled)
        {
            this.Opacity = isEnabled ? 1 : 0.5;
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

        public string Text
        {
            get
            {
                return m_textBlock.Text;
            }
            set
            {
                m_textBlock.Text = value;

                // Null or empty text removes the text block, so an image-only button keeps no
                // empty margin. The Contains checks stop repeated assignments from adding the
                // block twice, which WPF would reject.
                if (Text == null || Text == "")
                {
                    if (m_stackPanel.Children.Contains(m_textBlock))
                    {
                        m_stackPanel.Children.Remove(m_textBlock);
                    }
                }
                else
                {
                    if (!m_stackPanel.Children.Contains(m_textBlock))
                    {
                        m_stackPanel.Children.Add(m_textBlock);
                    }
                }
            }
        }

        /// <summary>
        /// Exposed for styling even while the block is not in the panel.
        /// </summary>
        public TextBlock TextBlock
        {
            get
            {
                return m_textBlock;
            }
        }
    }
}
