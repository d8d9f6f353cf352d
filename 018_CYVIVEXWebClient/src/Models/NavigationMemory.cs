using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CYVIVEX.WebClient.Models
{
    /// <summary>
    /// Kept per session: how each shown object was reached (its parent and the parent's name), so a page can show the
    /// route from the root to its object and go back one step.
    /// </summary>
    public class NavigationMemory
    {
        private readonly object m_lock = new object();
        private readonly Dictionary<Guid, Guid?> m_backRoutes = new Dictionary<Guid, Guid?>();
        private readonly Dictionary<Guid, string> m_names = new Dictionary<Guid, string>();

        /// <summary>
        /// Notes that uid (named name) was reached from backUID (named backName; null keeps the name known so far). The
        /// newest way wins unless keepExisting is set and a way to uid is already known.
        /// </summary>
        public void AddBackRoute(Guid uid, string name, Guid? backUID, string backName, bool keepExisting)
        {
            lock (m_lock)
            {
                m_names[uid] = name;
                if (backUID.HasValue && backName != null)
                {
                    m_names[backUID.Value] = backName;
                }

                if (keepExisting && m_backRoutes.ContainsKey(uid))
                {
                    return;
                }

                m_backRoutes[uid] = backUID;
            }
        }

        /// <summary>
        /// The objects back from uid towards the root, the nearest first; null when no way to uid is known.
        /// </summary>
        public IList<Guid> GetBackRoute(Guid uid)
        {
            lock (m_lock)
            {
                var route = Walk(uid).Select(i => i.BackUID.Value).ToList();
                return route.Count > 0 ? route : null;
            }
        }

        /// <summary>
        /// The steps back from uid towards the root with their names, the nearest first.
        /// </summary>
        public Task<IList<NavigationInfo>> GetBackRouteContent(Guid uid)
        {
            lock (m_lock)
            {
                return Task.FromResult<IList<NavigationInfo>>(Walk(uid));
            }
        }

        private List<NavigationInfo> Walk(Guid uid)
        {
            var route = new List<NavigationInfo>();
            var visited = new HashSet<Guid> { uid };
            Guid? back;
            // Stops at the root (no parent, or the empty Guid the navigation tree uses for it) and at a loop.
            while (m_backRoutes.TryGetValue(uid, out back) && back.HasValue && back.Value != Guid.Empty && visited.Add(back.Value))
            {
                string name;
                m_names.TryGetValue(back.Value, out name);
                route.Add(new NavigationInfo { BackUID = back, BackName = name });
                uid = back.Value;
            }

            return route;
        }
    }
}
