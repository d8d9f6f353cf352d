/*
 * Contract for the service-side sync handler, which is set up through Initialize and SetToken. It
 * reads meta definitions and root, infrastructure and content-level deltas, pushes content updates
 * and creations, and moves documents as byte arrays. It also reads live values by key and offers
 * ServiceIsOnline and Stop.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.LiveValues;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IDataServiceSyncHandler
    {
        void Initialize(IDataServiceSettings settings);

        void SetToken(string token);

        IList<IMetaDefinition> GetMetaDefinitions();

        /// <summary>
        /// Returns all RootObjects uids and their Metadefinitions that aren't already known by UCP.
        /// </summary>
        IServiceContentLevelDelta GetRootObjects(IServiceContentLevelDelta knownContent);
        int GetVersion();

        /// <summary>
        /// Takes the delta already known and returns a delta, in the same form as GetRootObjects.
        /// </summary>
        IServiceContentLevelDelta GetInfrastructureObjects(IServiceContentLevelDelta knownContent);


        /// <summary>
        /// Besides the known delta, it takes a starting Guid and two integer depths, one for
        /// children and one for parents.
        /// </summary>
        IServiceContentLevelDelta GetContentLevels(Guid startingPoint, int childDepth, int parentDepth, IServiceContentLevelDelta knownContent);

        IList<IResponseContent> UpdateContentList(IList<IContent> updatedContents);
        IResponseContent CreateSingleContent(Guid ownerID, IContent newContent);

        /// <summary>
        /// Both document transfers carry a taskId next to the document id.
        /// </summary>
        byte[] DownloadDocument(Guid documentId, Guid taskId);
        IResponseContent UploadDocument(Guid documentId, string fileType, byte[] stream, Guid taskId);


        List<ILiveValueItem> GetLiveValues(ILiveValueKey[] keys);

        bool ServiceIsOnline();

        void Stop();
    }
}
