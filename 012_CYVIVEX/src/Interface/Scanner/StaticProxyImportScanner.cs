using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface.Scanner
{
    /// <summary>
    /// This scanner avoids getting all raw results through the underlying <see cref="CYVIVEXObject"/>-implementation which is much faster. Compared to 
    /// <see cref="ProxyImportScanner"/> much less results are the base for the <see cref="Proxy"/> validation.
    /// </summary>
    public class StaticProxyImportScanner : ProxyImportScanner
    {
        /// <summary>
        /// <see cref="CYVIVEX.Kernel.Query"/> to find <see cref="Proxy"/> instances. Must be initialized in <see cref="InitQueryInstance"/> and clearlen in constructor or <see cref="ScannedType"/> property.
        /// </summary>
        protected virtual Query QueryInstance { get; set; }

        public StaticProxyImportScanner(MetaProxy scannedType) : base(scannedType)
        {
        }

        /// <summary>
        /// Override to cleanup <see cref="QueryInstance"/> when scanned type changes and init <see cref="QueryInstance"/> with correct values.
        /// </summary>
        public override MetaProxy ScannedType
        {
            get
            {
                return base.ScannedType;
            }

            protected set
            {
                base.ScannedType = value;

                InitQueryInstance();
            }
        }

        /// <summary>
        /// Selects proxies with no import version or with an import version lower than the current
        /// version. Unlike the export variant, ScannedType is not null-checked.
        /// </summary>
        protected virtual bool InitQueryInstance()
        {
            CYVIVEXEnvironment CYVIVEX = ScannedType.Environment;
            if (CYVIVEX != null)
            {
                QueryInstance = Query.CreateTemporaryInstance(ScannedType.Environment, ScannedType);

                string currentVersion;
                string propertyImportVersion;

                if ((QueryInstance != null) && CYVIVEX.TryGetSystemString(SystemStrings.VERSION, out currentVersion) &&
                    CYVIVEX.TryGetSystemString(SystemStrings.PROXY_IMPORT_VERSION, out propertyImportVersion))
                {
                    QueryInstance.AddSearchCriterion<int>(propertyImportVersion, -1, 0, QuerySearchItemOperator.IsNull, true);
                    // Passing false makes this criterion OR-combined with the IsNull check.
                    QueryInstance.AddLogicalSearchCriterion(currentVersion, -1, propertyImportVersion, -1, QuerySearchItemOperator.GreaterThan, false);

                    return true;
                }
            }

            return false;
        }

        protected override IEnumerable<Proxy> ScanRawCollection()
        {
            if (!Initialized())
            {
                throw new Exception("Scanner not initialized.");
            }

            var collection = QueryInstance.Evaluate();

            return collection.ConvertToProxies();
        }

        /// <summary>
        /// Requires both a scanned type and a built query.
        /// </summary>
        public override bool Initialized()
        {
            return base.Initialized() && QueryInstance != null;
        }
    }
}
