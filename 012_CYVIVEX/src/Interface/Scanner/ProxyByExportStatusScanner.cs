using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface.Scanner
{
    /// <summary>
    /// Scan for <see cref="Proxy"/>s with export status filter <see cref="ProxyExportStatus"/>. 
    /// </summary>
    public class ProxyByExportStatusScanner : ProxyByStatusScanner
    {
        private ProxyExportStatus m_scannedStatus;
        /// <summary>
        /// Export status to scan (<see cref="ProxyExportStatus"/>.
        /// </summary>
        public ProxyExportStatus ScannedStatus
        {
            get
            {
                return m_scannedStatus;
            }
            // Changing the status drops the cached query so it is rebuilt with the new value.
            // Setting the same value keeps it.
            set
            {
                if (value != m_scannedStatus)
                {
                    QueryInstance = null;
                }

                m_scannedStatus = value;
            }
        }

        /// <summary>
        /// In the base constructor QueryInstance is not built yet, so Initialized() creates it
        /// lazily with this status.
        /// </summary>
        public ProxyByExportStatusScanner(MetaProxy scannedType, ProxyExportStatus status) : base(scannedType)
        {
            ScannedStatus = status;
        }

        /// <summary>
        /// Status-property to scan for (<see cref="SystemStrings.PROXY_EXPORT_STATUS"/>).
        /// </summary>
        protected override string StatusPropertyName
        {
            // Null when the environment does not define the export status property name, which
            // makes query initialization fail.
            get
            {
                string statusString;
                if (ScannedType != null && ScannedType.Environment != null && ScannedType.Environment.TryGetSystemString(SystemStrings.PROXY_EXPORT_STATUS, out statusString))
                {
                    return statusString;
                }

                return null;
            }
        }

        /// <summary>
        /// Status-value to scan for <see cref="ScannedStatus"/>.
        /// </summary>
        protected override int StatusValue
        {
            get
            {
                return (int)ScannedStatus;
            }
        }
    }
}
