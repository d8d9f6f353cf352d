using System;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.WPF.Controls.Logging.ViewModels
{
    /// <summary>
    /// One entry of the log list: the log record, its time and age, its importance for sorting by
    /// category, and whether its expander is open.
    /// </summary>
    public interface ILogInformationViewModel
    {
        LogInformation Log { get; }

        DateTime Timestamp { get; }

        TimeSpan ElapsedTime { get; set; }

        int LevelOfImportance { get; }

        bool IsExpanded { get; set; }
    }
}
