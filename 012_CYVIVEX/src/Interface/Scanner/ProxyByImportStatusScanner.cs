using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface.Scanner
{
    /// <summary>
    /// Scan for <see cref="Proxy"/>s with import status filter <see cref="ProxyImportStatus"/>. 
    /// </summary>
    public class ProxyByImportStatusScanner : ProxyByStatusScanner
    {
        private ProxyImportStatus m_scannedStatus;
        /// <summary>
        /// Import status to scan (<see cref="ProxyImportStatus"/>.
        /// </summary>
        public ProxyImportStatus ScannedStatus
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
        public ProxyByImportStatusScanner(MetaProxy scannedType, ProxyImportStatus status) : base(scannedType)
        {
            ScannedStatus = status;
        }

        /// <summary>
        /// Status-property to scan for (<see cref="SystemStrings.PROXY_IMPORT_STATUS"/>).
        /// </summary>
        protected override string StatusPropertyName
        {
            // Null when the environment does not define the import status property name, which
            // makes query initialization fail.
            get
            {
                string statusString;
                if (ScannedType != null && ScannedType.Environment != null && ScannedType.Environment.TryGetSystemString(SystemStrings.PROXY_IMPORT_STATUS, out statusString))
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
