using System;
using System.Collections.Generic;
using CYVIVEX.WPF.Controls.Logging.ViewModels;

namespace CYVIVEX.WPF.Controls.Logging
{
    /// <summary>
    /// Class that compares to log messages depending on their level of importance
    /// </summary>
    public class LogCategoryComparer : IComparer<ILogInformationViewModel>
    {
        /// <summary>
        /// Compares the two log messages based on their level of importance
        /// </summary>
        /// <param name="x">First log message</param>
        /// <param name="y">Second log message</param>
        /// <returns>Let's the Sort method know if the first message is greater than, less than, or equal to the second.</returns>
        public int Compare(ILogInformationViewModel x, ILogInformationViewModel y)
        {
            // Sorts ascending by importance, so the least important entries come first; a null
            // argument throws.
            return x.LevelOfImportance.CompareTo(y.LevelOfImportance);
        }
    }
}
