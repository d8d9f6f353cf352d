/*
 * Registers proxies and lists those registered and those not registered.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public interface IProxyTransactionManager
    {
        void RegisterProxy(Proxy proxy);

        CYVIVEXClassList<Proxy> RegisteredProxies();

        CYVIVEXClassList<Proxy> UnRegisteredProxies();
    }
}
