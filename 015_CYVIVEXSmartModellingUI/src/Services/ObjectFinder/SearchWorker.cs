/*
 * Runs each queued search request on the background loop inherited from TaskWorker and hands the
 * matching picker items back to the dialog that owns this worker. For a request whose source is
 * UNKNOWN, it searches the environment first and then the project, collecting both result sets in
 * one list. Otherwise it searches only the source the request names. Adding a request discards any
 * requests still waiting, so the newest request is the one taken next.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;

namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
    /// <summary>
    /// Worker class that directs the search and rendering of results.
    /// </summary>
    public class SearchWorker : TaskWorker<SearchAudit>
    {
        /// <summary>
        /// The dialog that receives results. UpdateResultsList on it is invoked from the background
        /// worker loop.
        /// </summary>
        SearchDialogViewModel _caller;

        public SearchWorker(SearchDialogViewModel caller)
        {
            _caller = caller;
        }

        protected override async Task performTask(SearchAudit audit)
        {
            await RunSearch(audit);
        }

        protected async Task RunSearch(SearchAudit audit)
        {
            // A blank criterion leaves the dialog's current list untouched. A result type other
            // than SMMetaClass or SMInstance still sends an empty list.
            if (!string.IsNullOrWhiteSpace(audit.Criterion))
            {
                List<PickerItemViewModel> pickerItems = new List<PickerItemViewModel>();

                if (audit.ResultType == typeof(SMMetaClass))
                {
                    // UNKNOWN means search both places. Environment matches are converted first,
                    // so they appear ahead of project matches in the same list.
                    if (audit.Source == Source.UNKNOWN)
                    {
                        var results = await Searcher.FindSmartModels<SMMetaClass>(
                            Source.CYVIVEX_ENVIRONMENT,
                            audit.InheritanceBase?.SmartModel as SMMetaClass,
                            audit.Criterion, audit.NamespaceFilter);

                        SmartModelerObjectService.ConvertToPickerItems(results, pickerItems, audit.Source);

                        results = await Searcher.FindSmartModels<SMMetaClass>(
                            Source.PROJECT,
                            audit.InheritanceBase?.SmartModel as SMMetaClass,
                            audit.Criterion, audit.NamespaceFilter);

                        SmartModelerObjectService.ConvertToPickerItems(results, pickerItems, audit.Source);
                    }
                    else
                    {
                        var results = await Searcher.FindSmartModels<SMMetaClass>(
                            audit.Source,
                            audit.InheritanceBase?.SmartModel as SMMetaClass,
                            audit.Criterion, audit.NamespaceFilter);

                        SmartModelerObjectService.ConvertToPickerItems(results, pickerItems, audit.Source);
                    }
                }
                else if (audit.ResultType == typeof(SMInstance))
                {
                    if (audit.Source == Source.UNKNOWN)
                    {
                        var results = await Searcher.FindSmartModels<SMInstance>(
                            Source.CYVIVEX_ENVIRONMENT,
                            audit.InheritanceBase?.SmartModel as SMMetaClass,
                            audit.Criterion, audit.NamespaceFilter);

                        SmartModelerObjectService.ConvertToPickerItems(results, pickerItems, audit.Source);

                        results = await Searcher.FindSmartModels<SMInstance>(
                            Source.PROJECT,
                            audit.InheritanceBase?.SmartModel as SMMetaClass,
                            audit.Criterion, audit.NamespaceFilter);

                        SmartModelerObjectService.ConvertToPickerItems(results, pickerItems, audit.Source);
                    }
                    else
                    {
                        var results = await Searcher.FindSmartModels<SMInstance>(
                            audit.Source,
                            audit.InheritanceBase?.SmartModel as SMMetaClass,
                            audit.Criterion, audit.NamespaceFilter);

                        SmartModelerObjectService.ConvertToPickerItems(results, pickerItems, audit.Source);
                    }
                }

                // A search that is already running when a newer request arrives still finishes and
                // delivers its results. The worker then takes the newer request.
                _caller.UpdateResultsList(pickerItems);
            }
        }


        public override void AddTask(SearchAudit audit)
        {
            // Clearing before enqueueing drops outdated requests. For example, typing "ab" and
            // then "abc" quickly leaves only "abc" queued if the worker has not yet taken "ab".
            Clear();
            base.AddTask(audit);
        }

        /// <summary>
        /// Every worker shares the single SearchExecutor instance.
        /// </summary>
        public ISearchExecutor Searcher { get { return SearchExecutor.Instance; } }
    }
}
