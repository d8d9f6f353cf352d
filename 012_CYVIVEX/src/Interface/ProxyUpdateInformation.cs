/*
 * Wraps a proxy with an import status for reporting an update; UpdatedReferences returns a new
 * empty list on every call.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public class ProxyUpdateInformation : ProxyUpdateInformationBase
    {
        public ProxyUpdateInformation(Proxy proxy)
        {
            ProxyInstance = proxy;
        }

        public virtual ProxyImportStatus Status
        {
            get;
            set;
        }

        public virtual CYVIVEXClassList<Proxy> UpdatedReferences()
        {
            return new CYVIVEXClassList<Proxy>();
        }
    }
}
