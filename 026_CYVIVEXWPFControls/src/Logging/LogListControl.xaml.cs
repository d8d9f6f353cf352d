/*
 * Shows one log list that is shared by every instance of this WPF control. The static constructor
 * creates the shared LoggingCollectionViewModel and subscribes static handlers to the seven events
 * of the logging singleton. Each handler posts the entry to the application dispatcher, so entries
 * are added on the UI thread. Each instance binds to itself, exposes that shared collection, and
 * runs a 20-second timer that refreshes elapsed times. Toolbar and context-menu handlers reorder,
 * expand or collapse, copy, save and clear entries, and selecting an exception entry opens a stack
 * trace column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Threading;
using CYVIVEX.WPF.Controls.Logging.ViewModels;
using CYVIVEX.Kernel.Logging;
using System.ComponentModel;
using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls.Logging
{
    /// <summary>
    /// Interaction logic for LogListControl.xaml
    /// </summary>
    public partial class LogListControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Dependency property so the XAML can bind to the stack trace of the selected exception
        /// entry; it defaults to null and logList_SelectionChanged sets it.
        /// </summary>
        public static readonly DependencyProperty SelectedStacktraceProperty
            = DependencyProperty.Register("SelectedStacktrace", typeof(string), typeof(LogListControl), new PropertyMetadata(null));
        DispatcherTimer m_timer = new DispatcherTimer();
        /// <summary>
        /// One collection for the whole type, filled by the static log handlers, so every control
        /// instance shows and changes the same entries.
        /// </summary>
        private static LoggingCollectionViewModel s_logItems;

        public enum OrderMode
        {
            TimeAscending,
            TimeDescending,
            CatAscending,
            CatDescending
        }

        /// <summary>
        /// Returns the same static collection for every instance, so clearing or reordering through
        /// one control affects all of them.
        /// </summary>
        public LoggingCollectionViewModel LogItems
        {
            get
            {
                lock (s_locker) {
                    return s_logItems;
                }
            }
        }

        public string SelectedStacktrace
        {
            get
            {
                return (string)GetValue(SelectedStacktraceProperty);
            }
            set
            {
                SetValue(SelectedStacktraceProperty, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null handler to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Raised by LogItemContextMenu_NavigateTo_Click for exception entries only.
        /// </summary>
        public event NavigateToHandler NavigateToClicked;

        static LogListControl()
        {
            // The collection is created before the subscriptions below, so a handler that fires
            // right away already has a target.
            s_logItems = new LoggingCollectionViewModel();
            // Subscribed once for the shared collection, so each log is added once however many
            // controls exist, and no control is kept alive by the logging singleton.
            CYVIVEX.Kernel.Logging.LogEventHandler.Instance().OnCustomizingLog += LogListControl_OnCustomizingLog;
            CYVIVEX.Kernel.Logging.LogEventHandler.Instance().OnDebugLog += LogListControl_OnDebugLog;
            CYVIVEX.Kernel.Logging.LogEventHandler.Instance().OnErrorLog += LogListControl_OnErrorLog;
            CYVIVEX.Kernel.Logging.LogEventHandler.Instance().OnServiceLog += LogListControl_OnServiceLog;
            CYVIVEX.Kernel.Logging.LogEventHandler.Instance().OnSQLStatementLog += LogListControl_OnSQLStatementLog;
            CYVIVEX.Kernel.Logging.LogEventHandler.Instance().OnWarningLog += LogListControl_OnWarningLog;
            CYVIVEX.Kernel.Logging.LogEventHandler.Instance().OnWorkflowLog += LogListControl_OnWorkflowLog;
        }

        /// <summary>
        /// Static field initializers run before the static constructor body, so this lock exists
        /// before any handler is subscribed, even though it is declared later.
        /// </summary>
        private static object s_locker = new object();

        public LogListControl()
        {
            // The control is its own DataContext, so XAML bindings resolve to LogItems and
            // SelectedStacktrace.
            this.DataContext = this;
            // Runs on the shared collection before InitializeComponent loads the XAML that binds
            // to it.
            LogItems.OrderLogs();
            InitializeComponent();
            m_timer.Tick += dispatcherTimer_Tick;
            // Elapsed times refresh only every 20 seconds, so a displayed age can be up to 20
            // seconds behind.
            m_timer.Interval = new TimeSpan(0, 0, 20);
            m_timer.Start();
            // The running timer would keep a closed control alive, so it stops while the control is
            // out of the window and starts again when the control is shown again.
            this.Loaded += (s, e) => m_timer.Start();
            this.Unloaded += (s, e) => m_timer.Stop();
            logList.MouseRightButtonDown +=new MouseButtonEventHandler(logList_MouseRightButtonDown);
        }

        /// <summary>
        /// Entries with null event args or null Data are dropped. BeginInvoke only queues AddNewLog
        /// on the UI dispatcher and returns at once, so the lock covers the queuing and not the
        /// add. Entries appear later, in dispatcher order.
        /// </summary>
        private static void LogListControl_OnWorkflowLog(object sender, LogDataEventArgs<DebugLogInformation> e)
        {
            if (e != null && e.Data != null)
            {
                lock (s_locker)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                    {
                        s_logItems.AddNewLog(e.Data);
                    });
                }
            }
        }

        /// <summary>
        /// The counter is raised before the null check, so warning events without data are counted
        /// as well.
        /// </summary>
        private static void LogListControl_OnWarningLog(object sender, LogDataEventArgs<WarningLogInformation> e)
        {
            wcount++;
            if (e != null && e.Data != null)
            {
                lock (s_locker)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                    {
                        s_logItems.AddNewLog(e.Data);
                    });
                }
            }
        }

        /// <summary>
        /// Same queuing pattern as the workflow handler, for SQL statement entries.
        /// </summary>
        private static void LogListControl_OnSQLStatementLog(object sender, LogDataEventArgs<LogInformation> e)
        {
            if (e != null && e.Data != null)
            {
                lock (s_locker)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                    {
                        s_logItems.AddNewLog(e.Data);
                    });
                }
            }
        }

        /// <summary>
        /// Same queuing pattern, for service entries.
        /// </summary>
        private static void LogListControl_OnServiceLog(object sender, LogDataEventArgs<LogInformation> e)
        {
            if (e != null && e.Data != null)
            {
                lock (s_locker)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                    {
                        s_logItems.AddNewLog(e.Data);
                    });
                }
            }
        }

        /// <summary>
        /// Error entries carry ExceptionLogInformation, which later drives the stack trace column
        /// and navigation.
        /// </summary>
        private static void LogListControl_OnErrorLog(object sender, LogDataEventArgs<ExceptionLogInformation> e)
        {
            if (e != null && e.Data != null)
            {
                lock (s_locker)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                    {
                        s_logItems.AddNewLog(e.Data);
                    });
                }
            }
        }

        /// <summary>
        /// Same queuing pattern, for debug entries.
        /// </summary>
        private static void LogListControl_OnDebugLog(object sender, LogDataEventArgs<DebugLogInformation> e)
        {
            if (e != null && e.Data != null)
            {
                lock (s_locker)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                    {
                        s_logItems.AddNewLog(e.Data);
                    });
                }
            }
        }

        /// <summary>
        /// Same queuing pattern, for customizing entries.
        /// </summary>
        private static void LogListControl_OnCustomizingLog(object sender, LogDataEventArgs<DebugLogInformation> e)
        {
            if (e != null && e.Data != null)
            {
                lock (s_locker)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                    {
                        s_logItems.AddNewLog(e.Data);
                    });
                }
            }
        }

        /// <summary>
        /// Marks the right-button press as handled so it stops bubbling beyond the list.
        /// </summary>
        private void logList_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Opens the button's context menu as a drop-down on left click. The menu is enabled and
        /// placed below the button before IsOpen is set, so it opens in that position.
        /// </summary>
        private void btnCatSelect_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = sender as Button;
            (sender as Button).ContextMenu.Placement = PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Recomputes each entry's age from the current clock. For example, an entry stamped 90
        /// seconds before a tick gets an ElapsedTime of 1 minute 30 seconds.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            foreach (ILogInformationViewModel log in LogItems)
            {
                log.ElapsedTime = DateTime.Now - log.Timestamp;
            }
        }

        /// <summary>
        /// Sets IsExpanded on each entry in the shared list and skips null entries.
        /// </summary>
        private void ExpandAllLogs(bool expand)
        {
            foreach (ILogInformationViewModel logVm in LogItems)
            {
                if (logVm != null)
                    logVm.IsExpanded = expand;
            }
        }

        /// <summary>
        /// Selects the entry whose view model sits in the expander's Tag. Collapsing an entry
        /// therefore also selects it, which raises SelectionChanged and updates the stack trace
        /// column.
        /// </summary>
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            if (sender != null && sender is Control && (sender as Control).Tag != null && (sender as Control).Tag is ILogInformationViewModel)
            {
                logList.SelectedItem = (sender as Control).Tag as ILogInformationViewModel;
            }
        }

        /// <summary>
        /// Expanding an entry selects it in the same way as collapsing.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            if (sender != null && sender is Control && (sender as Control).Tag != null && (sender as Control).Tag is ILogInformationViewModel)
            {
                logList.SelectedItem = (sender as Control).Tag as ILogInformationViewModel;
            }
        }

        /// <summary>
        /// Scrolls to and selects the most recently added entry, and does nothing when there is
        /// none.
        /// </summary>
        private void lblLastEvent_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (LogItems != null && LogItems.LastAddedItem != null)
            {
                logList.ScrollIntoView(LogItems.LastAddedItem);
                logList.SelectedItem = LogItems.LastAddedItem;
            }

        }

        /// <summary>
        /// Copies the current selection plus the right-clicked entry, which is added last only if
        /// it is not already selected. For example, with A and B selected, right-clicking C copies
        /// A, B, C, while right-clicking B copies A, B. Clipboard failures are swallowed.
        /// </summary>
        private void LogItemContextMenu_Copy_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null && sender is MenuItem && (sender as MenuItem).Tag != null && (sender as MenuItem).Tag is ILogInformationViewModel)
            {
                try
                {
                    IList selItems = new List<ILogInformationViewModel>();
                    ILogInformationViewModel el = (sender as MenuItem).Tag as ILogInformationViewModel;
                    foreach (var v in logList.SelectedItems)
                        selItems.Add(v);
                    if (!selItems.Contains(el))
                        selItems.Add(el);
                    Clipboard.SetText(GetDebugInfoText(selItems));
                }
                catch { }
            }
        }
        /// <summary>
        /// Joins each entry's Log.ToString() in list order with no separator added; every item must
        /// be an ILogInformationViewModel.
        /// </summary>
        private static string GetDebugInfoText(IList logsList)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in logsList)
            {
                sb.Append((item as ILogInformationViewModel).Log.ToString());
            }
            return sb.ToString();
        }

        private void logList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The third grid column holds the stack trace. Without a third column, only
            // SelectedStacktrace changes.
            ColumnDefinition def = logGrid.ColumnDefinitions != null && logGrid.ColumnDefinitions.Count > 2 ? logGrid.ColumnDefinitions[2] : null;
            if (sender != null && sender is ListBox)
            {
                // An exception entry sets the stack trace and widens the column to 300 pixels. The
                // early return keeps that trace from being cleared below.
                if ((sender as ListBox).SelectedItem is ExceptionLogInformationViewModel)
                {
                    this.SelectedStacktrace = ((sender as ListBox).SelectedItem as ExceptionLogInformationViewModel).Stacktrace;
                    if (def != null)
                    {
                        def.Width = new GridLength(300, GridUnitType.Pixel);
                    }
                    return;
                }
                if (def != null)
                {
                    def.Width = new GridLength(0, GridUnitType.Pixel);
                }
            }
            // Reached for non-exception entries, an empty selection or a sender that is not a
            // ListBox; the column is shrunk to zero and the trace is cleared.
            this.SelectedStacktrace = null;
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // Moves the offset by the raw wheel delta, so a notch of +120 scrolls up by 120.
            // Marking the event handled keeps inner controls from scrolling it again.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void tbCollapseAll_Click(object sender, RoutedEventArgs e)
        {
            ExpandAllLogs(false);
        }

        private void tbExpandAll_Click(object sender, RoutedEventArgs e)
        {
            ExpandAllLogs(true);
        }

        private void tbOderByCat_Checked(object sender, RoutedEventArgs e)
        {
            // Reordering can change the selection, so the selected item is saved and restored
            // around the new order mode.
            object lastSelItem = logList.SelectedItem;
            LogItems.Ordermode = LoggingCollectionViewModel.OrderMode.CatAscending;
            logList.SelectedItem = lastSelItem;
        }

        private void tbOderByCat_Unchecked(object sender, RoutedEventArgs e)
        {
            object lastSelItem = logList.SelectedItem;
            // Category order is ascending when the toggle is checked and descending when it is
            // unchecked.
            LogItems.Ordermode = LoggingCollectionViewModel.OrderMode.CatDescending;
            logList.SelectedItem = lastSelItem;
        }

        private void tbOderByTime_Checked(object sender, RoutedEventArgs e)
        {
            object lastSelItem = logList.SelectedItem;
            // Time order is the reverse of category order: descending when checked and ascending
            // when unchecked.
            LogItems.Ordermode = LoggingCollectionViewModel.OrderMode.TimeDescending;
            logList.SelectedItem = lastSelItem;
        }

        private void tbOderByTime_Unchecked(object sender, RoutedEventArgs e)
        {
            object lastSelItem = logList.SelectedItem;
            LogItems.Ordermode = LoggingCollectionViewModel.OrderMode.TimeAscending;
            logList.SelectedItem = lastSelItem;
        }

        private void tbClearAll_Click(object sender, RoutedEventArgs e)
        {
            // Clears the shared collection, which empties every instance's list.
            LogItems.Clear();
        }

        private void tbCopy_Click(object sender, RoutedEventArgs e)
        {
            // Copies nothing when no entry is selected.
            if (logList.SelectedItems != null && logList.SelectedItems.Count > 0)
            {
                Clipboard.SetText(GetDebugInfoText(logList.SelectedItems));
            }
        }

        #region Context menu
        /// <summary>
        /// Builds the same selection set as the copy handler. Any exception from building the text,
        /// the dialog or the file write is swallowed.
        /// </summary>
        private void LogItemContextMenu_SaveToFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IList selItems = new List<ILogInformationViewModel>();
                ILogInformationViewModel el = (sender as MenuItem).Tag as ILogInformationViewModel;
                foreach (var v in logList.SelectedItems)
                    selItems.Add(v);
                if (!selItems.Contains(el))
                    selItems.Add(el);
                SaveToFile(GetDebugInfoText(selItems));
            }
            catch
            {
            }
        }

        private void LogItemContextMenu_SaveAllToFile_Click(object sender, RoutedEventArgs e)
        {
            // Saves every entry in the shared list.
            SaveToFile(GetDebugInfoText(LogItems));
        }

        private void SaveToFile(string text)
        {
            // Suggests a default name with a .txt extension and filter. The file is written only
            // when the dialog returns true; cancelling returns null or false and writes nothing.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = "CYVIVEX_Log";
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Log files (.txt)|*.txt";
            dlg.CheckPathExists = true;

            // Show save file dialog box
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                string filename = dlg.FileName;
                File.WriteAllText(filename, text);
            }
        }

        /// <summary>
        /// Saves only the selected entries, and no dialog opens when nothing is selected.
        /// Exceptions are swallowed.
        /// </summary>
        private void tbSaveToFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IList selItems = new List<ILogInformationViewModel>();
                foreach (var v in logList.SelectedItems)
                {
                    selItems.Add(v);
                }
                if (selItems.Count > 0)
                {
                    SaveToFile(GetDebugInfoText(selItems));
                }
            }
            catch
            {
            }
        }

        private void tbSaveAllToFile_Click(object sender, RoutedEventArgs e)
        {
            // Same as the context-menu save-all.
            SaveToFile(GetDebugInfoText(LogItems));
        }

        private void tbCopyAll_Click(object sender, RoutedEventArgs e)
        {
            // Copies every entry in the shared list to the clipboard.
            Clipboard.SetText(GetDebugInfoText(LogItems));
        }

        private void LogItemContextMenu_CopyAll_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(GetDebugInfoText(LogItems));
        }

        private void LogItemContextMenu_NavigateTo_Click(object sender, RoutedEventArgs e)
        {
            // Entries that are not exception entries, and menu items without a view model Tag, do
            // nothing.
            if (sender != null && sender is MenuItem && (sender as MenuItem).Tag != null && (sender as MenuItem).Tag is ILogInformationViewModel)
            {
                ILogInformationViewModel logVm = (sender as MenuItem).Tag as ILogInformationViewModel;
                // Only exception entries carry an object to jump to. The event is raised even if
                // CyvivexObject is null, so subscribers receive that value as it is.
                if (logVm is ExceptionLogInformationViewModel)
                {
                    IUBIKObject obj = (logVm as ExceptionLogInformationViewModel).CyvivexObject;
                    // The event is raised only when a handler is attached.
                    if (NavigateToClicked != null)
                    {
                        NavigateToClicked(this, new LogListEventArgs() { CYVIVEXObject = obj });
                    }
                }
            }
        } 
        #endregion

        /// <summary>
        /// Counts warning events across all instances since the type was initialized.
        /// </summary>
        private static int wcount = 0;
    }
}
