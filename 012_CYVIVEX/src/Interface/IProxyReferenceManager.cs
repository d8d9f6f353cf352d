/*
 * Processes a proxy's references and tries to set its target, reporting success as a bool.
 */
namespace CYVIVEX.Interface
{
    public interface IProxyReferenceManager
    {
        void ProcessReferences(Proxy proxy);

        bool TrySetTarget(Proxy proxy);
    }
}
