/*
 * Scans the instances of one MetaProxy and keeps those that the subclass's ValidateSingleRawResult
 * accepts. Scan checks Initialized, gets the raw proxies from the overridable ScanRawCollection
 * and filters them in order. The base class counts as initialized when ScannedType is set, and
 * both methods throw when it is not.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface.Scanner
{
    /// <summary>
    /// Base implementation of <see cref="IProxyScanner"/>
    /// </summary>
    public abstract class BaseProxyScanner : IProxyScanner
    {
        public virtual MetaProxy ScannedType
        {
            get;
            protected set;
        }

        public BaseProxyScanner(MetaProxy scannedType)
        {
            ScannedType = scannedType;
        }

        protected virtual IEnumerable<Proxy> ScanRawCollection()
        {
            if (Initialized())
            {
                // A null instance collection gives an empty list rather than an error.
                var rawResults = ScannedType.Instances();

                if (rawResults != null)
                {
                    return rawResults.ConvertToProxies();
                }

                return new CYVIVEXClassList<Proxy>();
            }

            throw new Exception("Scanner not initialized.");
        }

        protected abstract bool ValidateSingleRawResult(Proxy proxy);

        public virtual bool Initialized()
        {
            return ScannedType != null;
        }

        /// <summary>
        /// Scan raw collecion and validate <see cref="Proxy"/>s with <see cref="ValidateSingleRawResult"/>.
        /// </summary>
        /// <returns>Collection of <see cref="Proxy"/>s.</returns>
        public virtual IEnumerable<Proxy> Scan()
        {
            if (Initialized())
            {
                CYVIVEXClassList<Proxy> validatedList = new CYVIVEXClassList<Proxy>();

                var rawResultList = ScanRawCollection();

                if (rawResultList != null)
                {
                    // A null raw collection gives an empty result; otherwise accepted proxies keep
                    // their raw order.
                    foreach (var item in rawResultList)
                    {
                        if (ValidateSingleRawResult(item))
                        {
                            validatedList.Add(item);
                        }
                    }
                }

                return validatedList;
            }

            throw new Exception("Scanner not initialized.");
        }
    }
}
