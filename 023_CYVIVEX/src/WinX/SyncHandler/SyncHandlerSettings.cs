using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using System.ComponentModel;

namespace CYVIVEX.WinX.SyncHandler
{
    /// <summary>
    /// DTO für die Einstellungen
    /// </summary>
    public class SyncHandlerSettings : ISyncHandlerSettings
    {
        /// <summary>
        /// IP-Adresse des Auth-Servers
        /// </summary>
        public string AuthServer { get; set; }
        /// <summary>
        /// Anschlussnummer
        /// </summary>
        public int AuthPort { get; set; }
        /// <summary>
        /// Name des Auth-Dienstes
        /// </summary>
        public string AuthService { get; set; }
        /// <summary>
        /// Name des aktuellen Kontexts
        /// </summary>
        public string Context { get; set; }
        /// <summary>
        /// Name des aktuellen Programms.
        /// </summary>
        public string Application { get; set; }
        /// <summary>
        /// Satellitenname
        /// </summary>
        public string Satellite { get; set; }
        /// <summary>
        /// Servicename für die Datenverwaltungseinheit
        /// </summary>
        public string ContentService { get; set; }
        /// <summary>
        /// Das Verbindungsprotokoll für die Datenverwaltung - http/https
        /// </summary>
        public string ContentProtocol { get; set; }
        /// <summary>
        /// Das Verbindungsprotokoll für die Authentifizierung - http/https
        /// </summary>
        public string AuthProtocol { get; set; }
        /// <summary>
        /// Verbindungsadresse der Datenverwaltungseinheit
        /// </summary>
        public string ContentServer { get; set; }
        /// <summary>
        /// Verbindungsanschluß der Datenverwaltungseinheit
        /// </summary>
        public int ContentPort { get; set; }

        /// <summary>
        /// Die Operation, die unmittelbar nach dem Login ausgeführt werden soll.
        /// </summary>
        [DefaultValue(SyncMode.ContentAndInfrastructure)]
        public SyncMode InitialSyncMode { get; set; }

        /// <summary>
        /// Implizite Konfiguration der Service-Url
        /// </summary>
        [DefaultValue(ServiceConfig.UseLegacy)]
        public ServiceConfig ContentServiceConfig { get; set; }

        /// <summary>
        /// Auswählbare Eigenschaft - Beispielsweise <code>ContentOnly;ContentAndInfrastructure</code>
        /// </summary>
        public string AvailableSyncModes { get; set; }

        /// <summary>
        /// Verbindungs-Timeout in Sekunden.
        /// Default: 300 Sekunden
        /// </summary>
        public int ConnectionTimeOut { get; set; } = 300;
    }
}
