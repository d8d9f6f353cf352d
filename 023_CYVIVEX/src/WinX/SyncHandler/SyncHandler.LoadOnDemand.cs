using System;
using System.Collections.Generic;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.SyncHandler
{
    /// <summary>
    /// The on-demand load the data provider (020) calls on its sync handler (ISyncHandlerDataProvider).
    /// </summary>
    public partial class SyncHandler
    {
        /// <summary>
        /// Lädt die angegebenen Objekte sofort (an der Task-Verarbeitung vorbei) vom Datenservice, jedes ohne Eltern- und Kind-Ebenen.
        /// </summary>
        /// <param name="childUIDs">Zu ladende Objekte</param>
        public System.Threading.Tasks.Task<SyncHandlerLoadChildrenResult> LoadOnDemandChildrenAsync(IEnumerable<Guid> childUIDs)
        {
            var dataService = m_dataService;
            return System.Threading.Tasks.Task.Run(() =>
            {
                var result = new SyncHandlerLoadChildrenResult { Results = new ServiceContentLevelDelta(), LoadedContentUIDs = new List<Guid>() };
                foreach (var uid in childUIDs)
                {
                    var delta = dataService.GetContentLevels(uid, 0, 0, null);
                    if (delta == null)
                        continue;
                    foreach (var content in delta.Contents)
                    {
                        result.Results.Contents.Add(content);
                        if (content.Content != null && !content.IsDeleted)
                            result.LoadedContentUIDs.Add(content.Content.UID);
                    }
                    foreach (var relation in delta.Relations)
                        result.Results.Relations.Add(relation);
                }
                return result;
            });
        }
    }
}
