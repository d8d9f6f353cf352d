namespace CYVIVEX.DataService
{
    /// <summary>
    /// The sync handlers' base: the WinX base (header names, service version, task helpers) plus
    /// the device headers this client sends at login, named as the USAM service reads them.
    /// </summary>
    public class ServiceSyncHandlerBase : CYVIVEX.WinX.DataService.ServiceSyncHandlerBase
    {
        public const string OS_TYPE_HEADER = "os";

        public const string OS_VERSION_CODE_HEADER = "versioncode";

        public const string MANUFACTURER_HEADER = "manufacturer";

        public const string MODEL_HEADER = "model";
    }
}
