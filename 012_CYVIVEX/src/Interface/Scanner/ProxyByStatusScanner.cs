using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface.Scanner
{
    /// <summary>
    /// Scanner for proxy instances with a <see cref="Query"/> based on an property-value status.
    /// </summary>
    public abstract class ProxyByStatusScanner : BaseProxyScanner
    {
        /// <summary>
        /// Status-value to scan for.
        /// </summary>
        protected abstract int StatusValue { get; }
        /// <summary>
        /// Status-property to scan for.
        /// </summary>
        protected abstract string StatusPropertyName { get; }
        
        /// <summary>
        /// <see cref="CYVIVEX.Kernel.Query"/> to find <see cref="Proxy"/> instances. Must be initialized in <see cref="InitQueryInstance"/> and clearlen in constructor or <see cref="ScannedType"/> property.
        /// </summary>
        protected virtual Query QueryInstance { get; set; }

        public ProxyByStatusScanner(MetaProxy scannedType) : base(scannedType)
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

            // Compares against the current type before assigning it. Whenever the flag comes out
            // true, the cached query is discarded.
            protected set
            {
                bool scannedTypeChanged = false;

                if (ScannedType == null)
                {
                    scannedTypeChanged = value == null;
                }
                else
                {
                    scannedTypeChanged = !ScannedType.Equals(value);
                }

                if (scannedTypeChanged)
                {
                    QueryInstance = null;
                }

                base.ScannedType = value;
            }
        }

        /// <summary>
        /// Init <see cref="QueryInstance"/> based on <see cref="StatusPropertyName"/> and <see cref="StatusValue"/>.
        /// </summary>
        /// <returns>bool indicating if the initialization was successful.</returns>
        protected virtual bool InitQueryInstance()
        {
            string statusPropertyName = StatusPropertyName;

            if (!string.IsNullOrEmpty(statusPropertyName) && ScannedType != null)
            {
                CYVIVEXEnvironment env = ScannedType.Environment;

                if (env != null)
                {
                    QueryInstance = Query.CreateTemporaryInstance(ScannedType.Environment, ScannedType);

                    string tmpStatus;
                    // The export status system string is required here even for the import
                    // scanner; when it is missing, QueryInstance is discarded again and false is
                    // returned.
                    if (env.TryGetSystemString(SystemStrings.PROXY_EXPORT_STATUS, out tmpStatus))
                    {
                        QueryInstance.AddSearchCriterion<int>(statusPropertyName, -1, StatusValue, QuerySearchItemOperator.Equals, true);

                        return true;
                    }

                    QueryInstance = null;
                }
            }

            return false;
        }

        /// <summary>
        /// Initialization is lazy: the first call builds the query, and later calls reuse it until
        /// the type or status changes.
        /// </summary>
        public override bool Initialized()
        {
            if(QueryInstance != null)
            {
                return true;
            }

            return InitQueryInstance();
        }

        /// <summary>
        /// The raw set is the query result rather than every instance. A null result becomes an
        /// empty list.
        /// </summary>
        protected override IEnumerable<Proxy> ScanRawCollection()
        {
            if (Initialized())
            {
                var rawResults = QueryInstance.Evaluate();

                if (rawResults != null)
                {
                    return rawResults.ConvertToProxies();
                }

                return new CYVIVEXClassList<Proxy>();
            }

            throw new Exception("Scanner not initialized.");
        }

        protected override bool ValidateSingleRawResult(Proxy proxy)
        {
            return proxy != null;
        }
    }
}
