using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Classes;

namespace CYVIVEX.Library
{
    /// <summary>
    /// An in-memory store keyed by the name from GetDocumentFileName. When maxItems is above zero,
    /// the oldest saved entry is evicted once the count exceeds the limit. At zero or less the
    /// store grows without bound.
    /// </summary>
    public class DocumentMemoryStorage : DocumentStorage, IDocumentStorage
    {
        private IDictionary<string, byte[]> m_virtualStorage;

        /// <summary>
        /// Keeps stored names in save order for eviction. It is null when no limit is set.
        /// </summary>
        private Queue<string> m_filePathQueue;

        private int MaxItems { get; set; }

        private object storagelocker = new object();

        #region Constructor

        public DocumentMemoryStorage(string sessionId, int maxItems = 0)
            : base(null, null, sessionId)
        {
            lock (storagelocker)
            {
                m_virtualStorage = new Dictionary<string, byte[]>();
                m_filePathQueue = maxItems > 0 ? new Queue<string>() : null;
            }

            MaxItems = maxItems;
        }

        #endregion

        #region Document management methods

        /// <summary>
        /// Load a document from the document storage with the given path
        /// </summary>
        /// <param name="docInfo">all information needed to locate the document.</param>
        /// <returns>The document data or null if it is not stored.</returns>
        public async Task<byte[]> LoadDocument(DocumentInfo docInfo)
        {
            // The key comes from the base class, so two DocumentInfo values that map to the same
            // name share one entry.
            var fileName = await GetDocumentFileName(docInfo);

            byte[] data;
            lock (storagelocker)
            {
                if (!m_virtualStorage.TryGetValue(fileName, out data))
                {
                    data = null;
                }
            }

            return data;
        }

        /// <summary>
        /// Save a document here.
        /// </summary>
        /// <returns>A task which finishes when saving is done</returns>
        /// <param name="docInfo">all information contained needed to save a document.</param>
        /// <param name="data">The data.</param>
        public async Task<bool> SaveDocument(DocumentInfo docInfo, byte[] data, bool offline = false)
        {
            var fileName = await GetDocumentFileName(docInfo);
            bool exists;
            lock (storagelocker)
            {
                exists = m_virtualStorage.ContainsKey(fileName);
            }
            if (exists)
            {
                // Deleting first keeps Add from throwing on a duplicate key. It also drops the old
                // queue entry, so a re-saved document counts as newest.
                await DeleteDocument(docInfo);
            }
            lock (storagelocker)
            {
                bool added = !m_virtualStorage.ContainsKey(fileName);
                m_virtualStorage[fileName] = data;
                if (added && m_filePathQueue != null)
                {
                    m_filePathQueue.Enqueue(fileName);
                    // At most one entry is evicted per save. With MaxItems 2, a third save removes
                    // the first name saved.
                    if (m_virtualStorage.Count > this.MaxItems && m_filePathQueue.Count > 0)
                    {
                        m_virtualStorage.Remove(m_filePathQueue.Dequeue());
                    }
                }
            }
            // The saved event is raised after the lock is released.
            OnDocumentSaved(docInfo, true);
            return true;
        }

        /// <summary>
        /// Delete a document from the document storage
        /// </summary>
        /// <param name="docInfo">all information needed to locate the document to delete</param>
        /// <returns>A task which finishes when deleting is done</returns>
        public async Task DeleteDocument(DocumentInfo docInfo)
        {
            var fileName = await GetDocumentFileName(docInfo);

            lock (storagelocker)
            {
                if (m_virtualStorage.ContainsKey(fileName))
                {
                    m_virtualStorage.Remove(fileName);
                }
                if (m_filePathQueue != null)
                {
                    // Queue has no removal by value, so the queue is rebuilt without every
                    // occurrence of the name. The cost is linear in the queue length.
                    Queue<string> newQueue = new Queue<string>();
                    while (m_filePathQueue.Count > 0)
                    {
                        string item = m_filePathQueue.Dequeue();
                        if (!item.Equals(fileName))
                            newQueue.Enqueue(item);
                    }
                    m_filePathQueue = newQueue;
                }
            }
        }

        /// <summary>
        /// Clears the document storage.
        /// </summary>
        /// <returns>A task which finishes when clearing is done</returns>
        public async Task ClearDocumentStorage()
        {
            m_virtualStorage.Clear();
            if (m_filePathQueue != null)
            {
                m_filePathQueue.Clear();
            }
            // Task.Delay(0) returns an already finished task, so this method completes
            // synchronously.
            await Task.Delay(0);
        }

        #endregion
    }
}
