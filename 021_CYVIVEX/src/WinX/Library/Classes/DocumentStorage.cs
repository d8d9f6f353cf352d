/*
 * Keeps document files in local storage under a root folder with Online, Protected and Offline
 * subfolders, and works with an editable copy in an Edit folder and a temporary NewFileDocuments
 * folder in the public library. Each document's file name is built from its ID and file ending.
 * Edit copies are made from the stored file, preferred when loading, and written back to the
 * document folder after upload. The IDs of changed documents are tracked in an in-memory set
 * guarded by a lock; a folder scan, change notifications, upload, removal and clearing update that
 * set. Saving raises DocumentSaved with the outcome.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using static CYVIVEX.Kernel.Kernel;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class DocumentStorage : IDocumentStorage
    {
        /// <summary>
        /// Ordner in dem sich die Kopien für die zu bearbeitenden Dokumente befinden
        /// </summary>
        public const string EditFolderName = "Edit";

        /// <summary>
        /// Public-library folder holding new files; SaveDocument deletes the matching file here
        /// after a successful save.
        /// </summary>
        public const string NEWFILES_FOLDER = "NewFileDocuments";

        /// <summary>
        /// The edit folder lives in the public library, while the document folders use LocalStorage
        /// or the storage's default type.
        /// </summary>
        public const StorageType EditFolderLocation = StorageType.PublicLibrary;

        /// <summary>
        /// Ordner in dem sich die Online-Kopien der Dokumente befinden
        /// </summary>
        public const string ONLINE_FOLDER = "Online";
        /// <summary>
        /// Only reached through DocStorageType.Protected, for example when LoadDocumentInternal
        /// walks every storage type.
        /// </summary>
        public const string ONLINEPROTECTED_FOLDER = "Protected";

        /// <summary>
        /// Ordner in dem sich die lokalen Kopien der Dokumente befinden (werden langfristig verwendet)
        /// </summary>
        public const string OFFLINE_FOLDER = "Offline";
        /// <summary>
        /// May be null; CheckForChangedDocuments, SaveDocument and ClearDocumentStorage test for
        /// that, while most other methods sit inside catch blocks.
        /// </summary>
        private readonly ILocalStorage m_localStorage;
        /// <summary>
        /// Root prefix for the document folders, e.g. root "Docs" gives "Docs\Offline".
        /// </summary>
        private readonly string m_docFolder;
        /// <summary>
        /// IDs of documents whose edit copy is held to differ from the stored copy; every access
        /// goes through locker.
        /// </summary>
        private HashSet<Guid> changed = new HashSet<Guid>();

        public event DocumentSavedEventHandler DocumentSaved;

        public DocumentStorage(ILocalStorage storage, string docFolder)
        {
            m_localStorage = storage;
            m_docFolder = docFolder;
        }

        /// <summary>
        /// Guards changed only; awaits always happen outside the lock, because a lock block cannot
        /// contain await.
        /// </summary>
        private readonly object locker = new object();

        #region common methods

        /// <summary>
        /// Offline and Protected map to their folders; any other value, including the default, maps
        /// to Online.
        /// </summary>
        private string GetDocFolderName(DocStorageType docStorageType = DocStorageType.Online)
        {
            if (docStorageType == DocStorageType.Offline)
                return m_docFolder + "\\" + OFFLINE_FOLDER;
            else if (docStorageType == DocStorageType.Protected)
                return m_docFolder + "\\" + ONLINEPROTECTED_FOLDER;
            else
                return m_docFolder + "\\" + ONLINE_FOLDER;
        }

        /// <summary>
        /// A DocumentInfo only ever selects Offline or Online, never Protected.
        /// </summary>
        private string GetDocFolderName(DocumentInfo docInfo)
        {
            return GetDocFolderName(docInfo.IsOfflineAvailable ? DocStorageType.Offline : DocStorageType.Online);
        }

        /// <summary>
        /// Rebuilds the changed set from the edit folder: each file's ID comes from its name and
        /// its content is compared with the first stored copy found. If the file list is null, the
        /// set is left untouched.
        /// </summary>
        public async Task CheckForChangedDocuments()
        {
            if (m_localStorage == null) return;
            IList<IFileItem> files = await m_localStorage.GetFileList(EditFolderName, EditFolderLocation);
            if (files != null)
            {
                List<Guid> newChanged = new List<Guid>();
                foreach (var item in files)
                {
                    try
                    {
                        // Throws on a name whose part before the first dot is not a GUID; the
                        // catch below then skips that file.
                        var docID = GetGuidFromFileName(item.FileName);
                        //load content from editfolder
                        byte[] edit = await m_localStorage.Restore(item.FileName, EditFolderName, EditFolderLocation);
                        if (edit != null)
                        {
                            //load content from local offline store
                            byte[] local = await LoadDocumentInternal(item.FileName, StorageType.LocalStorage);
                            //manual compare
                            if (!HashUtils.AreHashEqual(edit, local)) newChanged.Add(docID);
                        }
                    }
                    catch (Exception) { }
                }
                // The scan's result replaces the previous changed set, so a scan that finds no
                // differing file clears it.
                lock (locker)
                {
                    this.changed.Clear();
                    this.changed.UnionWith(newChanged);
                }
            }
        }

        /// <summary>
        /// Returns true without copying when an edit copy already exists, so earlier edits are not
        /// overwritten. Otherwise it copies from the folder matching docInfo, then from Offline,
        /// and returns false if neither holds the file or anything throws.
        /// </summary>
        public async Task<bool> CreateCopyForEdit(DocumentInfo docInfo)
        {
            try
            {
                string filename = await GetDocumentFileName(docInfo);
                byte[] doc = await m_localStorage.Restore(filename, EditFolderName, EditFolderLocation);
                if (doc != null) return true;
                //load offline doc
                byte[] data = await m_localStorage.Restore(filename, GetDocFolderName(docInfo));
                if (data == null) data = await m_localStorage.Restore(filename, GetDocFolderName(DocStorageType.Offline));
                if (data != null)
                    return await m_localStorage.Save(data, filename, EditFolderName, EditFolderLocation);
                else
                    return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// The ID is untracked only after the delete returns; if the delete throws, it stays in
        /// changed.
        /// </summary>
        public async Task RemoveCopyForEdit(DocumentInfo docInfo)
        {
            try
            {
                string filename = await GetDocumentFileName(docInfo);
                await m_localStorage.DeleteFile(filename, EditFolderName, EditFolderLocation);
                lock (locker)
                {
                    //remove from changed docs
                    this.changed.Remove(docInfo.DocumentID);
                }
            }
            catch (Exception) { }
        }

        public void OnDocumentFileChanged(DocumentInfo docInfo)
        {
            lock (locker)
            {
                // A null docInfo is ignored.
                if (docInfo != null && !changed.Contains(docInfo.DocumentID))
                {
                    changed.Add(docInfo.DocumentID);
                }
            }
        }

        public ICollection<Guid> GetChangedDocuments()
        {
            lock (locker)
            {
                // Returns a copy, so callers can iterate it while other calls change the set.
                return new HashSet<Guid>(this.changed);
            }
        }

        public bool IsDocumentChanged(DocumentInfo docInfo)
        {
            lock (locker)
            {
                return docInfo != null && changed.Contains(docInfo.DocumentID);
            }
        }

        /// <summary>
        /// Acts only for tracked IDs. It moves the edit copy into the matching document folder and
        /// deletes the edit copy only if that save succeeded. The ID is untracked afterwards, even
        /// when no edit copy existed or the save failed.
        /// </summary>
        public async Task OnDocumentFileUploaded(DocumentInfo docInfo)
        {
            try
            {
                if (docInfo != null)
                {
                    bool isChanged = false;
                    lock (locker)
                    {
                        isChanged = changed.Contains(docInfo.DocumentID);
                    }
                    if (!isChanged) return;

                    string filename = await GetDocumentFileName(docInfo);
                    byte[] data = await m_localStorage.Restore(filename, EditFolderName, EditFolderLocation);
                    if (data != null)
                    {
                        bool saved = await m_localStorage.Save(data, filename, GetDocFolderName(docInfo));
                        //delete file from edit-folder if saved
                        if (saved) await m_localStorage.DeleteFile(filename, EditFolderName, EditFolderLocation);
                    }
                    lock (locker)
                    {
                        //remove from changed docs
                        this.changed.Remove(docInfo.DocumentID);
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Compares file contents directly instead of consulting the tracked set; it returns false
        /// when there is no edit copy or on any exception.
        /// </summary>
        public async Task<bool> CheckIsDocumentChanged(DocumentInfo docInfo)
        {
            try
            {
                string filename = await GetDocumentFileName(docInfo);

                //read edit-folder if there is a doc
                var edit = await m_localStorage.Restore(filename, EditFolderName, EditFolderLocation);
                if (edit == null) return false;
                //read online or offline
                var remote = await m_localStorage.Restore(filename, GetDocFolderName(docInfo));
                if (remote == null) remote = await m_localStorage.Restore(filename, GetDocFolderName(DocStorageType.Offline));
                //manual compare
                return !HashUtils.AreHashEqual(remote, edit);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The edit copy wins over the stored copy. The stored copy is always read first, and null
        /// is returned on any exception.
        /// </summary>
        public async Task<byte[]> LoadDocument(DocumentInfo docInfo)
        {
            try
            {
                //load doc
                string filename = await GetDocumentFileName(docInfo);
                //read online or offline
                var local = await LoadDocumentInternal(filename, StorageType.LocalStorage);
                //read edit-folder if there is a doc
                var edit = await m_localStorage.Restore(filename, EditFolderName, EditFolderLocation);
                return edit == null ? local : edit;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// loads the content of the given file from the first docstorage folder that holds it
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="stype"></param>
        /// <returns></returns>
        private async Task<byte[]> LoadDocumentInternal(string fileName, StorageType stype)
        {
            // Folders are tried in the declared order of DocStorageType. A result of null or
            // length 0 or 1 counts as missing, and the loop goes on to the next folder. If every
            // folder fails this test, the value from the last folder tried is returned.
            byte[] data = null;
            //check every docstorage
            foreach (DocStorageType st in System.Enum.GetValues(typeof(DocStorageType)))
            {
                data = await m_localStorage.Restore(fileName, GetDocFolderName(st), stype);
                if (data != null && data.Length > 1)
                {
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// With offline set, the file always goes to the Offline folder in LocalStorage; otherwise
        /// it goes to the folder matching docInfo with the default storage type. DocumentSaved is
        /// raised exactly once: false on an exception or when there is no storage.
        /// </summary>
        public virtual async Task SaveDocument(DocumentInfo docInfo, byte[] data, bool offline = false)
        {
            string filename;

            try
            {
                filename = await GetDocumentFileName(docInfo);
                bool saved = false;
                if (m_localStorage != null)
                {
                    if (offline)
                        saved = await m_localStorage.Save(data, filename, GetDocFolderName(DocStorageType.Offline), StorageType.LocalStorage);
                    else
                        saved = await m_localStorage.Save(data, filename, GetDocFolderName(docInfo));
                    //delete from temp Storage
                    if (saved)
                        await m_localStorage.DeleteFile(filename, NEWFILES_FOLDER, StorageType.PublicLibrary);
                }
                OnDocumentSaved(docInfo, saved);
            }
            catch (Exception ex)
            {
                OnDocumentSaved(docInfo, false);
            }
        }

        /// <summary>
        /// Errors are swallowed, so callers cannot tell whether the file was removed.
        /// </summary>
        public async Task DeleteDocument(DocumentInfo docInfo, bool offline = false)
        {
            try
            {
                string filename = await GetDocumentFileName(docInfo);
                if (offline)
                    await m_localStorage.DeleteFile(filename, GetDocFolderName(DocStorageType.Offline), StorageType.LocalStorage);
                else
                    await m_localStorage.DeleteFile(filename, GetDocFolderName(docInfo), StorageType.LocalStorage);
            }
            catch (Exception ex) { }
        }

        public async Task ClearDocumentStorage(bool includeOffline = true)
        {
            // The tracked set is cleared before any deletion, so it ends up empty even if a
            // deletion fails. Only Online, optionally Offline, and the edit folder are emptied.
            lock (locker)
            {
                changed.Clear();
            }
            try
            {
                if (m_localStorage != null)
                {
                    await m_localStorage.DeleteFolderContents(GetDocFolderName(DocStorageType.Online), StorageType.LocalStorage);
                    if (includeOffline)
                        await m_localStorage.DeleteFolderContents(GetDocFolderName(DocStorageType.Offline), StorageType.LocalStorage);
                    await m_localStorage.DeleteFolderContents(EditFolderName, EditFolderLocation);
                }
            }
            catch (Exception ex) { }
        }

        protected virtual void OnDocumentSaved(DocumentInfo docInfo, bool success)
        {
            if (DocumentSaved != null)
            {
                // Handlers run synchronously on the caller's thread.
                DocumentSaved(docInfo, success);
            }
        }

        protected static async Task<string> GetDocumentFileName(DocumentInfo docInfo)
        {
            // Completes at once; it only gives the method its awaitable signature.
            await Task.Delay(0);
            // An ID with ending "pdf" gives "<id>.pdf". An empty or whitespace-only ending adds no
            // dot, and a whitespace ending is appended as it is.
            return docInfo.DocumentID.ToString() + (!string.IsNullOrWhiteSpace(docInfo.FileEnding) ? "." : "") + docInfo.FileEnding;
        }

        #endregion


        /// <summary>
        /// get's a guid from a filename formated <guid>.filending
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private Guid GetGuidFromFileName(string fileName)
        {
            // Takes the text before the first dot; a name without a dot is parsed whole.
            return new Guid(fileName.Split(new char[] { '.' })[0]);
        }

        public void RemoveFromNewFiles(string fileName)
        {
            // The returned task is not awaited, so this returns before the delete finishes and any
            // exception stays in that task.
            m_localStorage.DeleteFile(fileName, DocumentStorage.NEWFILES_FOLDER, StorageType.PublicLibrary);
        }

        public async Task SaveChangedDocument(DocumentInfo newDocInfo, DocumentInfo oldDocumentInfo, byte[] data)
        {
            // Saves under the new info first, then deletes the old file from Offline. SaveDocument
            // swallows failures, so the delete runs even when the save failed.
            await SaveDocument(newDocInfo, data);
            await DeleteDocument(oldDocumentInfo, true);
        }
    }
}
