/*
 * Base controller that keeps per-session objects in the ASP.NET session: the data provider,
 * navigation and tree memory, temporary content and the query cache. Whenever the request's
 * Session is null, most members fall back to a session handed in through SetTempSession. The
 * ClassificationHandler and ScanManagerAwaitable are created lazily from SessionDataProvider, and
 * custom icons are cached per controller instance. View names for index pages depend on a
 * configuration flag, and DebugConnect can sign in automatically while a debugger is attached.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using CYVIVEX.Contract;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.WebClient.Config;
using CYVIVEX.WebClient.DataProvider;
using CYVIVEX.WebClient.Models;

namespace CYVIVEX.WebClient.Controllers
{
    /// <summary>
    /// CYVIVEXBaseController which keeps important objects, i.e. ClassificationHandler etc...
    /// </summary>
    public class CYVIVEXControllerBase : Controller
    {
        /// <summary>
        /// Cleared whenever SessionDataProvider creates a new data provider, so the next access
        /// rebuilds it against the new provider.
        /// </summary>
        private ClassificationHandler m_classificationHandler;

        private ScanManagerAwaitable m_scanManager;
        /// <summary>
        /// Static, so it is shared by every controller instance in every session; only the
        /// QueryCache setter assigns it.
        /// </summary>
        private static Dictionary<Guid, CYVIVEXPropertyListViewModel> m_queryCache = new Dictionary<Guid, CYVIVEXPropertyListViewModel>();

        /// <summary>
        /// Used wherever Session is null; if it was never set either, the session-based members
        /// throw a NullReferenceException.
        /// </summary>
        private HttpSessionStateBase m_tempSession;

        /// <summary>
        /// Per instance, so cached icons last only as long as this controller object, keyed by icon
        /// id.
        /// </summary>
        private Dictionary<Guid, byte[]> m_CustomIconCache = new Dictionary<Guid, byte[]>();

        private const string c_indexPath = "Index";
        private const string c_documentIndexPath = "DocumentIndex";
        private const string c_dynIndexPath = "DynamicIndex";
        private const string c_dynDocumentIndexPath = "DynamicDocumentIndex";

        /// <summary>
        /// The config key "client:DynamicPropertyEdit" defaults to false; true selects
        /// "DynamicIndex" instead of "Index".
        /// </summary>
        public string IndexPath
        {
            get
            {
                if (WebConfigHelper.GetBool("client:DynamicPropertyEdit", false))
                {
                    return c_dynIndexPath;
                }
                return c_indexPath;
            }
        }

        public string DocumentIndexPath
        {
            get
            {
                if (WebConfigHelper.GetBool("client:DynamicPropertyEdit", false))
                {
                    return c_dynDocumentIndexPath;
                }
                return c_documentIndexPath;
            }

        }

        /// <summary>
        /// Must be called before any session-based member is used on a controller whose Session is
        /// null.
        /// </summary>
        public void SetTempSession(HttpSessionStateBase session)
        {
            m_tempSession = session;
        }

        public ClassificationHandler ClassificationHandler
        {
            get
            {
                if (m_classificationHandler == null)
                    m_classificationHandler = new ClassificationHandler(SessionDataProvider);
                return m_classificationHandler;
            }
        }

        /// <summary>
        /// Reading the entry with `as` gives null when it is missing or holds another type.
        /// </summary>
        protected NavigationMemory NavigationMemory
        {
            get { 
                var session = Session;
                if (session == null)
                {
                    session = m_tempSession;
                }
                return session["NavigationMemory"] as NavigationMemory; 
            }
        }

        protected NavigationMemory TreeMemory
        {
            get {
                var session = Session;
                if (session == null)
                {
                    session = m_tempSession;
                }
                return session["TreeMemory"] as NavigationMemory; 
            }
        }

        protected WebClientDataProvider SessionDataProvider
        {
            get
            {
                var session = Session;
                if (session == null)
                {
                    session = m_tempSession;
                }
                // The Kernel keeps one provider per session ID; when none exists, or it is not a
                // WebClientDataProvider, a new one is created, stored in the session, registered
                // with the Kernel, and the cached handler is dropped.
                var dataProvider = CYVIVEX.Kernel.Kernel.GetDataProvider(session.SessionID) as WebClientDataProvider;
                if (dataProvider == null)
                {
                    m_classificationHandler = null;
                    dataProvider = new WebClientDataProvider(session.SessionID, new DocumentMemoryStorage(session.SessionID));
                    session["DataProvider"] = dataProvider;
                    CYVIVEX.Kernel.Kernel.SetDataProvider(dataProvider);
                }
                else if(session["DataProvider"] == null)
                {
                    session["DataProvider"] = dataProvider;
                }

                // The session entry, not the Kernel's copy, is what callers receive.
                return session["DataProvider"] as WebClientDataProvider;
            }

            // Writes only the session entry; nothing is registered with the Kernel.
            set
            {
                var session = Session;
                if (session == null)
                {
                    session = m_tempSession;
                }

                session["DataProvider"] = value;

            }
        }

        protected IWinXContent TemporaryContent
        {
            get
            {
                IWinXContent content = null;
                // Any exception while reading the session is swallowed, and the getter then
                // returns null.
                try
                {
                    content = (Session["TemporaryContent"] as IWinXContent);
                }
                catch (Exception)
                {

                    //munching it
                }
                return content;
            }
            set {
                var session = Session;
                if (session == null)
                {
                    session = m_tempSession;
                }
                session["TemporaryContent"] = value;
            
            }

        }

        /// <summary>
        /// Returns false unless a connection was attempted and succeeded; an attempt needs a
        /// provider that is not signed in and an attached debugger.
        /// </summary>
        internal async Task<bool> DebugConnect()
        {
            bool result = false;
            if (SessionDataProvider != null && !SessionDataProvider.IsSignedIn)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    //Auto login 
                    var loginData = WebConfigHelper.GetStrings("debug:login", ';');
                    if (loginData != null && loginData.Length > 0 && !string.IsNullOrWhiteSpace(loginData[0]))
                    {
                        result = await SessionDataProvider.ConnectAwaitable(loginData[0], loginData.Length > 1 ? loginData[1] : "",
                            WebConfigHelper.GetDataProviderSettings());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Created on first use from SessionDataProvider; the setter can replace it.
        /// </summary>
        protected ScanManagerAwaitable ScanManager
        {
            get
            {
                if (m_scanManager == null)
                    m_scanManager = new ScanManagerAwaitable(SessionDataProvider);
                return m_scanManager;
            }
            set { m_scanManager = value; }
        }

        public Dictionary<Guid, CYVIVEXPropertyListViewModel> QueryCache
        {
            get
            {
                var session = Session;
                if (session == null)
                {
                    session = m_tempSession;
                }
                // An empty dictionary is stored on first access, so the getter returns null only
                // if the entry holds another type.
                if (session["QueryCache"] == null)
                {
                    session["QueryCache"] = new Dictionary<Guid, CYVIVEXPropertyListViewModel>();
                }
                return session["QueryCache"] as Dictionary<Guid, CYVIVEXPropertyListViewModel>;
            }
            set { m_queryCache = value; }
        }

        /// <summary>
        /// Tries the content's own icon through the icon classifications, first from the cache and
        /// then from the local icon object, and otherwise falls back to the meta definition's icon.
        /// </summary>
        protected virtual async Task<byte[]> LoadCustomIconImage(IWinXContent content)
        {
            if (content != null)
            {
                var objectWithIconClassification = SessionDataProvider.GetClassificationManager().GetObjectWithIconClassification();
                var iconClassification = SessionDataProvider.GetClassificationManager().GetIconClassification();
                Guid iconId;
                if (objectWithIconClassification.FullfilledBy(content)
                    && objectWithIconClassification.TryGetIconID(content, out iconId))
                {
                    byte[] icon = null;
                    // A cache hit returns at once without looking up the icon object.
                    if (m_CustomIconCache.TryGetValue(iconId, out icon))
                    {
                        return icon;
                    }

                    var iconObject = SessionDataProvider.GetLocalContentObject(iconId);
                    if (iconObject != null && iconClassification.FullfilledBy(iconObject) && iconClassification.TryGetIcon(iconObject, out icon))
                    {
                        // The key check prevents Add from throwing if the id is already present.
                        if (!m_CustomIconCache.ContainsKey(iconId))
                        {
                            m_CustomIconCache.Add(iconId, icon);
                        }
                        return icon;
                    }
                }
            }

            // Null content gives null; non-null content also ends up here whenever the custom icon
            // could not be resolved.
            return content == null ? null : await SessionDataProvider.GetMetaDefinitionIcon(content.MetaUID);
        }
    }
}
