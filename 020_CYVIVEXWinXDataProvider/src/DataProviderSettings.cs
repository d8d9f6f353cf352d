/*
 * Settings for the data provider, taking every value from the inherited sync handler settings.
 */
using CYVIVEX.WinX.SyncHandler;

namespace CYVIVEX.WinX.DataProvider
{
    public class DataProviderSettings : SyncHandlerSettings
    {
        public DataProviderSettings()
            : base()
        {
        }
    }
}
