/*
 * Metadata of one live value: timestamps, quality, ages and its key; every value-type member is
 * nullable.
 */
using System;

namespace CYVIVEX.Library.LiveValues
{
    public interface ILiveValueItem
    {
        DateTime? TimeStamp { get; set; }

        DateTime? LastSync { get; set; }

        int? Quality { get; set; }

        int? Age { get; set; }

        int? InternalAge { get; set; }

        ILiveValueKey Key { get; set; }
    }
}
