/*
 * Declares the synchronous server-facing sync layer. Initialize takes IDataServiceSettings and
 * SetToken supplies a token. The other calls fetch meta definitions and content levels, push
 * updated or new content, move documents as byte arrays and read live values. The root,
 * infrastructure and level getters take the caller's known content as an IServiceContentLevelDelta
 * and return another one.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.LiveValues;
using CYVIVEX.Service.DTO.V211;

namespace CYVIVEX.Library.Interfaces
{
    public interface IDataServiceSyncHandler
    {
        void Initialize(IDataServiceSettings settings);
        void SetToken(string token);
        IList<IMetaDefinition> GetMetaDefinitions();
        IServiceContentLevelDelta GetRootObjects(IServiceContentLevelDelta knownContent);
        int GetVersion();

        IServiceContentLevelDelta GetInfrastructureObjects(IServiceContentLevelDelta knownContent);
        IServiceContentLevelDelta GetContentLevels(Guid startingPoint, int childDepth, int parentDepth, IServiceContentLevelDelta knownContent);

        IList<IResponseContent> UpdateContentList(IList<IContent> updatedContents);
        IResponseContent CreateSingleContent(Guid ownerID, IContent newContent);

        byte[] DownloadDocument(Guid documentId);
        IResponseContent UploadDocument(Guid documentId, string fileType, byte[] stream);

        List<ILiveValueItem> GetLiveValues(ILiveValueKey[] keys);

        bool ServiceIsOnline();
        void Stop();
    }
}
