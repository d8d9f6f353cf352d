using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Stores documents locally and tracks edit copies by hash, so a change is found by comparing
    /// the stored hash with the current file.
    /// </summary>
    public interface IDocumentStorage
    {
        event DocumentSavedEventHandler DocumentSaved;

        /// <summary>
        /// Scans the tracked edit copies for changes.
        /// </summary>
        Task CheckForChangedDocuments();
        /// <summary>
        /// Creates a copy for editing, triggered by forms or by a redlining process within the application.
        /// Also hashes this file and holds the hash in dictionary.
        /// </summary>
        Task<bool> CreateCopyForEdit(DocumentInfo docInfo);
        /// <summary>
        /// removes the edited document clone with the given id from file storage for edit.
        /// </summary>
        Task RemoveCopyForEdit(DocumentInfo docInfo);
        /// <summary>
        /// Updates the hash in dictionary for the given id.
        /// </summary>
        void OnDocumentFileChanged(DocumentInfo docInfo);
        /// <summary>
        /// checks the current changed Document list for hash inequality. If so, the document itself will be updated
        /// to the current state. If they are equal, the item will be removed from the list and file storage.
        /// </summary>
        ICollection<Guid> GetChangedDocuments();
        /// <summary>
        /// Compares changed hash and current document hash and returns a boolean indicating if document has changed.
        /// </summary>
        bool IsDocumentChanged(DocumentInfo docInfo);
        /// <summary>
        /// removes object from change list and moves the uploaded file upload folder into storage folder.
        /// </summary>
        Task OnDocumentFileUploaded(DocumentInfo docInfo);

        /// <summary>
        /// Async form of IsDocumentChanged.
        /// </summary>
        Task<bool> CheckIsDocumentChanged(DocumentInfo docInfo);

        Task<byte[]> LoadDocument(DocumentInfo docInfo);
        /// <summary>
        /// offline picks the offline storage area; it defaults to false.
        /// </summary>
        Task SaveDocument(DocumentInfo docInfo, byte[] data, bool offline = false);

        Task DeleteDocument(DocumentInfo docInfo, bool offline = false);

        /// <summary>
        /// includeOffline defaults to true, so offline documents are removed as well unless the
        /// caller asks otherwise.
        /// </summary>
        Task ClearDocumentStorage(bool includeOffline = true);

        /// <summary>
        /// Remove file from local file storage for new content objects, that were converted to edit state.
        /// </summary>
        /// <param name="fileName"></param>
        void RemoveFromNewFiles(string fileName);


        /// <summary>
        /// Swaps old document info for new while saving data, for a document whose identity changed
        /// on save.
        /// </summary>
        Task SaveChangedDocument(DocumentInfo newDocInfo, DocumentInfo oldDocumentInfo, byte[] data);
    }
}
