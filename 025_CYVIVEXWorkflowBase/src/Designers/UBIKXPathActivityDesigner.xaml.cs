/*
 * Designer code-behind that lets a user load a sample XML file, or a CSV file converted to XML,
 * and test an XPath expression against it. btnLoadXml_Click loads the file into the xmlDP data
 * provider and keeps a navigator in m_nav. For CSV it first asks for separator and header options
 * through the modal window built by showCSVOptions. Each edit of the XPath text box calls
 * evaluateXPathTextBox, which replaces the background worker and starts it. worker_DoWork waits,
 * then selects nodes, and worker_RunWorkerCompleted shows the match count or an error image in the
 * result label. The Loaded handlers must run first to capture the controls.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Activities.Presentation;
using System.ComponentModel;
using System.Xml.XPath;
using System.Xml;
using Microsoft.Win32;
using System.IO;

namespace CYVIVEX.WorkflowBase.Designers {
    /// <summary>
    /// Interaction logic for UBIKXPathActivityDesigner.xaml
    /// </summary>
    public partial class UBIKXPathActivityDesigner {

        /// <summary>
        /// Relative pack URIs to images in another assembly; the hourglass marks a pending query
        /// and the error image a failed one.
        /// </summary>
        private const string HOURGLASSIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/hourglass.png";
        private const string PROPERTYVALUEERRORURI = "/CYVIVEX.WPF.Controls;component/Images/PropertyValueError.png";
        /// <summary>
        /// Unlike the two above, this is resolved against the designer's base URI in the
        /// constructor, and the image becomes the CSV dialog's window icon.
        /// </summary>
        private const string CSVICONURI = "/CYVIVEX.Workflow;component/Images/CSVFileHS.png";
        /// <summary>
        /// Filled with the field count of the first line, then the line count minus one when the
        /// first line is a header.
        /// </summary>
        private const string ROWCOLINFO = "{0} Column(s), {1} Row(s)";

        // BackgroundWorker
        private volatile XPathNavigator m_nav = null;
        /// <summary>
        /// With m_nav above, these fields are shared between the UI thread and the worker thread.
        /// m_nav and m_xPathText are set before a run, and m_nodes and m_errorMessage are set by
        /// worker_DoWork and read when it completes.
        /// </summary>
        private volatile XPathNodeIterator m_nodes = null;
        private volatile string m_xPathText = "";
        private volatile string m_errorMessage = null;

        // DataBinding
        private System.Windows.Data.XmlDataProvider m_dp = null;
        /// <summary>
        /// Control references filled by the Loaded handlers at the end of the class; each stays
        /// null until its XAML element has loaded.
        /// </summary>
        private System.Windows.Controls.TreeView m_tv = null;
        private System.Windows.Controls.TextBox m_txt = null;
        private System.Windows.Controls.Label m_lbl = null;
        private System.Activities.Presentation.View.ExpressionTextBox m_xPath = null;

        // Images
        private System.Windows.Controls.Image m_hourglassImage = null;
        /// <summary>
        /// Built once in the constructor and swapped into the result label's Content as the query
        /// state changes.
        /// </summary>
        private System.Windows.Controls.Image m_xPathErrorImage = null;
        private System.Windows.Controls.Image m_csvIconImage = null;

        // BackgroundWorker
        private System.ComponentModel.BackgroundWorker m_worker = null;

        /// <summary>
        /// Builds the three images after InitializeComponent; Stretch.None keeps the hourglass and
        /// error images at their natural size.
        /// </summary>
        public UBIKXPathActivityDesigner() {
            InitializeComponent();

            m_hourglassImage = new System.Windows.Controls.Image() {
                Source = new BitmapImage(new Uri(HOURGLASSIMAGEURI, UriKind.Relative)),
                Stretch = System.Windows.Media.Stretch.None
            };
            m_xPathErrorImage = new System.Windows.Controls.Image() {
                Source = new BitmapImage(new Uri(PROPERTYVALUEERRORURI, UriKind.Relative)),
                Stretch = System.Windows.Media.Stretch.None,
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };
            m_csvIconImage = new System.Windows.Controls.Image() {
                Source = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), CSVICONURI))
            };
        }

        /// <summary>
        /// Loads the chosen file into the data provider. Any exception from the file read, the CSV
        /// conversion or the XML parsing is shown in a message box before the provider is touched,
        /// so the previous document stays in place.
        /// </summary>
        private void btnLoadXml_Click(object sender, RoutedEventArgs e) {
            try {
                OpenFileDialog openXML = new OpenFileDialog();
                openXML.DefaultExt = ".xml";
                openXML.Filter = "XML Documents (*.xml)|*.xml|CSV Files (*.csv)|*.csv|All Files (*.*)|*.*";

                if (openXML.ShowDialog() == true) {
                    string filename = openXML.FileName;
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities referenced
                    // by the file.
                    doc.XmlResolver = null;

                    // Only an .xml extension, in any letter case, is parsed as XML; every other
                    // file is treated as CSV, whatever filter was chosen.
                    if (string.Equals(System.IO.Path.GetExtension(filename), openXML.DefaultExt, StringComparison.OrdinalIgnoreCase)) {
                        doc.Load(filename);
                    } else {
                        string[] lines = File.ReadAllLines(filename);

                        if (lines.Length > 0) {
                            char separator;
                            bool firstRowAsHeader;
                            // The dialog starts with ';' as separator; when it is cancelled
                            // nothing is loaded into doc.
                            if (showCSVOptions(openXML.SafeFileName, lines, out separator, out firstRowAsHeader, ';')) {
                                // The second argument is the file name after the last backslash,
                                // encoded with XmlConvert.EncodeName so it forms a valid XML name;
                                // for example, "my data.csv" becomes "my_x0020_data.csv".
                                System.Xml.Linq.XElement root = Utilities.GetXElementFromCSV(filename, XmlConvert.EncodeName(filename.Substring(filename.LastIndexOf('\\') + 1)), "Row", "", separator, firstRowAsHeader, null, 100000);

                                // The XElement is read into the XmlDocument, so both file kinds
                                // reach the provider as an XmlDocument.
                                XmlReader reader = root.CreateReader();
                                doc.Load(reader);
                            }
                        } else {
                            MessageBox.Show("File is empty!");
                        }
                    }
                    // XmlDataProvider stellt View bereit
                    m_dp = (System.Windows.Data.XmlDataProvider)FindResource("xmlDP");
                    // Also reached after a cancelled CSV dialog or an empty file, in which case
                    // doc is an empty document.
                    m_dp.Document = doc;
                    // "*" selects the document's root element as the provider's starting result.
                    m_dp.XPath = "*";

                    // Navigator für Abfragen auf Source-Dokument
                    m_nav = m_dp.Document.CreateNavigator();

                    // Query ausführen falls bereits Texteingabe gemacht
                    this.evaluateXPathTextBox();
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows a modal window built in code for choosing the CSV separator and whether the first
        /// line is a header, and returns true only when Import is clicked. The out values are
        /// always written: first the defaults, then the final selections after the window closes,
        /// even on Cancel. Callers should therefore use them only when the result is true.
        /// </summary>
        private bool showCSVOptions(string fileName, string[] lines, out char separator, out bool useHeaderRow, char defaultSeparator = ';', bool defaultUseHeaderRow = true) {

            // Default-Rückgabewerte
            bool result = false;
            // Kept in step with the combo box and the custom text box by the handlers below. The
            // combo box always starts on Semicolon, which matches the ';' the caller passes.
            char selectedSeparator = defaultSeparator;
            // An empty array gives an empty sample line, which still splits into one field, so the
            // counts show 1 column and 0 rows.
            string sampleLine = (lines.Length > 0 ? lines[0] : "");

            separator = defaultSeparator;
            useHeaderRow = defaultUseHeaderRow;

            // Dialog aufbauen
            Window dialog = new Window() {

                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Padding = new Thickness(40, 10, 40, 10),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                ResizeMode = System.Windows.ResizeMode.NoResize,
                Icon = m_csvIconImage.Source,
                Title = "CSV Options"
            };

            System.Windows.Controls.StackPanel dialogContent = new System.Windows.Controls.StackPanel() {
                Orientation = System.Windows.Controls.Orientation.Vertical,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Margin = new System.Windows.Thickness(5)
            };
            System.Windows.Controls.GroupBox infoGroup = new System.Windows.Controls.GroupBox() {
                Header = fileName,
                Padding = new Thickness(10),
                Margin = new Thickness(10),
            };
            System.Windows.Controls.StackPanel infoPanel = new System.Windows.Controls.StackPanel() {
                Orientation = System.Windows.Controls.Orientation.Vertical,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Margin = new System.Windows.Thickness(5)
            };

            #region HeaderRow-Controls
            System.Windows.Controls.StackPanel optionPanel1 = new System.Windows.Controls.StackPanel() {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                Margin = new System.Windows.Thickness(5),
            };
            System.Windows.Controls.CheckBox cbUseHeaderRow = new System.Windows.Controls.CheckBox() {
                IsChecked = defaultUseHeaderRow,
                Content = "Use first Row as Header",
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Margin = new System.Windows.Thickness(5)
            };
            // The tooltip previews the first line, cut to 100 characters and followed by "...",
            // then the second line if there is one and three dotted lines. With the header option
            // on, a dashed rule separates the two lines. For example, a 250-character first line
            // shows only its first 100 characters.
            if (cbUseHeaderRow.IsChecked.Value) {
                cbUseHeaderRow.ToolTip = (sampleLine.Length < 100 ? sampleLine + "..." + (lines.Length > 1 ? "\r\n-----------\r\n" + lines[1] + "\r\n.\r\n.\r\n." : "") : sampleLine.Substring(0, 100) + "..." + (lines.Length > 1 ? "\r\n----------\r\n" + lines[1] + "\r\n.\r\n.\r\n." : ""));
            } else {
                cbUseHeaderRow.ToolTip = (sampleLine.Length < 100 ? sampleLine + "..." + (lines.Length > 1 ? "\r\n" + lines[1] + "\r\n.\r\n.\r\n." : "") : sampleLine.Substring(0, 100) + "..." + (lines.Length > 1 ? "\r\n\r\n" + lines[1] + "\r\n.\r\n.\r\n." : ""));
            }
            #endregion HeaderRow-Controls

            #region CustomSeparator-Controls
            System.Windows.Controls.StackPanel optionPanel2 = new System.Windows.Controls.StackPanel() {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                Margin = new System.Windows.Thickness(5)
            };
            System.Windows.Controls.Label separatorLabel = new System.Windows.Controls.Label() {
                Content = "CSV Separator",
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Margin = new System.Windows.Thickness(5)
            };
            System.Windows.Controls.ComboBox cbSeparator = new System.Windows.Controls.ComboBox() {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Width = 150,
                Margin = new System.Windows.Thickness(5),
                IsEditable = false
            };
            cbSeparator.Items.Add("Semicolon [;]");
            cbSeparator.Items.Add("Comma [,]");
            cbSeparator.Items.Add("Tab [<TAB>]");
            cbSeparator.Items.Add("Space [<SPC>]");
            cbSeparator.Items.Add("<Custom>");
            // Items are indexed 0 to 4, and the SelectionChanged switch maps those indices to
            // characters, so reordering the items means updating that switch.
            cbSeparator.SelectedIndex = 0;

            // Hidden until <Custom> is chosen. It starts with the default separator, and MaxLength
            // 1 limits the custom separator to one character.
            System.Windows.Controls.TextBox tbSeparator = new System.Windows.Controls.TextBox() {
                Text = defaultSeparator.ToString(),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Width = 20,
                Margin = new System.Windows.Thickness(5),
                MaxLength = 1,
                Visibility = System.Windows.Visibility.Hidden,
                FontWeight = FontWeights.Bold,
                TextAlignment = TextAlignment.Center
            };
            #endregion CustomSeparator-Controls

            #region RowInfo-Controls
            // The column count splits only the first line on the separator, with no quote
            // handling. For example, "a;b;c" in a 10-line file with the header option on shows "3
            // Column(s), 9 Row(s)".
            System.Windows.Controls.Label lblColumnCount = new System.Windows.Controls.Label() {
                Content = string.Format(ROWCOLINFO, sampleLine.Split(selectedSeparator).Length, (lines.Length - (cbUseHeaderRow.IsChecked.Value ? 1 : 0))),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Margin = new System.Windows.Thickness(5),
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left
            };
            #endregion RowInfo-Controls

            #region ButtonPanel
            System.Windows.Controls.StackPanel bottomPanel = new System.Windows.Controls.StackPanel() {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Margin = new System.Windows.Thickness(5)
            };
            System.Windows.Controls.Button btnCancel = new System.Windows.Controls.Button() {
                Content = "Cancel",
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                Width = 100,
                Margin = new System.Windows.Thickness(10)
            };
            System.Windows.Controls.Button btnOk = new System.Windows.Controls.Button() {
                Content = "Import",
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                Width = 100,
                Margin = new System.Windows.Thickness(10)
            };
            bottomPanel.Children.Add(btnCancel);
            bottomPanel.Children.Add(btnOk);
            #endregion ButtonPanel

            #region EventHandlers
            // Changing the separator shows the custom box only for <Custom> and recomputes the
            // separator and the counts; an empty custom box falls back to ';'.
            cbSeparator.SelectionChanged += (q, w) => {
                tbSeparator.Visibility = (cbSeparator.SelectedIndex == 4 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden);
                tbSeparator.SelectAll();

                switch (cbSeparator.SelectedIndex) {
                    case 0: selectedSeparator = ';'; break;
                    case 1: selectedSeparator = ','; break;
                    case 2: selectedSeparator = '\t'; break;
                    case 3: selectedSeparator = ' '; break;
                    case 4: selectedSeparator = (string.IsNullOrEmpty(tbSeparator.Text) ? ';' : tbSeparator.Text.First()); break;
                }
                lblColumnCount.Content = string.Format(ROWCOLINFO, sampleLine.Split(selectedSeparator).Length, (lines.Length - (cbUseHeaderRow.IsChecked.Value ? 1 : 0)));
            };
            // Edits in the custom box count only while <Custom> is selected; otherwise the combo
            // box choice stands.
            tbSeparator.TextChanged += (q, w) => {
                if (cbSeparator.SelectedIndex == 4) {
                    selectedSeparator = (string.IsNullOrEmpty(tbSeparator.Text) ? ';' : tbSeparator.Text[0]);
                    lblColumnCount.Content = string.Format(ROWCOLINFO, sampleLine.Split(selectedSeparator).Length, (lines.Length - (cbUseHeaderRow.IsChecked.Value ? 1 : 0)));
                }
            };
            // Toggling the header option shifts the row count by one and switches the tooltip
            // style; the separator is unchanged.
            cbUseHeaderRow.Click += (q, w) => {
                lblColumnCount.Content = string.Format(ROWCOLINFO, sampleLine.Split(selectedSeparator).Length, (lines.Length - (cbUseHeaderRow.IsChecked.Value ? 1 : 0)));

                if (cbUseHeaderRow.IsChecked.Value) {
                    cbUseHeaderRow.ToolTip = (sampleLine.Length < 100 ? sampleLine + "..." + (lines.Length > 1 ? "\r\n-----------\r\n" + lines[1] + "\r\n.\r\n.\r\n." : "") : sampleLine.Substring(0, 100) + "..." + (lines.Length > 1 ? "\r\n----------\r\n" + lines[1] + "\r\n.\r\n.\r\n." : ""));
                } else {
                    cbUseHeaderRow.ToolTip = (sampleLine.Length < 100 ? sampleLine + "..." + (lines.Length > 1 ? "\r\n" + lines[1] + "\r\n.\r\n.\r\n." : "") : sampleLine.Substring(0, 100) + "..." + (lines.Length > 1 ? "\r\n\r\n" + lines[1] + "\r\n.\r\n.\r\n." : ""));
                }
            };
            // result is set after Close, but ShowDialog returns only after this handler finishes,
            // so the caller sees true.
            btnOk.Click += (q, w) => {
                dialog.Close();
                result = true;
            };
            // Closing with the title-bar button runs neither handler, so result keeps its false
            // default.
            btnCancel.Click += (q, w) => {
                dialog.Close();
                result = false;
            };
            #endregion EventHandlers

            // Pack it up ...
            optionPanel1.Children.Add(cbUseHeaderRow);
            infoPanel.Children.Add(optionPanel1);
            optionPanel2.Children.Add(separatorLabel);
            optionPanel2.Children.Add(cbSeparator);
            optionPanel2.Children.Add(tbSeparator);
            infoPanel.Children.Add(optionPanel2);

            dialogContent.Children.Add(infoGroup);
            dialogContent.Children.Add(lblColumnCount);
            dialogContent.Children.Add(bottomPanel);
            infoGroup.Content = infoPanel;
            dialog.Content = dialogContent;

            // ... position ...
            System.Windows.Point desiredPosition = this.PointToScreen(new Point(0, 0));
            dialog.Left = desiredPosition.X;
            dialog.Top = desiredPosition.Y + dialog.Height / 2;

            // ... and display
            btnOk.Focus();
            // IsDefault lets the Enter key trigger Import.
            btnOk.IsDefault = true;
            // Blocks until the window closes; meanwhile the handlers above keep the captured
            // locals up to date.
            dialog.ShowDialog();

            separator = selectedSeparator;
            useHeaderRow = cbUseHeaderRow.IsChecked.Value;
            return result;
        }

        /// <summary>
        /// Every keystroke restarts the delayed query, so an edit made during the wait replaces the
        /// pending one.
        /// </summary>
        private void txtXPath_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
            this.evaluateXPathTextBox();
        }

        /// <summary>
        /// Does nothing until the text box has loaded and holds non-blank text. Any existing worker
        /// is asked to cancel, and a new one is created and started. The worker evaluates the text
        /// copied into m_xPathText here, not the live text box.
        /// </summary>
        private void evaluateXPathTextBox() {
            if (m_txt != null && !string.IsNullOrWhiteSpace(m_txt.Text)) {
                if (m_worker == null) {
                    m_worker = new System.ComponentModel.BackgroundWorker();
                    m_worker.WorkerSupportsCancellation = true;
                } else {
                    // CancelAsync sets the old worker's CancellationPending, which its DoWork loop
                    // polls every 100 ms.
                    m_worker.CancelAsync();
                    m_worker.Dispose();
                    m_worker = null;
                    System.GC.Collect();
                    m_worker = new System.ComponentModel.BackgroundWorker();
                    m_worker.WorkerSupportsCancellation = true;
                }
                // Removing before adding keeps each handler subscribed only once on this worker.
                m_worker.DoWork -= new DoWorkEventHandler(worker_DoWork);
                m_worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                m_worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

                try {
                    m_xPathText = m_txt.Text;
                    // The hourglass marks the query as pending until worker_RunWorkerCompleted
                    // replaces it.
                    m_lbl.Content = m_hourglassImage;
                    m_worker.RunWorkerAsync();

                } catch (Exception ex) {
                    if (m_lbl != null) {
                        m_lbl.Content = m_xPathErrorImage;
                        m_lbl.ToolTip = ex.Message;
                    }
                }
                m_lbl.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
        }

        /// <summary>
        /// Runs after worker_DoWork returns. If the worker stored an error message, the error image
        /// is shown with the message as tooltip. Otherwise the live text box text becomes the
        /// provider's XPath and the label shows how many nodes m_nodes holds.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (m_errorMessage != null) {
                if (m_lbl != null) {
                    m_lbl.Content = m_xPathErrorImage;
                    m_lbl.ToolTip = m_errorMessage;
                }
            } else {
                m_dp.XPath = m_txt.Text;
                if (m_nodes != null) {
                    m_lbl.Content = m_nodes.Count.ToString();
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread and touches no controls, only the shared volatile fields.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e) {
            // eine kleine Wartepause einlegen und Timeout agieren zum Debouncing vor Ausführung der Query
            try {
                // The pre-decrement gives 19 passes of 100 ms, about 1.9 s, each checking for
                // cancellation before the query runs.
                int iterations = 20;
                while (--iterations > 0) {
                    // Reads sender, not the field m_worker, so after a restart this checks this
                    // worker's own flag.
                    if (((BackgroundWorker)sender).CancellationPending) {
                        // A cancelled run returns without touching m_nodes or m_errorMessage.
                        return;
                    }
                    System.Threading.Thread.Sleep(100);
                }
                // Invalid XPath syntax throws and lands in the catch, and so does a query made
                // before any file is loaded, because m_nav is still null.
                m_nodes = m_nav.Select(m_xPathText);
            } catch (Exception ex) {
                m_errorMessage = ex.Message;
                return;
            }
            // Cleared only after a successful Select, so a cancelled run leaves the earlier error
            // state for the completion handler.
            m_errorMessage = null;
        }

        /// <summary>
        /// The Loaded handlers capture the XAML controls this class works with:
        /// evaluateXPathTextBox needs m_txt, and the result display needs m_lbl.
        /// </summary>
        private void txtXPath_Loaded(object sender, RoutedEventArgs e) {
            m_txt = sender as System.Windows.Controls.TextBox;
        }

        private void lblResult_Loaded(object sender, RoutedEventArgs e) {
            m_lbl = sender as System.Windows.Controls.Label;
        }

        private void tv_Loaded(object sender, RoutedEventArgs e) {
            m_tv = sender as System.Windows.Controls.TreeView;
        }
        private void ExpressionTextBox_Loaded(object sender, RoutedEventArgs e) {
            m_xPath = sender as System.Activities.Presentation.View.ExpressionTextBox;
        }
    }
}
