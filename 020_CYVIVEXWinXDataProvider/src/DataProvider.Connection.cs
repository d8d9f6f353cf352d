using System;
using System.Threading.Tasks;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataProvider
{
    public partial class DataProvider : IDataProvider
    {
        /// <summary>
        /// The connect behind Connect, ReConnect and SetSyncModeManual: remembers the profile, takes the requested sync
        /// mode and establishes the connection while the provider reports itself initializing (reads and writes to the
        /// service wait for its end). A failed connect leaves no sync handler subscriptions behind.
        /// </summary>
        private async Task<bool> ConnectWithProfile(string userName, string profile, SyncMode syncMode, string masterDatabaseName)
        {
            ProfileName = profile;
            m_logoutTriggered = false;
            m_syncMode = syncMode;

            OnInitializationChanged(true);
            if (await EstablishConnection(userName, profile, syncMode, masterDatabaseName))
            {
                OnInitializationChanged(false);
                return true;
            }

            DetachSyncHandlerEvents();
            return false;
        }

        /// <summary>
        /// The sync handler settings for a connect: those handed to Connect(settings) with the requested initial sync
        /// mode; null while none were handed in.
        /// </summary>
        private ISyncHandlerSettings GenerateSyncHandlerSettings(string userName, string profile, SyncMode initialSyncMode, string masterDatabaseName)
        {
            var current = m_currentSyncHandlerSettings;
            if (current == null)
                return null;

            return new DataProviderSettings()
            {
                AuthServer = current.AuthServer,
                AuthPort = current.AuthPort,
                AuthService = current.AuthService,
                AuthProtocol = current.AuthProtocol,
                Context = current.Context,
                Application = current.Application,
                Satellite = current.Satellite,
                ContentService = current.ContentService,
                ContentProtocol = current.ContentProtocol,
                ContentServer = current.ContentServer,
                ContentPort = current.ContentPort,
                ContentServiceConfig = current.ContentServiceConfig,
                ConnectionTimeOut = current.ConnectionTimeOut,
                InitialSyncMode = initialSyncMode
            };
        }

        /// <summary>
        /// The branch below an entry point, as branch download loads it before going offline: all child levels, no
        /// parents.
        /// </summary>
        internal GetContentLevelsTask CreateGetContentLevelTask(Guid entryPoint)
        {
            return CreateGetContentLevelTask(null, entryPoint, -1, 0, true);
        }
    }
}
