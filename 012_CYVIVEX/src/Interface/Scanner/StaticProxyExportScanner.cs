using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface.Scanner
{
    /// <summary>
    /// This scanner avoids getting all raw results through the underlying <see cref="CYVIVEXObject"/>-implementation which is much faster. Compared to 
    /// <see cref="ProxyExportScanner"/> much less results are the base for the <see cref="Proxy"/> validation. 
    /// </summary>
    public class StaticProxyExportScanner : ProxyExportScanner
    {
        /// <summary>
        /// <see cref="CYVIVEX.Kernel.Query"/> to find <see cref="Proxy"/> instances. Must be initialized in <see cref="InitQueryInstance"/> and clearlen in constructor or <see cref="ScannedType"/> property.
        /// </summary>
        protected virtual Query QueryInstance { get; set; }

        public StaticProxyExportScanner(MetaProxy scannedType) : base(scannedType)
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

            // Rebuilding the query on every type change keeps it matched to the current type. In
            // the base constructor this runs before subclass field initializers.
            protected set
            {
                base.ScannedType = value;

                InitQueryInstance();
            }
        }

        /// <summary>
        /// Creates instance of <see cref="QueryInstance"/> including "subquery" on target instances.
        /// </summary>
        /// <returns>bool on success.</returns>
        protected virtual bool InitQueryInstance()
        {
            if (ScannedType != null && ScannedType.TargetType != null)
            {
                CYVIVEXEnvironment CYVIVEX = ScannedType.Environment;
                if (CYVIVEX != null)
                {
                    QueryInstance = Query.CreateTemporaryInstance(ScannedType.Environment, ScannedType);

                    string currentVersion;
                    string propertyExportVersion;
                    string propertyImportTarget;

                    if ((QueryInstance != null) && CYVIVEX.TryGetSystemString(SystemStrings.VERSION, out currentVersion) &&
                        CYVIVEX.TryGetSystemString(SystemStrings.PROXY_EXPORT_TARGETVERSION, out propertyExportVersion) &&
                        CYVIVEX.TryGetSystemString(SystemStrings.PROXY_IMPORT_TARGET, out propertyImportTarget))
                    {
                        QuerySingleJoinCriterion joinCriterion = new QuerySingleJoinCriterion();
                        // The subquery joins the proxy to its target instance through the import
                        // target property matched against the target ID.
                        Query subQuery = Query.CreateTemporaryInstance(CYVIVEX, ScannedType.TargetType);
                        joinCriterion.SingleJoin = subQuery;

                        LogicQuerySearchCriterion firstCall = new LogicQuerySearchCriterion();
                        firstCall.CompareProperty = new BaseQueryCriterion(propertyImportTarget, -1);
                        firstCall.Operator = QuerySearchItemOperator.Equals;
                        firstCall.LogicalAnd = true;
                        firstCall.PropertyName = "ID";
                        firstCall.Index = -1;
                        firstCall.ExtraOrdinaryProperty = true;
                        subQuery.InternalAddSearchCriterion(firstCall);

                        // Scan for all kind of different versions
                        joinCriterion.LogicalAnd = false;
                        joinCriterion.PropertyName = propertyExportVersion;
                        joinCriterion.Index = -1;
                        joinCriterion.Operator = QuerySearchItemOperator.LowerThan;
                        joinCriterion.CompareProperty = new BaseQueryCriterion(currentVersion, -1);
                        QueryInstance.AddSearchCriterion<int>(propertyExportVersion, -1, 0, QuerySearchItemOperator.IsNull, true);

                        var addCol = QueryInstance.InternalAddSearchCriterion(joinCriterion);

                        // An empty Guid means the join criterion was not added.
                        return !addCol.Equals(Guid.Empty);
                    }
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

            // No null check here, unlike the base scanners.
            return collection.ConvertToProxies();
        }

        public override bool Initialized()
        {
            return base.Initialized() && QueryInstance != null;
        }
    }
}
