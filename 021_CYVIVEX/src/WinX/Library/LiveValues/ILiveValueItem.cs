using System;

namespace CYVIVEX.WinX.Library.LiveValues
{
    /// <summary>
    /// Describes a live value response item.
    /// </summary>
    public interface ILiveValueItem
    {
        DateTime? TimeStamp { get; set; }
        DateTime? LastSync { get; set; }
        /// <summary>
        /// All fields are nullable, since a source may not supply them.
        /// </summary>
        int? Quality { get; set; }
        int? Age { get; set; }
        int? InternalAge { get; set; }
        /// <summary>
        /// Key identifies the data point.
        /// </summary>
        ILiveValueKey Key { get; set; }
    }
}
