using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Enum;

namespace CYVIVEX.Library
{
    /// <summary>
    /// Implements the interface <see cref="CYVIVEX.Library.Interfaces.IDataServiceSettings"/>
    /// </summary>
    public class DataServiceSettings : IDataServiceSettings
    {
        /// <summary>
        /// Context of the DataProvider. If a user logged on with the SL_1 Database the 
        /// context will be supplied with the same value e.g. 'SL_1'. The context is the same
        /// as a database schema and differes between CYVIVEXData.
        /// </summary>
        public string Context { get; set; }
        /// <summary>
        /// Application of the DataProvider.
        /// </summary>
        public string Application { get; set; }
        /// <summary>
        /// ClientInfo with info about the Client on which the application wil run.
        /// This data will be supplied to the <see cref="CYVIVEX.Library.Interfaces.IDataProvider"/>
        /// user on every SessionUserLogon which will forward It to the EndpointExtension for logging. 
        /// </summary>
        public CYVIVEX.Kernel.ClientInfo ClientInfo { get; set; }

        /// <summary>
        /// Content service address with port if service listens on another port then TCP (80) <see cref="CYVIVEX.Kernel.ClientInfo"/>.
        /// </summary>
        public string ContentService { get; set; }

        /// <summary>
        /// Content protocol (http, https, net.pipe)
        /// </summary>
        public string ContentProtocol { get; set; }

        /// <summary>
        /// Authorization protocol (http, https, net.pipe)
        /// </summary>
        public string AuthProtocol { get; set; }

        /// <summary>
        /// Name or IP address of server
        /// </summary>
        public string ContentServer { get; set; }

        /// <summary>
        /// Concerned data factory (e.g. SQLite, FireBird, MySQL...)
        /// </summary>
        public IDataFactory DataFactory { get; set; }

        /// <summary>
        /// Port number if other then the default (TCP->80) port <see cref="CYVIVEX.Kernel.ClientInfo"/>.
        /// </summary>
        public int ContentPort { get; set; }

        /// <summary>
        /// Timeout for securety services
        /// </summary>
        public int ConnectionTimeOut { get; set; }

        /// <summary>
        /// Configuration for content retrival (LAN or WAN)
        /// </summary>
        public ServiceConfig ContentServiceConfig { get; set; }
    };
}
