/*
 * Maps one worksheet column, or column pair, to the meta properties of a single meta class. The
 * header cell in row 0 names the meta class, which is looked up together with its scope before any
 * row is parsed; each later row index selects a meta property from the view model. In simple mode
 * any non-blank cell links that property to the class, while otherwise a rights column and an
 * order id column beside it are read. Every created link and scoped property is also added to the
 * class and scope collections as a side effect.
 */
using System.Collections.Generic;
using System.Data;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public class MetaPropertyConfigurationColumnMapping : SimpleColumnMapping<MetaPropertyConfiguration>
    {
        /// <summary>
        /// The base mapping always assumes a header row; simpleMapping picks the single-column
        /// layout over the rights and order id pair.
        /// </summary>
        public MetaPropertyConfigurationColumnMapping(string targetIdentifier, bool simpleMapping, string startColumnName, int? startColumnIndex = null)
            : base(targetIdentifier, startColumnName, startColumnIndex, false)
        {
            IsSimpleMapping = simpleMapping;
        }

        public bool IsSimpleMapping { get; set; }
        /// <summary>
        /// Set by ParseHeaderAndGetFirstItemIndex and read by Parse, so the header must be parsed
        /// first.
        /// </summary>
        public string MetaClassName { get; set; }
        public SMMetaClass MetaClass { get; set; }
        public SMScopedMetaClass Scope { get; set; }

        public override int ParseHeaderAndGetFirstItemIndex(DataTable dataTable, int colIdx, OleDBModelImportViewModel vm)
        {
            // mapping to meta class needs the meta class name in column header
            MetaClassName = dataTable.Rows[0].ItemArray[colIdx]?.ToString();
            // When no meta class is found for the header name, Parse returns null for every row of
            // this column.
            MetaClass = vm.GetMetaClass(MetaClassName);
            Scope = vm.GetScopedMetaClass(MetaClass);

            // Returns 1 in simple mode and 2 for the rights and order id layout.
            return IsSimpleMapping ? 1 : 2;
        }

        public override MetaPropertyConfiguration Parse(DataTable dataTable, int rowIndex, int colIdx, List<MetaPropertyConfiguration> alreadyParsed, OleDBModelImportViewModel vm)
        {
            MetaPropertyConfiguration result = null;

            if (this.MetaClass != null)
            {
                // The row index, not the cell, decides which meta property is linked.
                SMMetaProperty metaProperty = vm.GetMetaProperty(rowIndex);

                if (IsSimpleMapping)
                {
                    // Any non-blank text counts as a mapping; the text itself is not stored.
                    string mpMapping = this.SimpleMapping.Parse(dataTable, rowIndex, vm);
                    if (!string.IsNullOrWhiteSpace(mpMapping))
                    {
                        SMMetaClass2MetaProperty mc2mp = CommonAccess.SmartModelFactory.CreateMetaClass2MetaPropertySmartModel(
                            System.Guid.NewGuid(),
                            this.MetaClass,
                            metaProperty
                        );
                        // The link is added to the class even when there is no scope, yet in that
                        // case simple mode returns null.
                        this.MetaClass.MetaProperties.Add(mc2mp);
                        mc2mp.AreExtendedDetailsSpecified = true;

                        SMScopedMetaProperty smp = null;
                        if (Scope != null)
                        {
                            smp = CommonAccess.SmartModelFactory.CreateScopedMetaPropertySmartModel(
                                metaProperty,
                                Scope
                            );
                            Scope.ScopedProperties.Add(smp);
                            smp.AreExtendedDetailsSpecified = true;

                            result = new MetaPropertyConfiguration(mc2mp, smp);
                        }
                    }
                }
                else
                {
                    // A row is configured if either parsed value is non-null; the rights cell is
                    // read at ColumnIndex and the order id one column to the right.
                    SMACMStatus rights = RightsMapping.Parse(dataTable, rowIndex, vm);
                    object orderIDObj = OrderIdMapping.Parse(dataTable, rowIndex, vm);

                    if (rights != null || orderIDObj != null)
                    {
                        SMMetaClass2MetaProperty mc2mp = CommonAccess.SmartModelFactory.CreateMetaClass2MetaPropertySmartModel(
                            System.Guid.NewGuid(),
                            this.MetaClass,
                            metaProperty
                        );
                        this.MetaClass.MetaProperties.Add(mc2mp);
                        mc2mp.AreExtendedDetailsSpecified = true;

                        SMScopedMetaProperty smp = null;
                        if (Scope != null)
                        {
                            smp = CommonAccess.SmartModelFactory.CreateScopedMetaPropertySmartModel(
                                metaProperty,
                                Scope
                            );
                            // Only a boxed int is applied as OrderID; a value of any other type
                            // leaves OrderID untouched.
                            if (orderIDObj != null && orderIDObj is int)
                            {
                                smp.OrderID = (int)orderIDObj;
                            }
                            if (rights != null)
                            {
                                smp.ACMStatus = rights;
                            }
                            Scope.ScopedProperties.Add(smp);
                            smp.AreExtendedDetailsSpecified = true;
                        }

                        // Unlike simple mode, a result is returned here even when no scope exists,
                        // with SMP left null.
                        result = new MetaPropertyConfiguration(mc2mp, smp);
                    }
                }
            }

            return result;
        }

        #region Column Mapping

        private StringColumnMapping _simpleMapping;
        private DataTypeDependingColumnMapping _orderIdMapping;
        private RightsColumnMapping _rightsMapping;

        /// <summary>
        /// Created on first access from the ColumnIndex current at that time; the order id is read
        /// as Int one column right of the rights column, which shares its column with
        /// SimpleMapping.
        /// </summary>
        public DataTypeDependingColumnMapping OrderIdMapping
        {
            get
            {
                return this._orderIdMapping ?? (this._orderIdMapping = new DataTypeDependingColumnMapping(
                    this.TargetIdentifier + ".OrderId", null, PropertyTypes.Int, this.ColumnIndex + 1, this.HasNoHeader));
            }
        }

        public RightsColumnMapping RightsMapping
        {
            get
            {
                return this._rightsMapping ?? (this._rightsMapping = new RightsColumnMapping(
                    this.TargetIdentifier + ".Rights", null, this.ColumnIndex, this.HasNoHeader));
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
    }
}
