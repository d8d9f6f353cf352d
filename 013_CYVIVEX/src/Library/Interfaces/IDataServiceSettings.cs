/*
 * Holds the settings passed to IDataServiceSyncHandler.Initialize: context, application, client
 * info, content endpoint parts, timeout, service config and the IDataFactory. Unlike
 * IConnectionSettings, the port, timeout and config here are not nullable.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Library.Enum;

namespace CYVIVEX.Library.Interfaces
{
    public interface IDataServiceSettings
    {
        string Context { get; set; }
        string Application { get; set; }
        ClientInfo ClientInfo { get; set; }
        string ContentService { get; set; }
        string ContentProtocol { get; set; }
        string ContentServer { get; set; }
        int ContentPort { get; set; }
        int ConnectionTimeOut { get; set; }
        ServiceConfig ContentServiceConfig { get; set; }
        IDataFactory DataFactory { get; set; }
    }
}
