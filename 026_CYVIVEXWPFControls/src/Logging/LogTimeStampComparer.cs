using System;
using System.Collections.Generic;
using CYVIVEX.WPF.Controls.Logging.ViewModels;

namespace CYVIVEX.WPF.Controls.Logging
{
    /// <summary>
    /// Class that compares to log messages depending on their timestamps
    /// </summary>
    public class LogTimeStampComparer : IComparer<ILogInformationViewModel>
    {
        /// <summary>
        /// Compares two log messages based on their timestamps
        /// </summary>
        /// <param name="x">First log message</param>
        /// <param name="y">Second log messsage</param>
        /// <returns>Lets the Sort method know if the frist message is greater than, less than, or equal to the second</returns>
        public int Compare(ILogInformationViewModel x, ILogInformationViewModel y)
        {
            // Sorts ascending by time, oldest first; equal timestamps compare as 0, so their order
            // depends on the sort algorithm.
            return x.Timestamp.CompareTo(y.Timestamp);
        }
    }
}
