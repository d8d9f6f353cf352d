using CYVIVEX.Kernel;

namespace CYVIVEX.Interface.Scanner
{
    /// <summary>
    /// Scan for <see cref="Proxy"/>s which should be exported.
    /// </summary>
    public class ProxyExportScanner : BaseProxyScanner
    {
        public ProxyExportScanner(MetaProxy scannedType) : base(scannedType)
        {
        }

        /// <summary>
        /// Validates if <see cref="Proxy"/> targets export value hash signature and is not marked as deleted.
        /// </summary>
        /// <param name="proxy"></param>
        /// <returns></returns>
        protected override bool ValidateSingleRawResult(Proxy proxy)
        {
            if (proxy != null)
            {
                return !proxy.ExportDeleted && !proxy.CalculateExportTargetHashCode().Equals(proxy.EXPORT_HASH);
            }

            return false;
        }
    }
}
