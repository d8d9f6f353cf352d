/*
 * Settable settings for the data service: context, application, satellite, content service,
 * protocol, server, port and connection timeout, plus a service config and the data factory handed
 * to it.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IDataServiceSettings
    {
        string Context { get; set; }
        string Application { get; set; }
        string Satellite { get; set; }
        string ContentService { get; set; }
        string ContentProtocol { get; set; }
        string ContentServer { get; set; }
        int ContentPort { get; set; }
        int ConnectionTimeOut { get; set; }
        CYVIVEX.WinX.Library.Enum.ServiceConfig ContentServiceConfig { get; set; }

        IDataFactory DataFactory { get; set; }
    }
}
