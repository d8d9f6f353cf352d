/*
 * A common contract for view models that wrap an SMObject from a given Source, with busy and
 * selection flags and display text.
 */
namespace CYVIVEX.SmartModelling.UI.ViewModel
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.Common.SmartModels;
    using CYVIVEX.SmartModelling.UI.Modules.Pickers;

    public interface ISmartModelViewModel
    {
        bool IsBusy { get; set; }

        bool IsSelected { get; set; }

        string DisplayText { get; }

        SMObject SmartModel { get; }

        Source Source { get; }

        /// <summary>
        /// Returns a Task and takes a callback that receives an ISmartModelViewModel, a
        /// SmartModelChangeLog and the nullable token. Extended loading and forced loading both
        /// default to off.
        /// </summary>
        Task LoadDetails(Action<ISmartModelViewModel, SmartModelChangeLog, CancellationToken?> postLoadAction, CancellationToken? cancelToken, bool loadExtendedDetails = false, bool forceLoad = false);
    }
}
