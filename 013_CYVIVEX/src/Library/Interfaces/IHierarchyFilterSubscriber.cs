/*
 * Declares the receiver that IHierarchyFilterManager.Subscribe registers: profile names,
 * readiness, availability, applied and busy flags, plus a full refresh.
 */
using System.Collections.Generic;

namespace CYVIVEX.Library.Interfaces
{
    public interface IHierarchyFilterSubscriber
    {
        IEnumerable<string> Profiles { get; set; }

        bool FilteringReadyToApply { get; set; }

        bool FiltersAvailable { get; set; }

        bool FiltersApplied { get; set; }

        void RefreshAll();

        bool IsBusy { get; set; }
    }
}
