/*
 * Turns a meta proxy property sheet, held as a DataTable, into SMMetaProxyProperty templates for
 * the import view model. CheckAndApplyConfiguration must run first. It resolves column positions
 * from a settings dictionary, clears cached column mappings and collects the run of per-column
 * mappings from a configured start column. ReadMetaProxyPropertySheet reads the name column and
 * reads the other columns only as far as the names go. It builds one template per non-blank name,
 * then lets each collected mapping read the same range. Templates are keyed by one-based row
 * position rather than by name.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    using Kernel;
    using CYVIVEX.SmartModelling.Common;
    using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using CYVIVEX.SmartModelling.Common.Models.Enum;
    using CYVIVEX.SmartModelling.Common.Models;
    using SmartStudio.Modules.OleDBModelImport.ViewModels;
    public class MetaProxyPropertyReader
    {
        /// <summary>
        /// Keys into the configuration dictionary; the first must hold a bool, the rest
        /// ColumnIdentifier values.
        /// </summary>
        public const string IS_SIMPLE_MAPPING_SETTING = "SimpleMetaProxyPropertyMapping";
        public const string METAPROXYPROPERTY_NAME_COLUMN_SETTING = "MetaProxyPropertyNameColumn";
        public const string METAPROXYPROPERTY_DESCRIPTION_COLUMN_SETTING = "MetaProxyPropertyDescriptionColumn";
        public const string METAPROXYPROPERTY_NAMESPACE_COLUMN_SETTING = "MetaProxyPropertyNamespaceColumn";
        public const string METAPROXYPROPERTY_DATATYPE_COLUMN_SETTING = "MetaProxyPropertyDataTypeColumn";
        public const string METAPROXYPROPERTY_CYVIVEX_PROPERTY_NAME_COLUMN_SETTING = "MetaProxyPropertyCYVIVEXPropertyNameColumn";
        public const string METAPROXYPROPERTY_REFERENCE_TARGET_PROXY_COLUMN_SETTING = "MetaProxyPropertyReferenceTargetProxyNameColumn";
        public const string METAPROXYPROPERTY_2_METAPROXY_MAPPING_START_COLUMN_SETTING = "MetaProxyProperty2MetaProxyMappingStartColumn";

        // This are the maximum meta proxy properties allowed
        private const int MAX_INDEX = 200;

        /// <summary>
        /// Lazy column mapping caches, cleared by CheckAndApplyConfiguration so that the getters
        /// rebuild them from fresh column indexes.
        /// </summary>
        private StringColumnMapping _nameMapping;
        private StringColumnMapping _descrMapping;
        private StringColumnMapping _namespaceMapping;
        private StringColumnMapping _targetPropertyNameMapping;
        private PropertyTypeColumnMapping _dataTypeMapping;
        private StringColumnMapping _referenceTargetProxyNameMapping;
        private List<MetaProxyProperty2MetaProxyColumnMapping> _metaProxyPropertyConfigurationMappings;

        public MetaProxyPropertyReader(OleDBModelImportViewModel worksheet)
        {
            Worksheet = worksheet;
        }

        /// <summary>
        /// Pads lst with default(T) up to upTo + 1 entries so every list lines up with the names.
        /// For PropertyTypes the padding is the enum's zero value, not null. With upTo -1 nothing
        /// is added.
        /// </summary>
        private List<T> FillWithNullEntries<T>(List<T> lst, int upTo)
        {
            while (lst.Count <= upTo)
            {
                lst.Add(default(T));
            }
            return lst;
        }

        /// <summary>
        /// Builds templates from table with the configured mappings, hands them to Worksheet, then
        /// runs the collected mappings.
        /// </summary>
        public void ReadMetaProxyPropertySheet(DataTable table)
        {
            Dictionary<int, SMMetaProxyProperty> templates = new Dictionary<int, SMMetaProxyProperty>();

            // Names set the range: with 3 names, upTo is 2, and every other list is read to that
            // limit and padded to 3 entries.
            List<string> names = MetaProxyPropertyNameMapping.ReadValues(table, Worksheet, MAX_INDEX);
            int upTo = names.Count - 1;
            List<string> descr = FillWithNullEntries(MetaProxyPropertyDescriptionMapping.ReadValues(table, Worksheet, upTo), upTo);
            List<string> namespaces = FillWithNullEntries(MetaProxyPropertyNamespaceMapping.ReadValues(table, Worksheet, upTo), upTo);
            List<string> targetPropertyNames = FillWithNullEntries(MetaProxyPropertyTargetPropertyNameMapping.ReadValues(table, Worksheet, upTo), upTo);
            List<PropertyTypes> types = FillWithNullEntries(MetaProxyPropertyDataTypeMapping.ReadValues(table, Worksheet, upTo), upTo);
            List<string> referenceTargetProxyNames = FillWithNullEntries(MetaProxyPropertyReferenceTargetProxyNameMapping.ReadValues(table, Worksheet, upTo), upTo);

            // A blank name skips creation but still uses up its position, so later templates keep
            // their row number as key.
            for (int i = 0; i < names.Count; i++)
            {
                SMMetaProxyProperty metaProxyProp = null;
                string name = names[i];
                if (!string.IsNullOrWhiteSpace(name))
                {
                    PropertyTypes type = types[i];
                    // The import enum is converted to the SMPropertyTypes instance that the
                    // factory takes; a padded entry arrives here as the enum's zero value.
                    SMPropertyTypes smType = SMPropertyTypes.GetInstance(type);
                    // Each template gets a new Guid; its target property name comes from the
                    // column resolved from METAPROXYPROPERTY_CYVIVEX_PROPERTY_NAME_COLUMN_SETTING.
                    metaProxyProp = CommonAccess.SmartModelFactory.CreateMetaProxyPropertySmartModel(Guid.NewGuid(), namespaces[i], name, descr[i], targetPropertyNames[i], smType, null);
                    // Keys are one-based, so the entry at i 0 goes under 1. No name dictionary is
                    // kept, so repeated names each produce their own template.
                    templates.Add(i + 1, metaProxyProp);
                    string referenceTargetProxyName = referenceTargetProxyNames[i];
                    if (!string.IsNullOrWhiteSpace(referenceTargetProxyName))
                    {
                        // The lookup result is assigned without a null check, so whatever
                        // GetMetaProxy returns for an unknown name is stored.
                        SMMetaProxy metaProxy = Worksheet.GetMetaProxy(referenceTargetProxyName);
                        metaProxyProp.ReferenceTargetMetaProxy = metaProxy;
                    }
                    metaProxyProp.AreExtendedDetailsSpecified = true;
                }
            }
            // Templates reach the worksheet before the mappings read their columns, and all reads
            // use the same upTo.
            Worksheet.SetMetaProxyPropertyTemplates(templates);

            foreach (MetaProxyProperty2MetaProxyColumnMapping mapping in MetaProxyPropertyConfigurationMappings)
            {
                mapping.ReadValues(table, Worksheet, upTo);
            }
        }

        /// <summary>
        /// Resolves each fixed column against table, then scans from the mapping start column. A
        /// missing key throws KeyNotFoundException, and the simple-mapping setting must be stored
        /// as a bool.
        /// </summary>
        public void CheckAndApplyConfiguration(DataTable table, Dictionary<string, object> configuration)
        {
            // Clearing the caches lets the getters rebuild with the new indexes and starts the
            // mapping list empty on each call.
            _nameMapping = null;
            _descrMapping = null;
            _namespaceMapping = null;
            _dataTypeMapping = null;
            _targetPropertyNameMapping = null;
            _referenceTargetProxyNameMapping = null;
            _metaProxyPropertyConfigurationMappings = null;

            IsSimpleMapping = (bool)configuration[IS_SIMPLE_MAPPING_SETTING];
            ColumnIdentifier nameColumnId = configuration[METAPROXYPROPERTY_NAME_COLUMN_SETTING] as ColumnIdentifier;
            nameColumnId.CheckColumnIndex(table);
            MetaProxyPropertyNameColumnIndex = nameColumnId.ColumnIndex;
            ColumnIdentifier descrColumnId = configuration[METAPROXYPROPERTY_DESCRIPTION_COLUMN_SETTING] as ColumnIdentifier;
            descrColumnId.CheckColumnIndex(table);
            MetaProxyPropertyDescriptionColumnIndex = descrColumnId.ColumnIndex;
            ColumnIdentifier namespaceColumnId = configuration[METAPROXYPROPERTY_NAMESPACE_COLUMN_SETTING] as ColumnIdentifier;
            namespaceColumnId.CheckColumnIndex(table);
            MetaProxyPropertyNamespaceColumnIndex = namespaceColumnId.ColumnIndex;
            ColumnIdentifier dataTypeColumnId = configuration[METAPROXYPROPERTY_DATATYPE_COLUMN_SETTING] as ColumnIdentifier;
            dataTypeColumnId.CheckColumnIndex(table);
            MetaProxyPropertyDataTypeColumnIndex = dataTypeColumnId.ColumnIndex;
            ColumnIdentifier referenceTargetProxyColumnId = configuration[METAPROXYPROPERTY_REFERENCE_TARGET_PROXY_COLUMN_SETTING] as ColumnIdentifier;
            referenceTargetProxyColumnId.CheckColumnIndex(table);
            MetaProxyPropertyReferenceTargetProxyColumnIndex = referenceTargetProxyColumnId.ColumnIndex;
            ColumnIdentifier cyvivexPropertyNameColumnId = configuration[METAPROXYPROPERTY_CYVIVEX_PROPERTY_NAME_COLUMN_SETTING] as ColumnIdentifier;
            cyvivexPropertyNameColumnId.CheckColumnIndex(table);
            MetaProxyPropertyTargetPropertyColumnIndex = cyvivexPropertyNameColumnId.ColumnIndex;
            ColumnIdentifier mappingStartColumnId = configuration[METAPROXYPROPERTY_2_METAPROXY_MAPPING_START_COLUMN_SETTING] as ColumnIdentifier;
            mappingStartColumnId.CheckColumnIndex(table);
            MetaProxyPropertyMappingStartColumnIndex = mappingStartColumnId.ColumnIndex;
            // The scan stops only at the first column that does not resolve. Simple mode uses one
            // column per mapping. Otherwise each mapping uses three consecutive columns and is
            // named after the first: starting at 4 it takes 4 to 6, then 7 to 9. A group cut short
            // at the table's end adds no mapping.
            if (MetaProxyPropertyMappingStartColumnIndex != null)
            {
                int? currentColumnIndex = MetaProxyPropertyMappingStartColumnIndex;

                while (true)
                {
                    // Built before its columns are checked, and dropped when the scan breaks.
                    MetaProxyProperty2MetaProxyColumnMapping columnMapping = CreateMetaProxyPropertyConfigurationMapping(currentColumnIndex.Value, IsSimpleMapping);
                    ColumnIdentifier key = new ColumnIdentifier(currentColumnIndex.ToString());
                    key.CheckColumnIndex(table);
                    if (key.ColumnIndex == null || key.ColumnIndex < 0)
                        break;
                    ColumnIdentifier value;
                    ColumnIdentifier extra;
                    if (!IsSimpleMapping)
                    {
                        currentColumnIndex = currentColumnIndex + 1;
                        value = new ColumnIdentifier(currentColumnIndex.ToString());
                        value.CheckColumnIndex(table);
                        if (value.ColumnIndex == null || value.ColumnIndex < 0)
                            break;
                        currentColumnIndex = currentColumnIndex + 1;
                        extra = new ColumnIdentifier(currentColumnIndex.ToString());
                        extra.CheckColumnIndex(table);
                        if (extra.ColumnIndex == null || extra.ColumnIndex < 0)
                            break;
                    }

                    currentColumnIndex = currentColumnIndex + 1;
                    MetaProxyPropertyConfigurationMappings.Add(columnMapping);
                }
            }
        }

        public OleDBModelImportViewModel Worksheet { get; set; }


        public bool IsSimpleMapping { get; set; }


        public int? MetaProxyPropertyNameColumnIndex { get; set; }

        public int? MetaProxyPropertyNamespaceColumnIndex { get; set; }

        public int? MetaProxyPropertyDescriptionColumnIndex { get; set; }

        public int? MetaProxyPropertyDataTypeColumnIndex { get; set; }

        /// <summary>
        /// Filled from the column resolved for the CYVIVEX property name setting.
        /// </summary>
        public int? MetaProxyPropertyTargetPropertyColumnIndex { get; set; }

        public int? MetaProxyPropertyReferenceTargetProxyColumnIndex { get; set; }

        public int? MetaProxyPropertyMappingStartColumnIndex { get; set; }

        /// <summary>
        /// Each getter builds its mapping once, from the column index current at that moment; a
        /// later index change needs CheckAndApplyConfiguration to clear the cache.
        /// </summary>
        public StringColumnMapping MetaProxyPropertyNameMapping
        {
            get
            {
                return _nameMapping ?? (_nameMapping = new StringColumnMapping("MetaProxyProperty.Name", null, MetaProxyPropertyNameColumnIndex, false));
            }
        }
        public StringColumnMapping MetaProxyPropertyDescriptionMapping
        {
            get
            {
                return _descrMapping ?? (_descrMapping = new StringColumnMapping("MetaProxyProperty.Description", null, MetaProxyPropertyDescriptionColumnIndex, false));
            }
        }
        public StringColumnMapping MetaProxyPropertyNamespaceMapping
        {
            get
            {
                return _namespaceMapping ?? (_namespaceMapping = new StringColumnMapping("MetaProxyProperty.Namespace", null, MetaProxyPropertyNamespaceColumnIndex, false));
            }
        }
        public PropertyTypeColumnMapping MetaProxyPropertyDataTypeMapping
        {
            get
            {
                return _dataTypeMapping ?? (_dataTypeMapping = new PropertyTypeColumnMapping("MetaProxyProperty.DataType", null, MetaProxyPropertyDataTypeColumnIndex, false));
            }
        }
        public StringColumnMapping MetaProxyPropertyTargetPropertyNameMapping
        {
            get
            {
                return _targetPropertyNameMapping ?? (_targetPropertyNameMapping = new StringColumnMapping("MetaProxyProperty.TargetProperty", null, MetaProxyPropertyTargetPropertyColumnIndex, false));
            }
        }
        public StringColumnMapping MetaProxyPropertyReferenceTargetProxyNameMapping
        {
            get
            {
                return _referenceTargetProxyNameMapping ?? (_referenceTargetProxyNameMapping = new StringColumnMapping("MetaProxyProperty.ReferenceTargetProxy", null, MetaProxyPropertyReferenceTargetProxyColumnIndex, false));
            }
        }

        /// <summary>
        /// Names the mapping after its column; for example, index 9 gives
        /// MetaProxyProperty.Mapping9.
        /// </summary>
        public MetaProxyProperty2MetaProxyColumnMapping CreateMetaProxyPropertyConfigurationMapping(int index, bool simpleMapping)
        {
            return new MetaProxyProperty2MetaProxyColumnMapping("MetaProxyProperty.Mapping" + index, simpleMapping, null, index);
        }

        /// <summary>
        /// Empty on first access; filled by the column scan and walked by
        /// ReadMetaProxyPropertySheet.
        /// </summary>
        public List<MetaProxyProperty2MetaProxyColumnMapping> MetaProxyPropertyConfigurationMappings
        {
            get
            {
                return _metaProxyPropertyConfigurationMappings ?? (_metaProxyPropertyConfigurationMappings = new List<MetaProxyProperty2MetaProxyColumnMapping>());
            }
        }
    }
}
