/*
 * Maps one worksheet column group to the properties of a single meta proxy. The header cell in row
 * 0 names the meta proxy, which is looked up once; each later row index picks a proxy property
 * template from the view model. A marked row produces a clone of its template with a new UBIKID,
 * linked to the proxy and added to its property list. In simple mode one non-blank cell marks the
 * row; otherwise three adjacent columns give the primary key, import and export flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public class MetaProxyProperty2MetaProxyColumnMapping : SimpleColumnMapping<SMMetaProxyProperty>
    {
        /// <summary>
        /// The base mapping always assumes a header row; simpleMapping selects the single-column
        /// layout.
        /// </summary>
        public MetaProxyProperty2MetaProxyColumnMapping(string targetIdentifier, bool simpleMapping, string startColumnName, int? startColumnIndex = null)
            : base(targetIdentifier, startColumnName, startColumnIndex, false)
        {
            IsSimpleMapping = simpleMapping;
        }

        #region Methods

        public bool IsSimpleMapping { get; set; }

        public override int ParseHeaderAndGetFirstItemIndex(DataTable dataTable, int colIdx, OleDBModelImportViewModel vm)
        {
            // mapping to meta proxy needs the meta proxy name in column header
            MetaProxyName = dataTable.Rows[0].ItemArray[colIdx]?.ToString();
            // MetaProxyName and MetaProxy are set here and used by every later Parse call, so the
            // header has to be parsed first.
            MetaProxy = vm.GetMetaProxy(MetaProxyName);

            // Returns 1 in simple mode and 2 in the three-flag layout.
            return IsSimpleMapping ? 1 : 2;
        }

        #endregion Methods

        #region Properties

        public string MetaProxyName
        {
            get;
            set;
        }

        public SMMetaProxy MetaProxy
        {
            get;
            set;
        }

        #endregion Properties

        public override SMMetaProxyProperty Parse(DataTable dataTable, int rowIndex, int colIdx, List<SMMetaProxyProperty> alreadyParsed, OleDBModelImportViewModel vm)
        {
            SMMetaProxyProperty result = null;

            SMMetaProxyProperty proxyPropertyTemplate = vm.GetMetaProxyPropertyTemplate(rowIndex);
            var metaProperty = proxyPropertyTemplate != null ? vm.GetMetaProperty(proxyPropertyTemplate.CYVIVEXPropertyName) : null;

            // Rows with no template produce no result.
            if (proxyPropertyTemplate != null)
            {
                if (IsSimpleMapping)
                {
                    string mpMapping = this.SimpleMapping.Parse(dataTable, rowIndex, vm);
                    if (!string.IsNullOrWhiteSpace(mpMapping))
                    {
                        // The clone gets its own UBIKID so it differs from the template and from
                        // clones made for other proxies.
                        result = proxyPropertyTemplate.Clone() as SMMetaProxyProperty;
                        result.UBIKID = Guid.NewGuid();

                        // related MetaProxy object
                        result.MetaProxy = MetaProxy;
                        MetaProxy.MetaProxyProperties.Add(result);
                    }
                }
                else
                {
                    string primaryKeyString = PrimaryKeyMapping.Parse(dataTable, rowIndex, vm);
                    string importEnabledString = ImportEnabledMapping.Parse(dataTable, rowIndex, vm);
                    string exportEnabledString = ExportEnabledMapping.Parse(dataTable, rowIndex, vm);

                    // A row counts if any of the three cells has text. Each flag is true for any
                    // non-blank text, so "no" also counts as true; for example "x", blank, "yes"
                    // gives IsExternalPrimaryKey true, Import false, Export true.
                    if (!string.IsNullOrWhiteSpace(primaryKeyString) || !string.IsNullOrWhiteSpace(importEnabledString) || !string.IsNullOrWhiteSpace(exportEnabledString))
                    {
                        bool primaryKey = !string.IsNullOrWhiteSpace(primaryKeyString);
                        bool importEnabled = !string.IsNullOrWhiteSpace(importEnabledString);
                        bool exportEnabled = !string.IsNullOrWhiteSpace(exportEnabledString);

                        result = proxyPropertyTemplate.Clone() as SMMetaProxyProperty;
                        result.UBIKID = Guid.NewGuid();

                        // related MetaProxy object
                        result.MetaProxy = MetaProxy;

                        result.IsExternalPrimaryKey = primaryKey;
                        result.Import = importEnabled;
                        result.Export = exportEnabled;

                        MetaProxy.MetaProxyProperties.Add(result);
                    }
                }
            }

            return result;
        }

        #region Column mappings

        #region Properties

        private StringColumnMapping _simpleMapping;
        private StringColumnMapping _importEnabledMapping;
        private StringColumnMapping _exportEnabledMapping;
        private StringColumnMapping _primaryKeyMapping;

        /// <summary>
        /// Created on first access from the ColumnIndex at that time: primary key at ColumnIndex,
        /// import at +1, export at +2, and the simple mapping shares ColumnIndex with the primary
        /// key.
        /// </summary>
        public StringColumnMapping PrimaryKeyMapping
        {
            get
            {
                return this._primaryKeyMapping ?? (this._primaryKeyMapping = new StringColumnMapping(
                    this.TargetIdentifier + ".PrimaryKey", null, this.ColumnIndex, this.HasNoHeader));
            }
        }

        public StringColumnMapping ImportEnabledMapping
        {
            get
            {
                return this._importEnabledMapping ?? (this._importEnabledMapping = new StringColumnMapping(
                    this.TargetIdentifier + ".Import", null, this.ColumnIndex + 1, this.HasNoHeader));
            }
        }

        public StringColumnMapping ExportEnabledMapping
        {
            get
            {
                return this._exportEnabledMapping ?? (this._exportEnabledMapping = new StringColumnMapping(
                    this.TargetIdentifier + ".Export", null, this.ColumnIndex + 2, this.HasNoHeader));
            }
        }

        public StringColumnMapping SimpleMapping
        {
            get
            {
                return this._simpleMapping ?? (this._simpleMapping = new StringColumnMapping(
                    this.TargetIdentifier + ".SimpleMapping", null, this.ColumnIndex, this.HasNoHeader));
            }
        }
        #endregion

        #endregion Column mappings
    }
}
