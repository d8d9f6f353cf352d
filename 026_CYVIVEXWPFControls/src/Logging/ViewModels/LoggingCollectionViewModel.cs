using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.WPF.Controls.Logging.ViewModels
{
    /// <summary>
    /// The log entries of the log list, kept in the order of Ordermode: new entries are inserted
    /// at their place and changing the mode sorts the whole collection again.
    /// </summary>
    public class LoggingCollectionViewModel : SortableObservableCollection<ILogInformationViewModel>
    {
        public enum OrderMode
        {
            TimeAscending,
            TimeDescending,
            CatAscending,
            CatDescending
        }

        private OrderMode m_orderMode = OrderMode.TimeDescending;
        private ILogInformationViewModel m_lastAddedItem;
        private readonly IComparer<ILogInformationViewModel> m_timeComparer = new LogTimeStampComparer();
        private readonly IComparer<ILogInformationViewModel> m_categoryComparer = new LogCategoryComparer();

        public OrderMode Ordermode
        {
            get { return m_orderMode; }
            set
            {
                m_orderMode = value;
                OrderLogs();
                OnPropertyChanged(new PropertyChangedEventArgs("Ordermode"));
            }
        }

        public ILogInformationViewModel LastAddedItem
        {
            get { return m_lastAddedItem; }
        }

        /// <summary>
        /// Sorts the entries by the current mode.
        /// </summary>
        public void OrderLogs()
        {
            switch (m_orderMode)
            {
                case OrderMode.TimeAscending:
                    Sort(l => l.Timestamp, ListSortDirection.Ascending);
                    break;
                case OrderMode.TimeDescending:
                    Sort(l => l.Timestamp, ListSortDirection.Descending);
                    break;
                case OrderMode.CatAscending:
                    Sort(l => l.LevelOfImportance, ListSortDirection.Ascending);
                    break;
                case OrderMode.CatDescending:
                    Sort(l => l.LevelOfImportance, ListSortDirection.Descending);
                    break;
            }
        }

        /// <summary>
        /// Wraps the record in its entry (exceptions get the entry with stack trace and object),
        /// inserts it at its place in the current order and makes it the last added item.
        /// </summary>
        public void AddNewLog(LogInformation log)
        {
            ILogInformationViewModel item;
            if (log is ExceptionLogInformation)
                item = new ExceptionLogInformationViewModel((ExceptionLogInformation)log);
            else
                item = new LogInformationViewModel(log);

            switch (m_orderMode)
            {
                case OrderMode.TimeAscending:
                    AddSortedAscending(item, m_timeComparer);
                    break;
                case OrderMode.TimeDescending:
                    AddSortedDescending(item, m_timeComparer);
                    break;
                case OrderMode.CatAscending:
                    AddSortedAscending(item, m_categoryComparer);
                    break;
                case OrderMode.CatDescending:
                    AddSortedDescending(item, m_categoryComparer);
                    break;
            }

            m_lastAddedItem = item;
            OnPropertyChanged(new PropertyChangedEventArgs("LastAddedItem"));
        }
    }
}
