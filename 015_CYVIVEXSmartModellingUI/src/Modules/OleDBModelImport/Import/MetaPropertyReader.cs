/*
 * Turns a meta property sheet, held as a DataTable, into SMMetaProperty objects and hands them to
 * the import view model. CheckAndApplyConfiguration must run first. It reads column positions from
 * a settings dictionary, drops any cached column mappings and collects the run of per-column
 * configuration mappings that starts at a configured column. ReadMetaPropertySheet then reads the
 * name column and reads the other columns only as far as the names go. It builds one property per
 * non-blank name and finally lets each configuration mapping read the same range. The shared
 * Worksheet object receives the results and supplies the selective list and meta class lookups.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    using Kernel;
    using CYVIVEX.SmartModelling.Common;
    using CYVIVEX.SmartModelling.Common.Models;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using CYVIVEX.SmartModelling.Common.Models.Enum;
    using SmartStudio.Modules.OleDBModelImport.ViewModels;
    public class MetaPropertyReader
    {
        /// <summary>
        /// Keys looked up in the dictionary passed to CheckAndApplyConfiguration; the first must
        /// hold a bool, the others ColumnIdentifier values.
        /// </summary>
        public const string IS_SIMPLE_MAPPING_SETTING = "SimpleMetaPropertyMapping";
        public const string METAPROPERTY_NAME_COLUMN_SETTING = "MetaPropertyNameColumn";
        public const string METAPROPERTY_DESCRIPTION_COLUMN_SETTING = "MetaPropertyDescriptionColumn";
        public const string METAPROPERTY_NAMESPACE_COLUMN_SETTING = "MetaPropertyNamespaceColumn";
        public const string METAPROPERTY_DATATYPE_COLUMN_SETTING = "MetaPropertyDataTypeColumn";
        public const string METAPROPERTY_LENGTH_COLUMN_SETTING = "MetaPropertyLengthColumn";
        public const string METAPROPERTY_SELECTIVELIST_COLUMN_SETTING = "MetaPropertySelectiveListColumn";
        public const string METAPROPERTY_REFERENCE_TARGET_COLUMN_SETTING = "MetaPropertyReferenceTargetNameColumn";
        public const string METAPROPERTY_2_METACLASS_MAPPING_START_COLUMN_SETTING = "MetaProperty2MetaClassMappingStartColumn";

        // This are the maximum meta properties allowed
        private const int MAX_INDEX = 200;

        /// <summary>
        /// Cached column mappings, built lazily by the matching properties from the column indexes
        /// current at first access, and set back to null by CheckAndApplyConfiguration so that new
        /// indexes take effect.
        /// </summary>
        private StringColumnMapping _nameMapping;
        private StringColumnMapping _descrMapping;
        private StringColumnMapping _namespaceMapping;
        private PropertyTypeColumnMapping _dataTypeMapping;
        private DataTypeDependingColumnMapping _lengthMapping;
        private StringColumnMapping _selectiveListMapping;
        private StringColumnMapping _referenceTargetMapping;
        /// <summary>
        /// Configuration mappings found by the column scan in CheckAndApplyConfiguration, kept in
        /// column order.
        /// </summary>
        private List<MetaPropertyConfigurationColumnMapping> _metaPropertyConfigurationMappings;

        public MetaPropertyReader(OleDBModelImportViewModel worksheet)
        {
            Worksheet = worksheet;
        }

        /// <summary>
        /// Pads lst in place with default(T) until it has upTo + 1 entries, so it can be indexed at
        /// every position of the names list. For example, with upTo 4 a three-entry list gains two
        /// defaults. For reference types the padding is null; for PropertyTypes it is the enum's
        /// zero value. A longer list is returned unchanged, and with upTo -1 nothing is added.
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
        /// Builds meta properties from table using the mappings set up by
        /// CheckAndApplyConfiguration, passes them to Worksheet, then runs the configuration
        /// mappings.
        /// </summary>
        public void ReadMetaPropertySheet(DataTable table)
        {
            Dictionary<string, SMMetaProperty> metaProperties = new Dictionary<string, SMMetaProperty>();
            Dictionary<int, SMMetaProperty> templates = new Dictionary<int, SMMetaProperty>();

            // The name column sets the range: its entry count decides upTo, the limit given to
            // every other column. With 5 names, upTo is 4 and each other list is padded to 5
            // entries, so names[i] and lengths[i] always line up.
            List<string> names = MetaPropertyNameMapping.ReadValues(table, Worksheet, MAX_INDEX);
            int upTo = names.Count - 1;
            List<string> descr = FillWithNullEntries(MetaPropertyDescriptionMapping.ReadValues(table, Worksheet, upTo), upTo);
            List<string> namespaces = FillWithNullEntries(MetaPropertyNamespaceMapping.ReadValues(table, Worksheet, upTo), upTo);
            List<string> selectiveLists = FillWithNullEntries(MetaPropertySelectiveListMapping.ReadValues(table, Worksheet, upTo), upTo);
            List<PropertyTypes> types = FillWithNullEntries(MetaPropertyDataTypeMapping.ReadValues(table, Worksheet, upTo), upTo);
            List<object> lengths = FillWithNullEntries(MetaPropertyLengthMapping.ReadValues(table, Worksheet, upTo), upTo);
            List<string> referenceTargetNames = FillWithNullEntries(MetaPropertyReferenceTargetMapping.ReadValues(table, Worksheet, upTo), upTo);

            // A blank or whitespace name creates nothing but still occupies its position, so later
            // template keys keep their row positions.
            for (int i = 0; i < names.Count; i++)
            {
                SMMetaProperty metaProp = null;
                string name = names[i];
                if (!string.IsNullOrWhiteSpace(name))
                {
                    // A fresh Guid is drawn for each property on every read, so re-reading the
                    // sheet gives new identities.
                    metaProp = CommonAccess.SmartModelFactory.CreateMetaPropertySmartModel(Guid.NewGuid(), namespaces[i], name, descr[i], types[i]);
                    // A null length leaves StringLen as the factory set it; a non-null value is
                    // unboxed as int.
                    if (lengths[i] != null)
                    {
                        metaProp.StringLen = (int)lengths[i];
                    }
                    // Dictionary.Add throws ArgumentException on a repeated name, which ends the
                    // read before SetMetaProperties is called.
                    metaProperties.Add(name, metaProp);
                    // Template keys are one-based positions: the entry at i 0 is stored under 1.
                    templates.Add(i + 1, metaProp);
                    string selectiveListName = selectiveLists[i];
                    if (!string.IsNullOrWhiteSpace(selectiveListName))
                    {
                        // An unknown selective list name is ignored and the property keeps no
                        // selective list.
                        SMSelectiveList selectiveList = Worksheet.GetSelectiveList(selectiveListName);
                        if (selectiveList != null)
                        {
                            metaProp.SelectiveList = selectiveList;
                        }
                    }
                    string referenceTargetName = referenceTargetNames[i];
                    if (!string.IsNullOrWhiteSpace(referenceTargetName))
                    {
                        // Only a meta class found by name supplies ReferenceUID and ReferenceName;
                        // otherwise both are left untouched.
                        SMMetaClass mpRef = Worksheet.GetMetaClass(referenceTargetName);
                        if (mpRef != null)
                        {
                            metaProp.ReferenceUID = mpRef.UBIKID;
                            metaProp.ReferenceName = mpRef.Name;
                        }
                    }
                    metaProp.AreExtendedDetailsSpecified = true;
                }
            }
            // Properties reach the worksheet before the configuration mappings read their columns,
            // and each mapping reads with the same upTo as the property columns.
            Worksheet.SetMetaProperties(metaProperties, templates);
            foreach (MetaPropertyConfigurationColumnMapping mapping in MetaPropertyConfigurationMappings)
            {
                mapping.ReadValues(table, Worksheet, upTo);
            }
        }

        /// <summary>
        /// Resolves each fixed column against table, then scans from the mapping start column to
        /// build configuration mappings. A missing key throws KeyNotFoundException, and the
        /// simple-mapping setting must be stored as a bool for the cast.
        /// </summary>
        public void CheckAndApplyConfiguration(DataTable table, Dictionary<string, object> configuration)
        {
            // Clearing the caches makes the mapping getters rebuild with the new indexes, and
            // makes the configuration list start empty instead of keeping mappings from an earlier
            // call.
            _nameMapping = null;
            _descrMapping = null;
            _namespaceMapping = null;
            _lengthMapping = null;
            _dataTypeMapping = null;
            _selectiveListMapping = null;
            _referenceTargetMapping = null;
            _metaPropertyConfigurationMappings = null;

            IsSimpleMapping = (bool)configuration[IS_SIMPLE_MAPPING_SETTING];
            ColumnIdentifier nameColumnId = configuration[METAPROPERTY_NAME_COLUMN_SETTING] as ColumnIdentifier;
            nameColumnId.CheckColumnIndex(table);
            MetaPropertyNameColumnIndex = nameColumnId.ColumnIndex;
            ColumnIdentifier descrColumnId = configuration[METAPROPERTY_DESCRIPTION_COLUMN_SETTING] as ColumnIdentifier;
            descrColumnId.CheckColumnIndex(table);
            MetaPropertyDescriptionColumnIndex = descrColumnId.ColumnIndex;
            ColumnIdentifier namespaceColumnId = configuration[METAPROPERTY_NAMESPACE_COLUMN_SETTING] as ColumnIdentifier;
            namespaceColumnId.CheckColumnIndex(table);
            MetaPropertyNamespaceColumnIndex = namespaceColumnId.ColumnIndex;
            ColumnIdentifier dataTypeColumnId = configuration[METAPROPERTY_DATATYPE_COLUMN_SETTING] as ColumnIdentifier;
            dataTypeColumnId.CheckColumnIndex(table);
            MetaPropertyDataTypeColumnIndex = dataTypeColumnId.ColumnIndex;
            ColumnIdentifier lengthColumnId = configuration[METAPROPERTY_LENGTH_COLUMN_SETTING] as ColumnIdentifier;
            lengthColumnId.CheckColumnIndex(table);
            MetaPropertyLengthColumnIndex = lengthColumnId.ColumnIndex;
            ColumnIdentifier referenceTargetColumnId = configuration[METAPROPERTY_REFERENCE_TARGET_COLUMN_SETTING] as ColumnIdentifier;
            referenceTargetColumnId.CheckColumnIndex(table);
            MetaPropertyReferenceTargetColumnIndex = referenceTargetColumnId.ColumnIndex;
            ColumnIdentifier selectiveListColumnId = configuration[METAPROPERTY_SELECTIVELIST_COLUMN_SETTING] as ColumnIdentifier;
            selectiveListColumnId.CheckColumnIndex(table);
            MetaPropertySelectiveListColumnIndex = selectiveListColumnId.ColumnIndex;
            ColumnIdentifier mappingStartColumnId = configuration[METAPROPERTY_2_METACLASS_MAPPING_START_COLUMN_SETTING] as ColumnIdentifier;
            mappingStartColumnId.CheckColumnIndex(table);
            MetaPropertyMappingStartColumnIndex = mappingStartColumnId.ColumnIndex;
            // The scan ends only by break, at the first column that does not resolve against
            // table. In simple mode each mapping uses one column: starting at 5 it tries 5, 6, 7.
            // Otherwise each mapping uses a key and a value column and is named after the key:
            // starting at 5 it takes 5 with 6, then 7 with 8.
            if (MetaPropertyMappingStartColumnIndex != null)
            {
                int? currentColumnIndex = MetaPropertyMappingStartColumnIndex;

                while (true)
                {
                    // The mapping is built before its columns are checked and is discarded if a
                    // check fails.
                    MetaPropertyConfigurationColumnMapping columnMapping = CreateMetaPropertyConfigurationMapping(currentColumnIndex.Value, IsSimpleMapping);
                    ColumnIdentifier key = new ColumnIdentifier(currentColumnIndex.ToString());
                    key.CheckColumnIndex(table);
                    // A null or negative resolved index means there is no such column and ends the
                    // scan.
                    if (key.ColumnIndex == null || key.ColumnIndex < 0)
                        break;
                    ColumnIdentifier value;
                    if (!IsSimpleMapping)
                    {
                        currentColumnIndex = currentColumnIndex + 1;
                        value = new ColumnIdentifier(currentColumnIndex.ToString());
                        value.CheckColumnIndex(table);
                        // A missing value column drops the key's mapping, so a trailing lone key
                        // adds nothing.
                        if (value.ColumnIndex == null || value.ColumnIndex < 0)
                            break;
                    }

                    currentColumnIndex = currentColumnIndex + 1;
                    MetaPropertyConfigurationMappings.Add(columnMapping);
                }
            }
        }

        public OleDBModelImportViewModel Worksheet { get; set; }


        public bool IsSimpleMapping { get; set; }


        /// <summary>
        /// Changing these indexes after a mapping getter has run does not affect that mapping until
        /// CheckAndApplyConfiguration clears the cache.
        /// </summary>
        public int? MetaPropertyNameColumnIndex { get; set; }

        public int? MetaPropertyNamespaceColumnIndex { get; set; }

        public int? MetaPropertyDescriptionColumnIndex { get; set; }

        public int? MetaPropertyDataTypeColumnIndex { get; set; }

        public int? MetaPropertyLengthColumnIndex { get; set; }

        public int? MetaPropertyReferenceTargetColumnIndex { get; set; }

        public int? MetaPropertySelectiveListColumnIndex { get; set; }

        public int? MetaPropertyMappingStartColumnIndex { get; set; }

        /// <summary>
        /// Each getter creates its mapping on first use from the current column index and returns
        /// the same instance afterwards.
        /// </summary>
        public StringColumnMapping MetaPropertyNameMapping
        {
            get
            {
                return _nameMapping ?? (_nameMapping = new StringColumnMapping("MetaProperty.Name", null, MetaPropertyNameColumnIndex, false));
            }
        }
        public StringColumnMapping MetaPropertyDescriptionMapping
        {
            get
            {
                return _descrMapping ?? (_descrMapping = new StringColumnMapping("MetaProperty.Description", null, MetaPropertyDescriptionColumnIndex, false));
            }
        }
        public StringColumnMapping MetaPropertyNamespaceMapping
        {
            get
            {
                return _namespaceMapping ?? (_namespaceMapping = new StringColumnMapping("MetaProperty.Namespace", null, MetaPropertyNamespaceColumnIndex, false));
            }
        }
        public PropertyTypeColumnMapping MetaPropertyDataTypeMapping
        {
            get
            {
                return _dataTypeMapping ?? (_dataTypeMapping = new PropertyTypeColumnMapping("MetaProperty.DataType", null, MetaPropertyDataTypeColumnIndex, false));
            }
        }
        public DataTypeDependingColumnMapping MetaPropertyLengthMapping
        {
            get
            {
                return _lengthMapping ?? (_lengthMapping = new DataTypeDependingColumnMapping("MetaProperty.Length", null, PropertyTypes.String, MetaPropertyLengthColumnIndex, false));
            }
        }
        public StringColumnMapping MetaPropertyReferenceTargetMapping
        {
            get
            {
                return _referenceTargetMapping ?? (_referenceTargetMapping = new StringColumnMapping("MetaProperty.ReferenceTarget", null, MetaPropertyReferenceTargetColumnIndex, false));
            }
        }
        public StringColumnMapping MetaPropertySelectiveListMapping
        {
            get
            {
                return _selectiveListMapping ?? (_selectiveListMapping = new StringColumnMapping("MetaProperty.SelectiveList", null, MetaPropertySelectiveListColumnIndex, false));
            }
        }

        /// <summary>
        /// Names the mapping after its column; for example, index 7 gives MetaProperty.Mapping7.
        /// </summary>
        public MetaPropertyConfigurationColumnMapping CreateMetaPropertyConfigurationMapping(int index, bool simpleMapping)
        {
            return new MetaPropertyConfigurationColumnMapping("MetaProperty.Mapping" + index, simpleMapping, null, index);
        }

        /// <summary>
        /// Created empty on first access; CheckAndApplyConfiguration fills it and
        /// ReadMetaPropertySheet runs every entry.
        /// </summary>
        public List<MetaPropertyConfigurationColumnMapping> MetaPropertyConfigurationMappings
        {
            get
            {
                return _metaPropertyConfigurationMappings ?? (_metaPropertyConfigurationMappings = new List<MetaPropertyConfigurationColumnMapping>());
            }
        }
    }
}
