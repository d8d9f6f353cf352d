/*
 * Reads a selective list and its items from a worksheet column group. Parsing the header row
 * creates the list, registers it with the view model and fixes its data type; each later row with
 * a non-blank name then adds one item to that list. In simple mode only the name column is used
 * and items take their name as value. Otherwise the column right of the name holds namespace or
 * description, and the next one holds the data type in the header row and each item's value in
 * item rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.Kernel;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public class SelectiveListColumnMapping : SimpleColumnMapping<SMSelectiveItem>
    {
        /// <summary>
        /// The base mapping always assumes a header row; simpleMapping selects the name-only
        /// layout.
        /// </summary>
        public SelectiveListColumnMapping(string targetIdentifier, bool simpleMapping, string startColumnName, int? startColumnIndex = null)
            : base(targetIdentifier, startColumnName, startColumnIndex, false)
        {
            IsSimpleMapping = simpleMapping;
        }

        #region Methods

        public bool IsSimpleMapping { get; set; }

        public override int ParseHeaderAndGetFirstItemIndex(DataTable dataTable, int colIdx, OleDBModelImportViewModel vm)
        {
            SMSelectiveList selectiveList = null;
            if (IsSimpleMapping)
            {
                string name = NameMapping.Parse(dataTable, 0, vm);
                // Simple lists are always of type String.
                DataType = PropertyTypes.String;
                SMPropertyTypes pt = SMPropertyTypes.GetInstance(DataType);
                selectiveList = CommonAccess.SmartModelFactory.CreateSelectiveListSmartModel(System.Guid.NewGuid(), null, name, null, pt);
            }
            else
            {
                // The data type is read from row 0 at ColumnIndex + 2 and stored in DataType
                // before ValueMapping is first built, so item values are parsed with this type.
                PropertyTypes dataType = DataTypeMapping.Parse(dataTable, 0, vm);
                DataType = dataType;
                SMPropertyTypes pt = SMPropertyTypes.GetInstance(dataType);

                string descrOrNspace = NamespaceOrDescriptionMapping.Parse(dataTable, 0, vm);
                string name = NameMapping.Parse(dataTable, 0, vm);

                selectiveList = CommonAccess.SmartModelFactory.CreateSelectiveListSmartModel(System.Guid.NewGuid(), descrOrNspace, name, null, pt);
            }


            // Parse only produces items once SelectiveList is set, so without a header parse every
            // row gives null.
            SelectiveList = selectiveList;
            selectiveList.AreExtendedDetailsSpecified = true;
            vm.AddSelectiveList(selectiveList);

            // Returns 1 in both modes.
            return 1;
        }

        #endregion Methods

        #region Properties

        private PropertyTypes? _dataType;

        public PropertyTypes DataType
        {
            // An unset data type reads as None and is stored, so a ValueMapping built before the
            // header is parsed keeps None.
            get => _dataType ?? (_dataType = PropertyTypes.None).Value;
            set => _dataType = value;
        }

        public SMSelectiveList SelectiveList
        {
            get;
            set;
        }

        #endregion Properties

        public override SMSelectiveItem Parse(DataTable dataTable, int rowIndex, int colIdx, List<SMSelectiveItem> alreadyParsed, OleDBModelImportViewModel vm)
        {
            // only single items result (grid does not add new rows definitions for every next item)
            SMSelectiveItem result = null;

            if (SelectiveList != null)
            {
                SMSelectiveList selectiveList = SelectiveList;

                if (IsSimpleMapping)
                {
                    string name = NameMapping.Parse(dataTable, rowIndex, vm);

                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        // The name doubles as the item's value in simple mode.
                        result = CommonAccess.SmartModelFactory.CreateSelectiveItemSmartModel(
                            System.Guid.NewGuid(),
                            null,
                            name,
                            null,
                            name,
                            selectiveList
                        );
                        selectiveList.SelectiveItems.Add(result);
                        result.AreExtendedDetailsSpecified = true;
                    }
                }
                else
                {
                    string name = NameMapping.Parse(dataTable, rowIndex, vm);
                    string descrOrNspace = NamespaceOrDescriptionMapping.Parse(dataTable, rowIndex, vm);

                    // The value is parsed on every row but only used when the name is non-blank.
                    object converted = ValueMapping.Parse(dataTable, rowIndex, vm);

                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        result = CommonAccess.SmartModelFactory.CreateSelectiveItemSmartModel(
                            System.Guid.NewGuid(),
                            null,
                            name,
                            descrOrNspace,
                            converted,
                            selectiveList
                        );
                        selectiveList.SelectiveItems.Add(result);
                        result.AreExtendedDetailsSpecified = true;
                    }
                }
            }

            return result;
        }

        #region Column mapping

        private StringColumnMapping _nameMapping;
        private StringColumnMapping _namespaceOrDescriptionMapping;
        private PropertyTypeColumnMapping _dataTypeMapping;
        private DataTypeDependingColumnMapping _valueMapping;

        /// <summary>
        /// Each mapping is created on first access from ColumnIndex and the current settings: name
        /// at ColumnIndex, namespace or description at +1, and data type and value both at +2.
        /// </summary>
        public StringColumnMapping NameMapping
        {
            get
            {
                return
                    this._nameMapping ?? (this._nameMapping = new StringColumnMapping(
                   this.TargetIdentifier + ".Name", null, this.ColumnIndex, this.HasNoHeader));
            }
        }

        public StringColumnMapping NamespaceOrDescriptionMapping
        {
            get
            {
                return
                    this._namespaceOrDescriptionMapping ?? (this._namespaceOrDescriptionMapping = new StringColumnMapping(
                   this.TargetIdentifier + ".Namespace_or_Descr", null, this.ColumnIndex + 1, this.HasNoHeader));
            }
        }

        public PropertyTypeColumnMapping DataTypeMapping
        {
            get
            {
                return
                    this._dataTypeMapping ?? (this._dataTypeMapping = new PropertyTypeColumnMapping(
                   this.TargetIdentifier + ".DataType", null, this.ColumnIndex + 2, this.HasNoHeader));
            }
        }

        /// <summary>
        /// DataType is captured when this mapping is built; a later change of DataType does not
        /// reach an existing instance.
        /// </summary>
        public DataTypeDependingColumnMapping ValueMapping
        {
            get
            {
                return
                    this._valueMapping ?? (this._valueMapping = new DataTypeDependingColumnMapping(
                   this.TargetIdentifier + ".Value", null, this.DataType, this.ColumnIndex + 2, this.HasNoHeader));
            }
        }
        #endregion
    }
}
