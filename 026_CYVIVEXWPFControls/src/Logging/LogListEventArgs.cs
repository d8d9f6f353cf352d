using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls.Logging
{
    /// <summary>
    /// EventAgrs Object for log event
    /// </summary>
    public class LogListEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// The associted object of the log message
        /// </summary>
        public IUBIKObject CYVIVEXObject { get; set; }

        #endregion Properties
    }
}
