/*
 * Forwards the start page's clicks, list selection and drag-and-drop events to
 * DBConnectionViewModel, which it takes from the DataContext on each call. Button handlers find
 * the clicked connection, project or video through the clicked element's DataContext, not through
 * a list selection.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.Views
{
    /// <summary>
    /// The start page: each button hands the entry it shows (its DataContext) to the view model;
    /// selecting the last, unnamed entry adds a connection, selecting another one shows it in the
    /// inspector. Files dropped on the page go to the view model's import.
    /// </summary>
    public partial class DBConnectionView : UserControl
    {
        /// <summary>
        /// Cast on each access, so it throws if the DataContext is not a DBConnectionViewModel when
        /// an event fires.
        /// </summary>
        DBConnectionViewModel ViewModel
        {
            get { return (DBConnectionViewModel)DataContext; }
        }

        public DBConnectionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws InvalidCastException when the element's DataContext is a non-null object that is
        /// not a T.
        /// </summary>
        static T Entry<T>(object sender)
        {
            return (T)((FrameworkElement)sender).DataContext;
        }

        void ConnectionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var connection = ConnectionList.SelectedItem as IDBConnection;
            // A cleared selection gives null and is ignored; nothing is added or shown.
            if (connection == null)
                return;
            // The dummy entry stands for the add-connection slot, so choosing it starts adding a
            // connection instead of showing it in the inspector.
            if (connection.IsDummy)
                ViewModel.AddConnection();
            else
                ViewModel.OnSelectionChanged(connection);
        }

        void Connect_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Connect(Entry<IDBConnection>(sender));
        }

        void Disconnect_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Disconnect(Entry<IDBConnection>(sender));
        }

        void Delete_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.DeleteConnection(Entry<IDBConnection>(sender));
        }

        void AddConnection_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.AddConnection();
        }

        void Environment_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.RequestNavigate(null);
        }

        void NewProject_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.NewProject();
        }

        void OpenProject_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.OpenProject();
        }

        void RecentProject_Click(object sender, RoutedEventArgs e)
        {
            // Casts to the concrete ProjectSettings, while RemoveRecentProject accepts any
            // IProjectSetting.
            ViewModel.InitProject(Entry<ProjectSettings>(sender));
        }

        void RemoveRecentProject_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.DeleteRecentProject(Entry<IProjectSetting>(sender));
        }

        void Video_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.OpenVideo(Entry<object>(sender));
        }

        void View_DragOver(object sender, DragEventArgs e)
        {
            // Asks the view model on every drag movement whether the data in its format can be
            // taken. Handled stops the event from bubbling so this effect stands.
            e.Effects = ViewModel.PostCheckData(e.Data.GetData(ViewModel.DataFormat)) ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        void View_DragLeave(object sender, DragEventArgs e)
        {
            ViewModel.TargetLeft();
        }

        void View_Drop(object sender, DragEventArgs e)
        {
            // The view itself is passed along with the dragged data in the view model's format.
            ViewModel.Drop(this, e.Data.GetData(ViewModel.DataFormat));
        }
    }
}
