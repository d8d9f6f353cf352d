using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.Push
{
    /// <summary>
    /// Keeps the push data of an environment in the order it was added (at most cacheSize entries;
    /// 0 keeps all) and hands each client what is new to it: the entries after the push it knows,
    /// plus the pushes it reports as failed, as far as their criteria are fulfilled by the client's
    /// parameters (an entry without criteria goes to every client).
    /// </summary>
    public class PushDataManager : IPushDataManager
    {
        private class Entry
        {
            public PushDTO Data;
            public PushCriterion[] Criteria;
        }

        private readonly object m_lock = new object();
        private readonly List<Entry> m_entries = new List<Entry>();
        private readonly int m_cacheSize;

        public PushDataManager(int cacheSize)
        {
            m_cacheSize = cacheSize;
        }

        public void ClearCache()
        {
            lock (m_lock)
            {
                m_entries.Clear();
            }
        }

        public int ItemCount
        {
            get
            {
                lock (m_lock)
                {
                    return m_entries.Count;
                }
            }
        }

        public void AddPushData(PushDTO data, IEnumerable<PushCriterion> criteria)
        {
            if (data == null)
            {
                return;
            }
            lock (m_lock)
            {
                m_entries.Add(new Entry() { Data = data, Criteria = criteria != null ? criteria.Where(c => c != null).ToArray() : new PushCriterion[0] });
                if (m_cacheSize > 0 && m_entries.Count > m_cacheSize)
                {
                    m_entries.RemoveRange(0, m_entries.Count - m_cacheSize);
                }
            }
        }

        /// <summary>
        /// The data after the known push (all data when it is not known or no longer cached) and the
        /// failed pushes again, for the given parameters; PushStatusID is the newest push in the cache.
        /// </summary>
        public PushEnvelope GetPushData(Guid? pushID, IEnumerable<Guid> failedPushes, IEnumerable<PushParameter> parameters)
        {
            PushParameter[] clientParameters = parameters != null ? parameters.ToArray() : new PushParameter[0];
            HashSet<Guid> resend = failedPushes != null ? new HashSet<Guid>(failedPushes) : new HashSet<Guid>();
            List<PushDTO> result = new List<PushDTO>();
            Guid newest = Guid.Empty;
            lock (m_lock)
            {
                int start = 0;
                if (pushID.HasValue)
                {
                    int known = m_entries.FindIndex(e => e.Data.PushID.Equals(pushID.Value));
                    start = known + 1;
                }
                for (int i = 0; i < m_entries.Count; i++)
                {
                    Entry entry = m_entries[i];
                    if ((i >= start || resend.Contains(entry.Data.PushID)) && IsFor(entry, clientParameters))
                    {
                        result.Add(entry.Data);
                    }
                }
                if (m_entries.Count > 0)
                {
                    newest = m_entries[m_entries.Count - 1].Data.PushID;
                }
                else if (pushID.HasValue)
                {
                    newest = pushID.Value;
                }
            }
            return new PushEnvelope() { OK = true, PushStatusID = newest, Data = result.ToArray() };
        }

        private static bool IsFor(Entry entry, PushParameter[] parameters)
        {
            return entry.Criteria.All(c => c.FullfilledBy(parameters));
        }
    }
}
