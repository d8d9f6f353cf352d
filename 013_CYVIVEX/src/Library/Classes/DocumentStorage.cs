/*
 * Keeps document files on local storage in Online, Protected and Offline subfolders under a root
 * folder, plus an Edit folder and a new-files folder in the public library, and tracks which
 * documents were edited or newly created. Two guid sets, changed and created, share one lock;
 * folder scans and notifications fill them, while uploads, removals and clears empty them. Lookups
 * map a document to a file named from its id and ending and search the Edit copy first, then the
 * app folders, then new files. Saving writes to an app folder, drops the new-files copy and raises
 * DocumentSaved.
 */
using System;
using System.Collections.Generic;
using PCLStorage;
using System.Threading.Tasks;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
{
	public class DocumentStorage : IDocumentStorage
	{
		public const string EditFolderName = "Edit";
		public const string NEWFILES_FOLDER = "NewFileDocuments";
		public const StorageType EditFolderLocation = StorageType.PublicLibrary;
		public const string ONLINE_FOLDER = "Online";
		public const string ONLINEPROTECTED_FOLDER = "Protected";
		public const string OFFLINE_FOLDER = "Offline";

		private readonly ILocalStorage m_localStorage;
		private readonly string m_docFolder;

		public event DocumentSavedEventHandler DocumentSaved;

		public DocumentStorage(ILocalStorage storage, string docFolder) : this(storage, docFolder, null)
		{
		}

		/// <summary>
		/// Ids whose Edit copy differs from the app copy or that were reported changed; created
		/// holds ids of documents found in the Offline or new-files folders.
		/// </summary>
		private HashSet<Guid> changed = new HashSet<Guid>();
		private HashSet<Guid> created = new HashSet<Guid>();
		/// <summary>
		/// Guards both sets; every read or write of them takes this lock, and getters hand out
		/// copies.
		/// </summary>
		private readonly object locker = new object();

		public DocumentStorage(ILocalStorage storage, string docFolder, string sessionId)
		{
			m_localStorage = storage;
			m_docFolder = docFolder;
			SessionId = sessionId;
		}

		/// <summary>
		/// Joins root, separator and subfolder, so root "Docs" with Offline gives "Docs/Offline"
		/// where the separator is '/'; any value other than Offline or Protected, Online included,
		/// maps to the Online folder.
		/// </summary>
		private string GetDocFolderName(DocStorageType docStorageType = DocStorageType.Online)
		{
			char dirc = PortablePath.DirectorySeparatorChar;

			if (docStorageType == DocStorageType.Offline)
				return $"{m_docFolder}{dirc}{OFFLINE_FOLDER}";

			if (docStorageType == DocStorageType.Protected)
				return $"{m_docFolder}{dirc}{ONLINEPROTECTED_FOLDER}";

			return $"{m_docFolder}{dirc}{ONLINE_FOLDER}";
		}

		/// <summary>
		/// Picks only Offline or Online from the document's flag; the Protected folder is never
		/// chosen here.
		/// </summary>
		private string GetDocFolderName(DocumentInfo docInfo)
		{
			return GetDocFolderName(docInfo.IsOfflineAvailable ? DocStorageType.Offline : DocStorageType.Online);
		}

		public string SessionId { get; private set; }

		/// <summary>
		/// Without a data provider every guid is rejected, so scans find nothing.
		/// </summary>
		private bool IsValidDocument(Guid uid)
		{
			return Kernel.Kernel.DataProvider != null && Kernel.Kernel.DataProvider.GetLocalContentObject(uid) != null;
		}

		/// <summary>
		/// Collects file names from the Offline folder and the new-files folder, parses each name's
		/// guid and keeps those with local content objects.
		/// </summary>
		public async Task CheckForCreatedDocuments()
		{
			IList<IFileItem> offlineFiles = null, newFiles = null;
			if (m_localStorage != null)
			{
				offlineFiles = await m_localStorage.GetFileList(GetDocFolderName(DocStorageType.Offline), StorageType.LocalStorage);
				newFiles = await m_localStorage.GetFileList(NEWFILES_FOLDER, StorageType.PublicLibrary);
			}

			var fileItemsList = new List<IFileItem>();
			if (offlineFiles != null)
				fileItemsList.AddRange(offlineFiles);
			if (newFiles != null)
				fileItemsList.AddRange(newFiles);

			var foundUids = new List<Guid>();
			foreach (var fileItem in fileItemsList)
			{
				try
				{
					var guid = GetGuidFromFileName(fileItem.FileName);
					if(IsValidDocument(guid))
						foundUids.Add(guid);
				}
				catch (Exception e1)
				{
					// A name whose prefix is not a guid throws in GetGuidFromFileName; it is
					// logged and skipped.
					LoggingHub.Log(this, "CheckForCreatedDocuments", e1.Message, LogLevel.Error);
				}
			}
			// The created set is replaced only when something was found, so an empty scan keeps
			// the previous set, unlike the changed scan.
			if (foundUids.Count > 0)
			{
				lock (locker)
				{
					created.Clear();
					created.UnionWith(foundUids);
				}
			}
		}

		/// <summary>
		/// For each Edit file with a valid guid, hashes its bytes against the app copy that
		/// GetAppDocumentUri finds; a mismatch marks the id changed.
		/// </summary>
		public async Task CheckForChangedDocuments()
		{
			var fileItems = m_localStorage != null
				? await m_localStorage.GetFileList(EditFolderName, StorageType.PublicLibrary)
				: null;
			// With no storage or no file list the changed set is left as it was.
			if (fileItems != null)
			{
				var list = new List<Guid>();
				foreach (var fileItem in fileItems)
				{
					try
					{
						var guid = GetGuidFromFileName(fileItem.FileName);
						if (IsValidDocument(guid))
						{
							var arr = await m_localStorage.Restore(fileItem.FileName, EditFolderName,
								StorageType.PublicLibrary);

							if (arr != null)
							{
								var uri = await GetAppDocumentUri(fileItem.FileName);
								var localArr = await m_localStorage.Restore(uri);
								if (!Kernel.Kernel.HashUtils.AreHashEqual(arr, localArr))
								{
									list.Add(guid);
								}
							}
						}
					}
					catch (Exception)
					{
					}
				}
				// The scan's result replaces the previous changed set, so a scan that finds no
				// differing file clears it.
				lock (locker)
				{
					changed.Clear();
					changed.UnionWith(list);
				}
			}
		}

		/// <summary>
		/// An existing Edit copy returns true untouched, so an edit in progress is not overwritten;
		/// otherwise the source is the document's own folder, then the Offline folder.
		/// </summary>
		public async Task<bool> CreateCopyForEdit(DocumentInfo docInfo)
		{
			try
			{
				var name = await GetDocumentFileName(docInfo);
				if (await m_localStorage.Restore(name, EditFolderName, StorageType.PublicLibrary) != null)
					return true;
				var data = await m_localStorage.Restore(name, GetDocFolderName(docInfo), StorageType.LocalStorage);
				data = data ?? await m_localStorage.Restore(name, GetDocFolderName(DocStorageType.Offline), StorageType.LocalStorage);
				if (data != null)
				{
					var res = await m_localStorage.Save(data, name, EditFolderName, StorageType.PublicLibrary);
					return res;
				}
				return false;
			}
			catch (Exception)
			{
				// Any exception, including one from a null docInfo, yields false.
				return false;
			}
		}

		/// <summary>
		/// The id leaves the changed set only after the delete returns; if the delete throws, the
		/// id stays.
		/// </summary>
		public async Task RemoveCopyForEdit(DocumentInfo docInfo)
		{
			try
			{
				var name = await GetDocumentFileName(docInfo);
				await m_localStorage.DeleteFile(name, EditFolderName, StorageType.PublicLibrary);
				lock (locker)
				{
					changed.Remove(docInfo.DocumentID);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// A throw in the first delete skips the second delete and leaves the id in the created
		/// set.
		/// </summary>
		private async Task RemoveCreatedDocumentFile(DocumentInfo docInfo)
		{
			try
			{
				var name = await GetDocumentFileName(docInfo);
				await m_localStorage.DeleteFile(name, GetDocFolderName(DocStorageType.Offline), StorageType.LocalStorage);
				await m_localStorage.DeleteFile(name, NEWFILES_FOLDER, StorageType.PublicLibrary);
				lock (locker)
				{
					created.Remove(docInfo.DocumentID);
				}
			}
			catch (Exception)
			{
			}
		}

		public void OnDocumentFileChanged(DocumentInfo docInfo)
		{
			lock (locker)
			{
				if (docInfo != null && !changed.Contains(docInfo.DocumentID))
				{
					changed.Add(docInfo.DocumentID);
				}
			}
		}

		/// <summary>
		/// Loads the bytes by the usual lookup order (Edit copy first), marks the id created, then
		/// writes them to the Offline folder; SaveDocument also deletes the new-files copy and
		/// raises DocumentSaved. If nothing loads, nothing is marked.
		/// </summary>
		public async Task OnCreatedDocumentSaved(DocumentInfo docInfo)
		{
			var bytes = await LoadDocument(docInfo);
			if (bytes != null)
			{
				lock (locker)
				{
					if (docInfo != null && !created.Contains(docInfo.DocumentID))
					{
						created.Add(docInfo.DocumentID);
					}
				}
				await SaveDocument(docInfo, bytes, true);
			}
		}

		public ICollection<Guid> GetChangedDocuments()
		{
			lock (locker)
			{
				// Returns a copy so callers can enumerate while a scan replaces the set.
				return new HashSet<Guid>(changed);
			}
		}

		public ICollection<Guid> GetCreatedDocuments()
		{
			lock (locker)
			{
				return new HashSet<Guid>(created);
			}
		}

		public bool IsDocumentChanged(DocumentInfo docInfo)
		{
			lock (locker)
			{
				return docInfo != null && changed.Contains(docInfo.DocumentID);
			}
		}

		public bool IsCreatedDocument(DocumentInfo docInfo)
		{
			lock (locker)
			{
				return docInfo != null && created.Contains(docInfo.DocumentID);
			}
		}

		/// <summary>
		/// Writes the uploaded content into the document's app folder: the Edit copy when the id is
		/// marked changed, otherwise whatever LoadDocument resolves. Edit and created files are
		/// removed only after that save succeeds, so a failed save leaves them in place.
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
						// Read under the lock and released before any await, since a lock block
						// cannot contain one.
						isChanged = changed.Contains(docInfo.DocumentID);
					}
					var name = await GetDocumentFileName(docInfo);
					if (isChanged)
					{
						var data = await m_localStorage.Restore(name, EditFolderName, StorageType.PublicLibrary);
						if (data != null)
						{
							var res = await m_localStorage.Save(data, name, GetDocFolderName(docInfo),
								StorageType.LocalStorage);
							if (res)
							{
								await RemoveCopyForEdit(docInfo);
								await RemoveCreatedDocumentFile(docInfo);
							}
						}
					}
					else
					{
						var data = await LoadDocument(docInfo);
						if (data != null)
						{
							var res = await m_localStorage.Save(data, name, GetDocFolderName(docInfo),
								StorageType.LocalStorage);
							if (res)
							{
								await RemoveCreatedDocumentFile(docInfo);
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// No Edit copy means false; otherwise compares it with the copy in the document's folder,
		/// falling back to the Offline folder. Exceptions also give false.
		/// </summary>
		public async Task<bool> CheckIsDocumentChanged(DocumentInfo docInfo)
		{
			try
			{
				var fileName = await GetDocumentFileName(docInfo);
				byte[] editedData = await m_localStorage.Restore(fileName, EditFolderName, StorageType.PublicLibrary);
				if (editedData != null)
				{
					byte[] localData = await m_localStorage.Restore(fileName, GetDocFolderName(docInfo),
						StorageType.LocalStorage);
					localData = localData ?? await m_localStorage.Restore(fileName, GetDocFolderName(DocStorageType.Offline),
						StorageType.LocalStorage);
					return !Kernel.Kernel.HashUtils.AreHashEqual(localData, editedData);
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public async Task<bool> IsDocumentAvailable(DocumentInfo info)
		{
			return (await GetDocumentUri(info)) != null;
		}

		public async Task<byte[]> LoadDocument(DocumentInfo docInfo)
		{
			if (docInfo != null)
			{
				var uri = await GetDocumentUri(docInfo);
				if (uri != null)
				{
					return await m_localStorage.Restore(uri);
				}
				LoggingHub.Log(this, $"LoadDocument {docInfo.DocumentID}{docInfo.FileEnding} failed.", LogLevel.Error);
			}
			return null;
		}

		/// <summary>
		/// Returns the URI only when the file exists there, else null.
		/// </summary>
		private async Task<Uri> GetDocumentUri(string fileName, string folderName, StorageType type)
		{
			var uri = await m_localStorage.GetFileURI(fileName, folderName, type);
			var uriString = uri;
			return await m_localStorage.IsFileAvailable(uriString) ? new Uri(uriString) : null;
		}

		private async Task<Uri> GetAppDocumentUri(string fileName)
		{
			// Tries the folders in the order Enum.GetValues returns them, ascending by underlying
			// value; the first existing file wins.
			foreach (var value in System.Enum.GetValues(typeof(DocStorageType)))
			{
				var uri = await m_localStorage.GetFileURI(fileName, GetDocFolderName((DocStorageType)value), StorageType.LocalStorage);
				var uriString = uri;
				if (await m_localStorage.IsFileAvailable(uriString))
				{
					return new Uri(uriString);
				}
			}
			return null;
		}

		/// <summary>
		/// Order is Edit copy, app folders, then new files, so an edited copy shadows the stored
		/// one; exceptions are logged and give null.
		/// </summary>
		public async Task<Uri> GetDocumentUri(DocumentInfo docInfo)
		{
			try
			{
				var resultname = await GetDocumentFileName(docInfo);
				var uri = await GetDocumentUri(resultname, EditFolderName, StorageType.PublicLibrary);
				if (uri == null)
					uri = await GetAppDocumentUri(resultname);
				if (uri == null)
					uri = await GetDocumentUri(resultname, NEWFILES_FOLDER, StorageType.PublicLibrary);

				return uri;
			}
			catch (Exception e1)
			{
				LoggingHub.Log(this, "GetDocumentUri", e1.Message, LogLevel.Error);
			}
			return null;
		}

		public async Task<bool> SaveDocument(DocumentInfo docInfo, byte[] data, bool offline = false)
		{
			try
			{
				// Null or empty data returns false without raising DocumentSaved.
				if (data != null && data.Length > 0)
				{
					var fileName = await GetDocumentFileName(docInfo);
					var dataSaved = false;
					if (m_localStorage != null)
					{
						if (offline)
							dataSaved = await m_localStorage.Save(data, fileName, GetDocFolderName(DocStorageType.Offline), StorageType.LocalStorage);
						else
							dataSaved = await m_localStorage.Save(data, fileName, GetDocFolderName(docInfo), StorageType.LocalStorage);
						if (dataSaved)
						{
							// Once the app folder holds the data, the new-files copy is dropped.
							await m_localStorage.DeleteFile(fileName, NEWFILES_FOLDER, StorageType.PublicLibrary);
						}
					}

					// Raised also when storage is missing, then with false.
					OnDocumentSaved(docInfo, dataSaved);
					return dataSaved;
				}
			}
			catch (Exception)
			{
				OnDocumentSaved(docInfo, false);
			}

			return false;
		}

		/// <summary>
		/// Deletes the document's folder copy, the Edit copy and both created locations; a throw at
		/// any step skips the steps after it.
		/// </summary>
		public async Task DeleteDocument(DocumentInfo docInfo)
		{
			try
			{
				var fileName = await GetDocumentFileName(docInfo);

				await m_localStorage.DeleteFile(fileName, GetDocFolderName(docInfo), StorageType.LocalStorage);
				await RemoveCopyForEdit(docInfo);
				await RemoveCreatedDocumentFile(docInfo);
				await m_localStorage.DeleteFile(fileName, NEWFILES_FOLDER, StorageType.PublicLibrary);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Offline and Protected folders survive, and the tracking sets are untouched;
		/// ClearChangedCache empties those.
		/// </summary>
		public async Task ClearDocumentStorage()
		{
			try
			{
				if (m_localStorage != null)
				{
					await m_localStorage.DeleteFolderContents(GetDocFolderName(DocStorageType.Online), StorageType.LocalStorage);
                    await m_localStorage.DeleteFolderContents(EditFolderName, StorageType.PublicLibrary);
                    await m_localStorage.DeleteFolderContents(NEWFILES_FOLDER, StorageType.PublicLibrary);
				}
			}
			catch (Exception)
			{
			}
		}

		public void ClearChangedCache()
		{
			lock (locker)
			{
				changed.Clear();
				created.Clear();
			}
		}

		protected virtual void OnDocumentSaved(DocumentInfo docInfo, bool success)
		{
			if (DocumentSaved != null)
			{
				DocumentSaved(docInfo, success);
			}
		}

		/// <summary>
		/// The name is id, a dot and the ending, so ending "pdf" gives "&lt;guid&gt;.pdf"; a null
		/// docInfo throws here, and callers catch it.
		/// </summary>
		protected async Task<string> GetDocumentFileName(DocumentInfo docInfo)
		{
			await Task.Delay(0);
			var newName = docInfo.DocumentID + "." + docInfo.FileEnding;
			return newName;
		}

		/// <summary>
		/// Takes the text before the first dot; a prefix that is not a guid makes the Guid
		/// constructor throw.
		/// </summary>
		private Guid GetGuidFromFileName(string fileName)
		{
			var guid = new Guid(fileName.Split('.')[0]);
			return guid;
		}
	}
}
