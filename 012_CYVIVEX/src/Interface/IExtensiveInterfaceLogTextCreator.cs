/*
 * Writes a detailed log from the proxy update results of an interface run.
 */
using System.Collections.Generic;

namespace CYVIVEX.Interface
{
    public interface IExtensiveInterfaceLogTextCreator
    {
        void LogExtensiveInterfaceLog(IList<ProxyUpdateInformationBase> results);
    }
}
