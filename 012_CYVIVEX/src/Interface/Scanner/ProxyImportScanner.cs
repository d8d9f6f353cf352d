using CYVIVEX.Kernel;

namespace CYVIVEX.Interface.Scanner
{
    /// <summary>
    /// Scan for <see cref="Proxy"/>s which should be imported.
    /// </summary>
    public class ProxyImportScanner : BaseProxyScanner
    {
        public ProxyImportScanner(MetaProxy scannedType) : base(scannedType)
        {
        }

        /// <summary>
        /// Validates if <see cref="Proxy"/> targets import value hash signature and is not marked as deleted.
        /// </summary>
        /// <param name="proxy"></param>
        /// <returns></returns>
        protected override bool ValidateSingleRawResult(Proxy proxy)
        {
            // A proxy deleted on import is selected only while its target still exists and is not
            // deleted, so the deletion can still be carried over.
            if (proxy != null)
            {             
                if (proxy.ImportDeleted)
                {
                    return proxy.Target != null && !proxy.Target.IsDeleted;
                }

                // Otherwise it is selected when the import hash differs from the stored
                // IMPORT_HASH.
                return !proxy.ImportTargetHashCode().Equals(proxy.IMPORT_HASH);
            }

            return false;
        }
    }
}
