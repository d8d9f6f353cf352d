/*
 * Declares a store for document files addressed by DocumentInfo. It loads, saves and deletes data,
 * creates and removes copies for editing, and reports which documents are changed or newly
 * created, exposing their Guids and raising DocumentSaved. ClearChangedCache and
 * ClearDocumentStorage are declared separately, so the changed cache can be cleared without
 * emptying the store.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Library.Classes;

namespace CYVIVEX.Library.Interfaces
{
    public interface IDocumentStorage
    {
        string SessionId { get; }

        event DocumentSavedEventHandler DocumentSaved;

        Task CheckForChangedDocuments();
        Task CheckForCreatedDocuments();
        Task<bool> CreateCopyForEdit(DocumentInfo docInfo);
        Task RemoveCopyForEdit(DocumentInfo docInfo);
        void OnDocumentFileChanged(DocumentInfo docInfo);
        Task OnCreatedDocumentSaved(DocumentInfo docInfo);
        Task<bool> IsDocumentAvailable(DocumentInfo info);
        ICollection<Guid> GetChangedDocuments();
        ICollection<Guid> GetCreatedDocuments();
        bool IsDocumentChanged(DocumentInfo docInfo);
        bool IsCreatedDocument(DocumentInfo docInfo);
        Task OnDocumentFileUploaded(DocumentInfo docInfo);
        Task<bool> CheckIsDocumentChanged(DocumentInfo docInfo);
        Task<byte[]> LoadDocument(DocumentInfo docInfo);
        Task<Uri> GetDocumentUri(DocumentInfo docInfo);
        /// <summary>
        /// offline defaults to false; the bool result reports whether the save succeeded.
        /// </summary>
        Task<bool> SaveDocument(DocumentInfo docInfo, byte[] data, bool offline = false);
		Task DeleteDocument(DocumentInfo docInfo);

        Task ClearDocumentStorage();
        void ClearChangedCache();
    }
}
