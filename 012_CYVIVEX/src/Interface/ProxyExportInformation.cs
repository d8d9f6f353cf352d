using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    /// <summary>
    /// Result of writing a target object's values to the export side of its proxy.
    /// </summary>
    public class ProxyExportInformation : ProxyUpdateInformationBase
    {
        public ProxyExportInformation(Proxy proxy)
        {
            ProxyInstance = proxy;
        }

        public virtual ProxyExportStatus Status
        {
            get;
            set;
        }
    }
}
