/*
 * Runs an interface over its target meta proxies and returns the proxy update results.
 */
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public interface IInterfaceExecutor
    {
        IEnumerable<MetaProxy> TargetMetaProxies { get; set; }

        IList<ProxyUpdateInformationBase> Execute();
    }
}
