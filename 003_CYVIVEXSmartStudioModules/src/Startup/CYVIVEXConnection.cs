using System;
using CYVIVEX.Data;
using CYVIVEX.Kernel;

namespace CYVIVEX.SmartStudio.Startup
{
    /// <summary>
    /// Opens the CYVIVEX environment of a database for the studio: connects with the settings'
    /// connect string and lets the data layer create and initialize the environment (with its
    /// customizing), as the user of this machine, asking the user through the studio's UIContext
    /// when the database's schema is to be set up or upgraded. The file storage is chosen from the
    /// database's storage mode (Azure blob storage or the local file system).
    /// </summary>
    public class CYVIVEXConnection
    {
        public CYVIVEXEnvironment CYVIVEXEnvironment { get; private set; }

        /// <summary>
        /// True when the environment could be created; it is then in CYVIVEXEnvironment.
        /// </summary>
        public bool InitDatabase(IDBSettings settings)
        {
            var provider = new StudioDataProvider { ConnectString = settings.ConnectString };
            if (!provider.OpenConnection())
                return false;

            var parameter = new EnvironmentParamter()
            {
                ValidityDuration = settings.RecordLifeTime,
                Language = settings.Language,
                InitCustomizing = true,
                LoginName = Environment.UserName,
                DomainName = Environment.UserDomainName,
                SatelliteName = Environment.MachineName,
                UIContext = new StudioUIContext()
            };
            IEnvironmentInitInfo info = provider.CreateEnvironment(parameter).Result;
            if (info == null || !info.OK)
                return false;

            CYVIVEXEnvironment = info.Environment;
            return true;
        }

        private class StudioDataProvider : CYVIVEXConnectionDataProvider
        {
            public override IEnvironmentInitializer EnvironmentInitializer(CYVIVEXEnvironment environment)
            {
                return new CYVIVEXCloudEnvironmentInitializer(environment);
            }
        }
    }
}
