using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using PCLStorage;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
	/// <summary>
	/// Speichert alle Dokumente im lokalen Speicher (Im Ram)
	/// </summary>
	public class DocumentMemoryStorage : DocumentStorage, IDocumentStorage
	{
		private IDictionary<string, byte[]> m_virtualStorage;
        private Queue<string> m_filePathQueue;
		private int MaxItems { get; set; }
        private readonly object storagelocker = new Object();

		/// <summary>
		/// maxItems of zero or less means no limit: no queue is created and nothing is ever
		/// evicted.
		/// </summary>
		public DocumentMemoryStorage(int maxItems = 0 /*unendlich*/)
            : base(null, null)
        {
			lock (storagelocker)
			{
				m_virtualStorage = new Dictionary<string, byte[]>();
				// The queue records file paths in insertion order, so the oldest entry is the
				// first evicted.
				m_filePathQueue = ((maxItems > 0) ? new Queue<string>() : null);
			}

			MaxItems = maxItems;
		}

		/// <summary>
		/// Lädt ein Dokument aus dem Storage.
		/// </summary>
		/// <param name="docInfo"></param>
		/// <returns></returns>
		public async  Task<byte[]> LoadDocument(DocumentInfo docInfo)
		{
            string filePath = await GetDocumentFileName(docInfo);

			byte[] result;
			lock (storagelocker)
			{
				// A miss returns null rather than throwing.
				if (!m_virtualStorage.TryGetValue(filePath, out result))
				{
					result = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Speichert das Document ab.
		/// </summary>
		/// <param name="docInfo"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public async override Task SaveDocument(DocumentInfo docInfo, byte[] data, bool offline = false)
		{
			string filePath = await GetDocumentFileName(docInfo);

			bool exist = false;
			lock (storagelocker)
			{
				exist = m_virtualStorage.ContainsKey(filePath);
			}

			// Removing first keeps Add from throwing on a duplicate key. It also moves a re-saved
			// document to the back of the queue, so it counts as newest.
			if (exist)
				await DeleteDocument(docInfo);

			lock (storagelocker)
			{
				bool added = !m_virtualStorage.ContainsKey(filePath);
				m_virtualStorage[filePath] = data;

				if (added && m_filePathQueue != null)
				{
					m_filePathQueue.Enqueue(filePath);
					// At most one entry is evicted per save. Example: with MaxItems 2, saving A,
					// B, C evicts A and leaves B and C.
					if (m_virtualStorage.Count > MaxItems)
					{
						if (m_filePathQueue.Count > 0)
						{
							m_virtualStorage.Remove(m_filePathQueue.Dequeue());
						}
					}
				}
			}

			// Raised after the lock is released, and only once the data is stored.
			OnDocumentSaved(docInfo, true);
		}

		/// <summary>
		/// Löscht das Dokument.
		/// </summary>
		/// <param name="docInfo"></param>
		/// <returns></returns>
		public async Task DeleteDocument(DocumentInfo docInfo)
		{
			string filePath = await GetDocumentFileName(docInfo);

			lock (storagelocker)
			{
				if (m_virtualStorage.ContainsKey(filePath))
				{
					m_virtualStorage.Remove(filePath);
				}

				// Achtung Elemente werden hinten angehängt und vorne gelöscht (FIFO). Löschen einzelner Element ist schlecht. Mal schauen wie das langfristig performt.
				if (m_filePathQueue != null)
				{
					// The queue has no remove-by-value, so it is rebuilt without every occurrence
					// of filePath, keeping the order of the rest.
					Queue<string> tmpQueue = new Queue<string>();
					while (m_filePathQueue.Count > 0)
					{
						string path = m_filePathQueue.Dequeue();
						if (!path.Equals(filePath))
						{
							tmpQueue.Enqueue(path);
						}
					}
					m_filePathQueue = tmpQueue;
				}
			}
		}

		/// <summary>
		/// Löscht den gesamten Docstore.
		/// </summary>
		/// <returns></returns>
		public async Task ClearDocumentStorage()
		{
			m_virtualStorage.Clear();
			if (m_filePathQueue != null)
			{
				m_filePathQueue.Clear();
			}

			await Task.Delay(0);
		}
	}
}
