/*
 * Holds connection settings, extending ISettingsBase, for two endpoints: an authentication one and
 * a content one. Each endpoint is given by protocol, server, port, service name and a
 * ServiceConfig. The settings also carry a signaling server, an application and a context.
 */
using CYVIVEX.Library.Enum;

namespace CYVIVEX.Library.Interfaces
{
    //Interface to derive from classes that handle ConnectionSettings 
    public interface IConnectionSettings : ISettingsBase
    {
        string Application { get; set; }
        /// <summary>
        /// The ports, both configs, sync mode and timeout are nullable here, so an unset value
        /// differs from zero. IDataServiceSettings declares its content port, timeout and config as
        /// non-nullable.
        /// </summary>
        int? AuthenticationPort { get; set; }
        string AuthenticationProtocol { get; set; }
        string AuthenticationServer { get; set; }
        string AuthenticationService { get; set; }
        ServiceConfig? AuthenticationServiceConfig { get; set; }
        int? ContentPort { get; set; }
        string ContentProtocol { get; set; }
        string ContentServer { get; set; }
        string ContentService { get; set; }
        string Context { get; set; }
        SyncMode? SyncMode { get; set; }
        ServiceConfig? ContentServiceConfig { get; set; }
        int? ConnectionTimeOut { get; set; }
       
        string SignalingServer { get; set; }
    }
}
