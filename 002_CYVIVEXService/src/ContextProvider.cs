/*
 * Looks up applications and their contexts by name through a cache that lives as long as the
 * provider. The first lookup fills the cache from the data factory. A later miss loads that single
 * name from the data factory and adds the hit to the cache. The cache is guarded by cacheLock, but
 * the single-name load runs outside the lock, so concurrent misses for the same name may both
 * load, and the first one stored is kept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    public class ContextProvider
    {
        public ContextProvider(CYVIVEXServiceEnvironment environment)
        {
            Environment = environment;
            CYVIVEXKernel.LogDebugOutput(MethodInfo.GetCurrentMethod(), (int)MSGS.MSG_9999_UNSPECIFIC, "ContextProvider initialized!", this);
        }

        protected CYVIVEXServiceEnvironment Environment { get; set; }

        private Dictionary<string, ApplicationContext> m_appChache;

        /// <summary>
        /// Counts as loaded once the dictionary exists; Initialize creates it before reading from
        /// the data factory.
        /// </summary>
        private bool Initialized { get { return m_appChache != null; } }
        private object cacheLock = new object();

        private void Initialize()
        {
            m_appChache = new Dictionary<string, ApplicationContext>();

            var apps = LoadApplications(null);
            if (apps != null)
            {
                // Only ApplicationContext results with a non-empty name are cached; when names
                // repeat, the first one returned is kept.
                foreach (var app in apps.OfType<ApplicationContext>())
                {
                    if (!string.IsNullOrEmpty(app.Name) && !m_appChache.ContainsKey(app.Name))
                        m_appChache.Add(app.Name, app);
                }
            }
        }

        private CYVIVEXClassList<ContentClass> LoadApplications(string appName)
        {
            return Environment.CYVIVEXDataFactory().GetContentObjects(ApplicationContext.SystemMetaClass(Environment), appName);
        }

        /// <summary>
        /// Names that are not found are not cached, so each lookup of an unknown name queries the
        /// data factory again; callers must pass a non-null name because the dictionary lookup does
        /// not accept null.
        /// </summary>
        public bool TryGetApplication(string appName, out ApplicationContext application)
        {
            application = null;

            // Reads under the lock and loads the cache first if it has not been loaded yet.
            lock (cacheLock)
            {
                if (!Initialized)
                    Initialize();
                if (m_appChache.TryGetValue(appName, out application)) return true;
            }

            var apps = LoadApplications(appName);
            // Only the first result is used, and only when it is an ApplicationContext.
            if (apps != null && apps.Count > 0 && apps[0] is ApplicationContext)
            {
                application = (ApplicationContext)apps[0];

                lock (cacheLock)
                {
                    // Another thread may have added the same name while the load ran outside the
                    // lock; the existing entry is then kept, though this call still returns its
                    // own loaded instance.
                    if (!m_appChache.ContainsKey(appName))
                    {
                        m_appChache.Add(appName, application);
                    }
                }
            }

            return application != null;
        }

        /// <summary>
        /// Returns true only when both names are non-empty, the application is found and it has a
        /// context of that name.
        /// </summary>
        public virtual bool GetApplicationAndContext(string appName, string contextName, out ApplicationContext application, out Context context)
        {
            application = null;
            context = null;

            lock (cacheLock)
            {
                if (!Initialized)
                    Initialize();
            }

            if (!string.IsNullOrEmpty(appName) && !string.IsNullOrEmpty(contextName))
            {
                if (TryGetApplication(appName, out application))
                {
                    context = application.Context(contextName);
                    return context != null;
                }
            }

            return false;
        }
    }
}
