using System;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM.Event
{
    /// <summary>
    /// Listeners get a ProgressEventArgs carrying a single integer value.
    /// </summary>
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    /// <summary>
    /// Class to send the progress value to the listener
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int progressValue)
        {
            ProgressValue = progressValue;
        }

        /// <summary>
        /// The value is stored as given. No range is checked here.
        /// </summary>
        public int ProgressValue { get; set; }
    }
}
