/*
 * Provides one lazily created, shared log window that hides instead of closing and forwards
 * navigation clicks from its embedded log list to its own subscribers. It can also scroll to and
 * select a given log entry. SetUICulture compares the current UI culture with the one captured at
 * creation. If they differ, it really closes the window and clears the shared instance, so the
 * next Instance access builds a new window.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using CYVIVEX.Kernel.Logging;
using System.Windows;
using System.Windows.Threading;

namespace CYVIVEX.WPF.Controls.Logging
{
	/// <summary>
	/// Interaction logic for LogWindow.xaml
	/// </summary>
	public partial class LogWindow : Window
	{
		public static LogWindow Instance
		{
			get
			{
				// The lock ensures that concurrent first accesses create only one window.
				lock (s_locker)
				{
					if (s_instance == null)
					{
						s_instance = new LogWindow();
					}
				}
				return s_instance;
			}
		}

		static LogWindow s_instance = null;

		static CultureInfo s_currentCulture = null;
		static object s_locker = new object();

		public event NavigateToHandler NavigateToClicked;

		bool m_hideOnlyMode = true;

		private LogWindow()
		{
			s_currentCulture = Thread.CurrentThread.CurrentUICulture;

			InitializeComponent();
			DataContext = this;
			logList.NavigateToClicked += new NavigateToHandler(logList_NavigateToClicked);
		}

		void logList_NavigateToClicked(object sender, LogListEventArgs args)
		{
			if (NavigateToClicked != null)
			{
				NavigateToClicked(this, args);
			}
		}

		public void SelectLog(LogInformation logInfo)
		{
			if (logList != null && logList.LogItems != null)
			{
				logList.logList.ScrollIntoView(logInfo);
				logList.logList.SelectedItem = logInfo;
			}
		}

		/// <summary>
		/// Kapatıldığında "Hide" olarak davranır. 
		/// Tekrar görünür hale getirildiğinde eski durumu ile görünür.
		/// Bu aslında "Single Instance" pattern'ının "WPF" sürümü gibidir.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (m_hideOnlyMode)
			{
				m_isShown = false;
                // Hide is queued at background priority, and cancelling the close keeps the same
                // window object alive for later Instance calls.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new DispatcherOperationCallback(
                o =>
                {
                    Hide();
                    return null;
                }), null);
				e.Cancel = true;
			}
			else
			{
				// Removing a new delegate works because delegates compare equal by target and
				// method.
				logList.NavigateToClicked -= new NavigateToHandler(logList_NavigateToClicked);
			}
		}

		#region Culture ile alakalı çözüm
		public void SetUICulture()
		{
			if (s_currentCulture != Thread.CurrentThread.CurrentUICulture)
			{
				lock (s_locker)
				{
					// Turning off hide-only mode first lets this Close go through instead of being
					// cancelled by OnClosing.
					m_hideOnlyMode = false;
					s_instance.Close();
					s_instance = null;
				}
			}
		}
		#endregion Culture ile alakalı çözüm




		static bool m_isShown = false;
	}
}
