using System;
using CYVIVEX.Data;
using CYVIVEX.Kernel;

namespace CYVIVEX.SmartStudio.Startup
{
    /// <summary>
    /// Opens the CYVIVEX environment of a database for the studio: the data layer's environment
    /// helper connects with the settings' connect string and creates and initializes the
    /// environment (with its customizing) as the user of this machine, asking the user through the
    /// studio's UIContext when the database's schema is to be set up or upgraded.
    /// </summary>
    public class CYVIVEXConnection
    {
        public CYVIVEXEnvironment CYVIVEXEnvironment { get; private set; }

        /// <summary>
        /// True when the environment could be created; it is then in CYVIVEXEnvironment.
        /// </summary>
        public bool InitDatabase(IDBSettings settings)
        {
            var helper = new CYVIVEXEnvironmentHelper(settings.ConnectString)
            {
                RecordLifeTime = settings.RecordLifeTime,
                UIContext = new StudioUIContext(),
                EnableDatabaseAdaptation = true
            };
            if (!helper.Initialize().Result)
                return false;

            CYVIVEXEnvironment = helper.Environment;
            return true;
        }
    }
}
