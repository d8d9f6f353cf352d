/*
 * Builds meta classes, their scopes and meta proxies from a worksheet table and passes them to the
 * import view model. CheckAndApplyConfiguration has to run before ReadMetaClassSheet for the
 * configured columns to be used. It clears the cached column mappings and stores the header flag
 * and column indexes, which the lazily built mapping properties capture on their next access.
 * ReadMetaClassSheet then reads every column through those mappings, treating the same list
 * position in each column as one row. It creates the models row by row, links parents in a second
 * pass once every class exists, and hands the three resulting dictionaries to the Worksheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public class MetaClassReader
    {
        /// <summary>
        /// Keys into the configuration dictionary read by CheckAndApplyConfiguration; the header
        /// flag entry must hold a bool and each column entry a ColumnIdentifier.
        /// </summary>
        public const string METACLASS_SHEET_HAS_NO_HEADERS_SETTING = "MetaClassSheetHasNoHeaders";
        public const string METACLASS_NAME_COLUMN_SETTING = "MetaClassNameColumn";
        public const string METACLASS_DESCRIPTION_COLUMN_SETTING = "MetaClassDescriptionColumn";
        public const string METACLASS_NAMESPACE_COLUMN_SETTING = "MetaClassNamespaceColumn";
        public const string METACLASS_PARENT_COLUMN_SETTING = "MetaClassParentColumn";
        public const string METAPROXY_NAME_COLUMN_SETTING = "MetaProxyNameColumn";
        public const string METAPROXY_DESCRIPTION_COLUMN_SETTING = "MetaProxyDescriptionColumn";
        public const string METAPROXY_NAMESPACE_COLUMN_SETTING = "MetaProxyNamespaceColumn";
        public const string METAPROXY_EXTERNALKEY_COLUMN_SETTING = "MetaProxyExternalKeyColumn";

        #region Declarations

        /// <summary>
        /// Limit passed to ReadValues for the name column only; the other columns are read up to
        /// the last index of the name list instead.
        /// </summary>
        private const int MAX_INDEX = 200;

        /// <summary>
        /// Mapping caches, each created on first access of its property from the current column
        /// index and HasNoHeaders, and cleared by CheckAndApplyConfiguration so that new settings
        /// take effect.
        /// </summary>
        private StringColumnMapping _nameMapping;
        private StringColumnMapping _descrMapping;
        private StringColumnMapping _namespaceMapping;
        private StringColumnMapping _parentNameMapping;
        private StringColumnMapping _proxyNameMapping;
        private StringColumnMapping _proxyDescrMapping;
        private StringColumnMapping _proxyNamespaceMapping;
        private StringColumnMapping _externalKeyMapping;

        #endregion Declarations

        #region Construction

        /// <summary>
        /// The view model is passed to every ReadValues call and receives the built dictionaries.
        /// </summary>
        public MetaClassReader(OleDBModelImportViewModel worksheet)
        {
            Worksheet = worksheet;
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Pads the given list in place with nulls until index upTo is valid and returns that same
        /// list. Example: a list of 3 with upTo 5 gets 3 nulls and ends with Count 6; a list
        /// already longer than upTo, or an upTo of -1, is left unchanged.
        /// </summary>
        private List<string> FillWithNullEntries(List<string> lst, int upTo)
        {
            while (lst.Count <= upTo)
            {
                lst.Add(null);
            }

            return lst;
        }

        /// <summary>
        /// Each mapping uses the column indexes in place when it is first built, so configuration
        /// should be applied before this call; the name list decides how many rows are processed.
        /// </summary>
        public void ReadMetaClassSheet(DataTable table)
        {
            // Dictionary.Add throws on a repeated key, so a duplicate meta class name or meta
            // proxy name in the sheet ends the read with an exception before anything reaches the
            // Worksheet.
            Dictionary<string, SMMetaClass> metaClasses = new Dictionary<string, SMMetaClass>();
            Dictionary<string, SMMetaProxy> metaProxies = new Dictionary<string, SMMetaProxy>();
            Dictionary<SMMetaClass, SMScopedMetaClass> scopes = new Dictionary<SMMetaClass, SMScopedMetaClass>();
            Dictionary<string, string> parents = new Dictionary<string, string>();

            List<string> names = MetaClassNameMapping.ReadValues(table, Worksheet, MAX_INDEX);
            // If the name column yields no values, maxIndex is -1, nothing is padded and the loop
            // below does not run, so empty dictionaries are passed on.
            int maxIndex = names.Count - 1;

            // Padding each column to maxIndex + 1 entries lets the loop index every list by i
            // without going out of range when a column has fewer values than the name column.
            List<string> descrs = FillWithNullEntries(MetaClassDescriptionMapping.ReadValues(table, Worksheet, maxIndex), maxIndex);
            List<string> nspaces = FillWithNullEntries(MetaClassNamespaceMapping.ReadValues(table, Worksheet, maxIndex), maxIndex);
            List<string> parentNames = FillWithNullEntries(MetaClassParentNameMapping.ReadValues(table, Worksheet, maxIndex), maxIndex);

            List<string> metaProxyNames = FillWithNullEntries(MetaProxyNameMapping.ReadValues(table, Worksheet, maxIndex), maxIndex);
            List<string> metaProxyDescrs = FillWithNullEntries(MetaProxyDescriptionMapping.ReadValues(table, Worksheet, maxIndex), maxIndex);
            List<string> metaProxyNspaces = FillWithNullEntries(MetaProxyNamespaceMapping.ReadValues(table, Worksheet, maxIndex), maxIndex);
            List<string> externalKeys = FillWithNullEntries(ExternalKeyMapping.ReadValues(table, Worksheet, maxIndex), maxIndex);

            for (int i = 0; i < names.Count; i++)
            {
                // Stays null for a row whose class name is blank; a proxy in that row is then
                // created with no meta class and not attached to one.
                SMMetaClass metaClass = null;

                string name = names[i];
                if (!string.IsNullOrWhiteSpace(name))
                {
                    metaClass = CommonAccess.SmartModelFactory.CreateMetaClassSmartModel(
                        Guid.NewGuid(),
                        nspaces[i],
                        name,
                        descrs[i],
                        null
                    );
                    metaClass.AreExtendedDetailsSpecified = true;
                    metaClasses.Add(name, metaClass);

                    string parentName = parentNames[i];
                    if (!string.IsNullOrWhiteSpace(parentName))
                    {
                        // Only the parent's name is stored here because the parent's row may come
                        // later; it is resolved in the second loop.
                        parents.Add(name, parentName);
                    }

                    // Each created meta class gets one scope, keyed by the meta class instance.
                    SMScopedMetaClass scope = CommonAccess.SmartModelFactory.CreateScopedMetaClassSmartModel(metaClass);
                    scope.AreExtendedDetailsSpecified = true;
                    scopes.Add(metaClass, scope);
                }

                // A proxy is created whenever its name is non-blank, whether or not the class name
                // in that row was blank.
                string metaProxyName = metaProxyNames[i];
                if (!string.IsNullOrWhiteSpace(metaProxyName))
                {
                    var metaProxy = CommonAccess.SmartModelFactory.CreateMetaProxySmartModel(
                        Guid.NewGuid(),
                        metaProxyNspaces[i],
                        metaProxyName,
                        metaProxyDescrs[i],
                        externalKeys[i],
                        metaClass
                    );
                    if (metaClass != null)
                    {
                        metaClass.MetaProxy = metaProxy;
                    }
                    metaProxy.AreExtendedDetailsSpecified = true;
                    // Proxies are keyed by the name read back from the created proxy.
                    metaProxies.Add(metaProxy.Name, metaProxy);
                }
            }

            // Runs after all rows so parent references resolve regardless of row order. A parent
            // name that matches no meta class makes the indexer throw, and the catch then leaves
            // that child without a parent and continues with the next one.
            foreach (string child in parents.Keys)
            {
                string parentName = parents[child];
                if (!string.IsNullOrWhiteSpace(parentName))
                {
                    try
                    {
                        SMMetaClass childMC = metaClasses[child];
                        SMMetaClass parentMC = metaClasses[parentName];
                        childMC.Parent = parentMC;
                        // The child's proxy takes the parent's proxy as its parent, which is null
                        // when the parent row had no proxy name.
                        if (childMC.MetaProxy != null) childMC.MetaProxy.Parent = parentMC.MetaProxy;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Only reached when no duplicate name was hit above.
            Worksheet.SetMetaClasses(metaClasses);
            Worksheet.SetMetaProxies(metaProxies);
            Worksheet.SetScopes(scopes);
        }

        /// <summary>
        /// Every key must be present in configuration; each ColumnIdentifier is checked against the
        /// table before its ColumnIndex is copied into the matching index property used by the
        /// mapping getters.
        /// </summary>
        public void CheckAndApplyConfiguration(
            System.Data.DataTable table,
            System.Collections.Generic.Dictionary<string, object> configuration
        )
        {
            // reset all existing mappings (if any)
            this._nameMapping = null;
            this._descrMapping = null;
            this._namespaceMapping = null;
            this._parentNameMapping = null;
            this._proxyNameMapping = null;
            this._proxyDescrMapping = null;
            this._proxyNamespaceMapping = null;
            this._externalKeyMapping = null;

            // read sheet configuration items
            this.HasNoHeaders = (bool)configuration[METACLASS_SHEET_HAS_NO_HEADERS_SETTING];

            // meta class name column
            ColumnIdentifier ci1 = configuration[METACLASS_NAME_COLUMN_SETTING] as ColumnIdentifier;
            ci1.CheckColumnIndex(table);
            this.MetaClassNameColumnIndex = ci1.ColumnIndex;

            // meta class description column
            ColumnIdentifier ci2 = configuration[METACLASS_DESCRIPTION_COLUMN_SETTING] as ColumnIdentifier;
            ci2.CheckColumnIndex(table);
            this.MetaClassDescriptionColumnIndex = ci2.ColumnIndex;

            // meta class namespace column
            ColumnIdentifier ci3 = configuration[METACLASS_NAMESPACE_COLUMN_SETTING] as ColumnIdentifier;
            ci3.CheckColumnIndex(table);
            this.MetaClassNamespaceColumnIndex = ci3.ColumnIndex;

            // meta class parent name column
            ColumnIdentifier ci3b = configuration[METACLASS_PARENT_COLUMN_SETTING] as ColumnIdentifier;
            ci3b.CheckColumnIndex(table);
            this.MetaClassParentNameColumnIndex = ci3b.ColumnIndex;

            // meta proxy name column
            ColumnIdentifier ci4 = configuration[METAPROXY_NAME_COLUMN_SETTING] as ColumnIdentifier;
            ci4.CheckColumnIndex(table);
            this.MetaProxyNameColumnIndex = ci4.ColumnIndex;

            // meta proxy description column
            ColumnIdentifier ci5 = configuration[METAPROXY_DESCRIPTION_COLUMN_SETTING] as ColumnIdentifier;
            ci5.CheckColumnIndex(table);
            this.MetaProxyDescriptionColumnIndex = ci5.ColumnIndex;

            // meta proxy namespace column
            ColumnIdentifier ci6 = configuration[METAPROXY_NAMESPACE_COLUMN_SETTING] as ColumnIdentifier;
            ci6.CheckColumnIndex(table);
            this.MetaProxyNamespaceColumnIndex = ci6.ColumnIndex;

            // meta proxy external keys column
            ColumnIdentifier ci7 = configuration[METAPROXY_EXTERNALKEY_COLUMN_SETTING] as ColumnIdentifier;
            ci7.CheckColumnIndex(table);
            this.MetaProxyExternalKeyColumnIndex = ci7.ColumnIndex;
        }

        #endregion Methods

        #region Properties

        public OleDBModelImportViewModel Worksheet { get; set; }

        /// <summary>
        /// Passed to each mapping when it is built, so a later change only applies after the caches
        /// are cleared.
        /// </summary>
        public bool HasNoHeaders { get; set; }

        /// <summary>
        /// 0 or above if specified, otherwise <code>null</code>
        /// </summary>
        public int? MetaClassNameColumnIndex { get; set; }

        /// <summary>
        /// 0 or above if specified, otherwise <code>null</code>
        /// </summary>
        public int? MetaClassNamespaceColumnIndex { get; set; }

        /// <summary>
        /// 0 or above if specified, otherwise <code>null</code>
        /// </summary>
        public int? MetaClassDescriptionColumnIndex { get; set; }

        /// <summary>
        /// 0 or above if specified, otherwise <code>null</code>
        /// </summary>
        public int? MetaClassParentNameColumnIndex { get; set; }

        /// <summary>
        /// Column indexes for the proxy columns, filled by CheckAndApplyConfiguration in the same
        /// way as the meta class indexes.
        /// </summary>
        public int? MetaProxyNameColumnIndex { get; set; }
        public int? MetaProxyDescriptionColumnIndex { get; set; }
        public int? MetaProxyNamespaceColumnIndex { get; set; }
        public int? MetaProxyExternalKeyColumnIndex { get; set; }

        /// <summary>
        /// Built with a null column name and the configured index, and kept until
        /// CheckAndApplyConfiguration clears it; setting MetaClassNameColumnIndex afterwards does
        /// not change an existing mapping. The other mapping properties below follow the same
        /// pattern.
        /// </summary>
        public StringColumnMapping MetaClassNameMapping
        {
            get
            {
                return _nameMapping ?? (_nameMapping = new StringColumnMapping("MetaClass.Name", null, this.MetaClassNameColumnIndex, HasNoHeaders));
            }
        }

        public StringColumnMapping MetaClassDescriptionMapping
        {
            get
            {
                return _descrMapping ?? (_descrMapping = new StringColumnMapping("MetaClass.Description", null, this.MetaClassDescriptionColumnIndex, HasNoHeaders));
            }
        }

        public StringColumnMapping MetaClassNamespaceMapping
        {
            get
            {
                return _namespaceMapping ?? (_namespaceMapping = new StringColumnMapping("MetaClass.Namespace", null, this.MetaClassNamespaceColumnIndex, HasNoHeaders));
            }
        }

        public StringColumnMapping MetaClassParentNameMapping
        {
            get
            {
                return _parentNameMapping ?? (_parentNameMapping = new StringColumnMapping("MetaClass.ParentName", null, this.MetaClassParentNameColumnIndex, HasNoHeaders));
            }
        }

        /// <summary>
        /// Reads the external key column through MetaProxyExternalKeyColumnIndex.
        /// </summary>
        public StringColumnMapping ExternalKeyMapping
        {
            get
            {
                return _externalKeyMapping ?? (_externalKeyMapping = new StringColumnMapping("MetaProxy.ExternalKey", null, this.MetaProxyExternalKeyColumnIndex, HasNoHeaders));
            }
        }

        public StringColumnMapping MetaProxyNameMapping
        {
            get
            {
                return _proxyNameMapping ?? (_proxyNameMapping = new StringColumnMapping("MetaProxy.Name", null, this.MetaProxyNameColumnIndex, HasNoHeaders));
            }
        }

        public StringColumnMapping MetaProxyDescriptionMapping
        {
            get
            {
                return _proxyDescrMapping ?? (_proxyDescrMapping = new StringColumnMapping("MetaProxy.Description", null, this.MetaProxyDescriptionColumnIndex, HasNoHeaders));
            }
        }

        public StringColumnMapping MetaProxyNamespaceMapping
        {
            get
            {
                return _proxyNamespaceMapping ?? (_proxyNamespaceMapping = new StringColumnMapping("MetaProxy.Namespace", null, this.MetaProxyNamespaceColumnIndex, HasNoHeaders));
            }
        }

        #endregion
    }
}
