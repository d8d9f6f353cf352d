/*
 * Wraps one log record for display and tells bound views when ElapsedTime or IsExpanded changes
 * through PropertyChanged. Timestamp always reads through to the record, while ElapsedTime and
 * IsExpanded are kept in fields of their own.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.WPF.Controls.Logging.ViewModels
{
    /// <summary>
    /// A log entry for any log record; its importance rises from plain records (SQL statements,
    /// service calls) over debug and warning records to exceptions.
    /// </summary>
    public class LogInformationViewModel : ILogInformationViewModel, INotifyPropertyChanged
    {
        private TimeSpan m_elapsedTime;
        private bool m_isExpanded;

        public LogInformationViewModel(LogInformation log)
        {
            Log = log;
            // ElapsedTime is a snapshot taken here. It does not advance by itself: a caller must
            // set ElapsedTime to refresh it, and that set notifies bindings.
            m_elapsedTime = DateTime.Now - log.Timestamp;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public LogInformation Log { get; private set; }

        public DateTime Timestamp
        {
            get { return Log.Timestamp; }
        }

        public TimeSpan ElapsedTime
        {
            get { return m_elapsedTime; }
            set
            {
                m_elapsedTime = value;
                OnPropertyChanged("ElapsedTime");
            }
        }

        /// <summary>
        /// The first matching type test wins, checked as exception, then warning, then debug; any
        /// other record ranks 0. A WarningLogInformation record, for example, gives 2.
        /// </summary>
        public virtual int LevelOfImportance
        {
            get
            {
                if (Log is ExceptionLogInformation)
                    return 3;
                if (Log is WarningLogInformation)
                    return 2;
                if (Log is DebugLogInformation)
                    return 1;
                return 0;
            }
        }

        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set
            {
                m_isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local means one that is unsubscribed between the null check
            // and the call is still not null when invoked.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
