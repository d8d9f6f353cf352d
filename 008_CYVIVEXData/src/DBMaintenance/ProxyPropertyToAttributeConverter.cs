/*
 * Turns the stored import and export values of one proxy meta property into attribute objects on
 * the loaded proxy instances. ScanForInstaneAndValidationInformation picks the source by class
 * state. A class released to live mode is read with one query built by the SQL provider. A
 * sandboxed class is read through four base-class scans, one per column, which are merged by
 * instance UID. Both paths yield ProxyValidationInformation items carrying an import timestamp and
 * linked object plus their export counterparts. CreateAttributeInstances then batches the
 * instances that have any value, loads their base objects and copies the values onto the matching
 * import and export attributes.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Data.DBMaintenance;

#endregion

namespace CYVIVEX.Data.DBMaintenance
{
    /// <summary>
    /// Specializes the base converter for MetaProxyProperty, whose values are spread over separate
    /// import and export timestamp and instance columns.
    /// </summary>
    internal class ProxyPropertyToAttributeConverter : MetaPropertyToAttributeConverter
    {
        public ProxyPropertyToAttributeConverter(MetaProxyProperty metaProperty, SQLDataFactory dataFactory)
            : base(metaProperty, dataFactory)
        {
        }

        #region internal classes

        /// <summary>
        /// Extends the base validation record, which holds Instance, TimeStamp and LinkedObject for
        /// the import side, with the export side of the same proxy property.
        /// </summary>
        protected class ProxyValidationInformation : ValidationInformation
        {
            public DateTime? ExportTimeStamp { get; set; }
            public Guid? ExportLinkedObject { get; set; }

            /// <summary>
            /// Counts as filled as soon as LinkedObject has a value, whatever the base check
            /// returns.
            /// </summary>
            public override bool ValueIsFilled()
            {
                // Only the import timestamp and link count here; the export side is checked by
                // ExportValueIsFilled.
                return base.ValueIsFilled() || LinkedObject.HasValue;
            }

            /// <summary>
            /// Both export fields null means there is nothing to write to the export attribute for
            /// this instance.
            /// </summary>
            public virtual bool ExportValueIsFilled()
            {
                return ExportTimeStamp.HasValue || ExportLinkedObject.HasValue;
            }
        }

        #endregion internal classes

        #region private help functions

        /// <summary>
        /// Builds a column list from the property's import information, has the SQL provider turn
        /// it into a query over the class table and view, and reads one record per returned row.
        /// </summary>
        private List<ValidationInformation> ScanForInstancesInReleasedMetaClass(MetaProxy metaClass, string propertyName)
        {
            List<ValidationInformation> ret = new List<ValidationInformation>();

            // In this layout the timestamp columns carry a "_V" suffix while the instance columns
            // do not. Across this class the second flag picks the import (true) or export (false)
            // side, and the third picks the instance column over the timestamp.
            string validationTimestampColumnName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, true, false) + "_V";
            string validationInstanceColumnName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, true, true);
            string exportTimestampColumnName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, false, false) + "_V";
            string exportInstanceColumnName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, false, true);

            // Column 0 is read as the instance UID, so every requested column is indexed from 1
            // upward.
            int idIndex = 0;
            // Int32.MaxValue marks a column that was not requested; the FieldCount guards below
            // then always fail and the field stays null.
            int validationTimestampColumnIndex = Int32.MaxValue;
            int validationInstanceColumnIndex = Int32.MaxValue;
            int exportTimestampColumnIndex = Int32.MaxValue;
            int exportInstanceColumnIndex = Int32.MaxValue;
            List<String> columnNames = new List<string>();

            // Indices must follow the order in which names are appended. Example: TimeStampOnly
            // with ImportAsReference gives validation timestamp, export timestamp, validation
            // instance and export instance at 1, 2, 3 and 4.
            foreach (ProxyPropertyImportInformation importInfo in metaClass.ProxyImportInformation())
            {
                // Import information is matched by meta property name only.
                if (importInfo.MetaProperty.Name == propertyName)
                {
                    if (importInfo.UpdateMode == ProxyUpdateModes.TimeStampOnly)
                    {
                        columnNames.Add(validationTimestampColumnName);
                        columnNames.Add(exportTimestampColumnName);
                        validationTimestampColumnIndex = 1;
                        exportTimestampColumnIndex = 2;

                        if (importInfo.ImportAsReference)
                        {
                            columnNames.Add(validationInstanceColumnName);
                            columnNames.Add(exportInstanceColumnName);
                            validationInstanceColumnIndex = 3;
                            exportInstanceColumnIndex = 4;
                        }
                    }

                    // LinkOnly requests only export columns, so the export timestamp moves to
                    // index 1 and the import fields are never read.
                    if (importInfo.UpdateMode == ProxyUpdateModes.LinkOnly)
                    {
                        columnNames.Add(exportTimestampColumnName);
                        exportTimestampColumnIndex = 1;

                        if (importInfo.ImportAsReference)
                        {
                            columnNames.Add(exportInstanceColumnName);
                            exportInstanceColumnIndex = 2;
                        }
                    }

                    // ValueOnly is the mirror case: only import columns, starting at index 1.
                    if (importInfo.UpdateMode == ProxyUpdateModes.ValueOnly)
                    {
                        columnNames.Add(validationTimestampColumnName);
                        validationTimestampColumnIndex = 1;

                        if (importInfo.ImportAsReference)
                        {
                            columnNames.Add(validationInstanceColumnName);
                            validationInstanceColumnIndex = 2;
                        }
                    }
                }
            }

            // With no matching import information the column array is empty and all indices keep
            // Int32.MaxValue, so each row yields a record with only its instance UID.
            List<DbCommand> cmds = this.DataFactory.SqlProvider.BuildFindProxyInstances(metaClass,
                DataFactory.TableNameManager.CreateName(metaClass),
                DataFactory.ViewNameManager.CreateName(metaClass),
                columnNames.ToArray());

            // Only a single built command is executed; any other count returns an empty list.
            if (cmds.Count == 1)
            {
                try
                {
                    using (IDataReader reader = DataFactory.SqlProvider.ExecuteReader(cmds[0]))
                    {
                        // A null reader is handled like a result with no rows.
                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                Guid instance = reader.GetGuid(idIndex);
                                ProxyValidationInformation validationInfo = new ProxyValidationInformation() { Instance = instance };

                                // Each field is set only when its column exists in this row and is
                                // not DBNull.
                                if (reader.FieldCount > validationTimestampColumnIndex && !reader.IsDBNull(validationTimestampColumnIndex))
                                {
                                    validationInfo.TimeStamp = reader.GetDateTime(validationTimestampColumnIndex);
                                }

                                if (reader.FieldCount > validationInstanceColumnIndex && !reader.IsDBNull(validationInstanceColumnIndex))
                                {
                                    validationInfo.LinkedObject = reader.GetGuid(validationInstanceColumnIndex);
                                }

                                if (reader.FieldCount > exportTimestampColumnIndex && !reader.IsDBNull(exportTimestampColumnIndex))
                                {
                                    validationInfo.ExportTimeStamp = reader.GetDateTime(exportTimestampColumnIndex);
                                }

                                if (reader.FieldCount > exportInstanceColumnIndex && !reader.IsDBNull(exportInstanceColumnIndex))
                                {
                                    validationInfo.ExportLinkedObject = reader.GetGuid(exportInstanceColumnIndex);
                                }

                                ret.Add(validationInfo);
                            }
                        }
                    }
                }

                catch (Exception)
                {
                    throw;
                }
            }

            // The list keeps the reader's row order.
            return ret;
        }

        /// <summary>
        /// Merges four base-class scans, one per column name without the "_V" suffix, into one
        /// record per instance UID.
        /// </summary>
        private List<ValidationInformation> ScanForInstancesInSandboxedMetaClass(MetaProxy metaClass, string propertyName)
        {
            string validationTimestampColumnName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, true, false);
            string validationInstanceColumnName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, true, true);
            string exportTimestampColumnName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, false, false);
            string exportInstanceColumnName = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, false, true);

            Dictionary<Guid, ProxyValidationInformation> validationInfo = new Dictionary<Guid, ProxyValidationInformation>();

            // The import timestamp scan seeds the dictionary. Items of another type are dropped,
            // and a repeated instance UID makes Dictionary.Add throw.
            foreach (ValidationInformation item in base.ScanForInstaneAndValidationInformation(metaClass, validationTimestampColumnName))
            {
                if (item is ProxyValidationInformation)
                {
                    validationInfo.Add(item.Instance, item as ProxyValidationInformation);
                }
            }

            // The import instance scan copies LinkedObject into the existing record, or adds the
            // scanned item itself when its instance is new.
            foreach (ValidationInformation item in base.ScanForInstaneAndValidationInformation(metaClass, validationInstanceColumnName))
            {
                ProxyValidationInformation instance = null;
                if (!validationInfo.TryGetValue(item.Instance, out instance))
                {
                    validationInfo.Add(item.Instance, item as ProxyValidationInformation);
                }
                else
                {
                    instance.LinkedObject = item.LinkedObject;
                }
            }

            // Export scans go through the same base method, so their value arrives in TimeStamp or
            // LinkedObject and is moved to the export field. Missing records are created through
            // CreateValidationInformationItem.
            foreach (ValidationInformation item in base.ScanForInstaneAndValidationInformation(metaClass, exportTimestampColumnName))
            {
                ProxyValidationInformation instance = null;
                if (!validationInfo.TryGetValue(item.Instance, out instance))
                {
                    instance = (ProxyValidationInformation)CreateValidationInformationItem(item.Instance);
                    validationInfo.Add(item.Instance, instance);
                }

                instance.ExportTimeStamp = item.TimeStamp;
            }

            foreach (ValidationInformation item in base.ScanForInstaneAndValidationInformation(metaClass, exportInstanceColumnName))
            {
                ProxyValidationInformation instance = null;
                if (!validationInfo.TryGetValue(item.Instance, out instance))
                {
                    instance = (ProxyValidationInformation)CreateValidationInformationItem(item.Instance);
                    validationInfo.Add(item.Instance, instance);
                }

                instance.ExportLinkedObject = item.LinkedObject;
            }

            // Dictionary value order is not sorted by instance UID.
            return validationInfo.Values.ToList<ValidationInformation>();
        }

        /// <summary>
        /// Holds the filled flags computed once per instance next to its record, so the write phase
        /// does not re-evaluate them.
        /// </summary>
        private class InstanceHelper
        {
            public bool importValueOK;
            public bool exportValueOK;
            public ValidationInformation validationInfo;
        }
        #endregion private help functions

        #region protected functions

        /// <summary>
        /// Dispatches on ReleasedToLiveMode; the "as" cast passes null on when the class is not a
        /// MetaProxy.
        /// </summary>
        protected override List<ValidationInformation> ScanForInstaneAndValidationInformation(MetaClass metaClass, string propertyName)
        {
            if (metaClass.ReleasedToLiveMode)
            {
                return ScanForInstancesInReleasedMetaClass(metaClass as MetaProxy, propertyName);
            }
            else
            {
                return ScanForInstancesInSandboxedMetaClass(metaClass as MetaProxy, propertyName);
            }
        }

        /// <summary>
        /// Returns null when metaClass is null, otherwise a list holding one attribute per filled
        /// side of each matching proxy object.
        /// </summary>
        protected override List<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute> CreateAttributeInstances(MetaClass metaClass, string metaPropertyName = null)
        {
            List<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute> output = null;

            // verarbeite nur, wenn wir auch eine Klasse haben
            if (metaClass != null)
            {
                // prepare working space. put only 500 items in one list because of sql parameter restrictions
                List<Dictionary<Guid, InstanceHelper>> tempValidationInfoList = new List<Dictionary<Guid, InstanceHelper>>();
                // The batch being filled; it stays null until the first qualifying instance, so no
                // empty batch is ever stored.
                Dictionary<Guid, InstanceHelper> currentHelperList = null;

                // create list of instance uids with their validation information ordered by instance uids
                foreach (ValidationInformation validationInfo in ScanForInstaneAndValidationInformation(metaClass, MetaProperty.Name))
                {
                    // The import flag comes from the record's own ValueIsFilled, so the override
                    // above applies to proxy records.
                    bool importValueOK = validationInfo.ValueIsFilled();
                    // Export values exist only on proxy records; any other record type counts as
                    // having no export value.
                    bool exportValueOK = validationInfo is ProxyValidationInformation && ((ProxyValidationInformation)validationInfo).ExportValueIsFilled();

                    // Instances with neither side filled get no attribute.
                    if (importValueOK || exportValueOK)
                    {
                        if (currentHelperList == null)
                        {
                            currentHelperList = new Dictionary<Guid, InstanceHelper>();
                        }

                        // A repeated instance UID makes Add throw.
                        currentHelperList.Add(validationInfo.Instance, new InstanceHelper() { importValueOK = importValueOK, exportValueOK = exportValueOK, validationInfo = validationInfo });
                        // A batch closes once it reaches 500 entries. Example: 1,201 qualifying
                        // instances give batches of 500, 500 and 201.
                        if (currentHelperList.Count > 499)
                        {
                            tempValidationInfoList.Add(currentHelperList);
                            currentHelperList = null;
                        }
                    }
                }

                // add last list
                if (currentHelperList != null)
                {
                    // The last, partly filled batch would be lost without this.
                    tempValidationInfoList.Add(currentHelperList);
                }

                // create instances
                output = new List<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute>();
                foreach (Dictionary<Guid, InstanceHelper> helperList in tempValidationInfoList)
                {
                    // One GetBaseObjects call per batch, keyed by that batch's instance UIDs.
                    CYVIVEXClassList<BaseClass> baseObjects = this.DataFactory.GetBaseObjects(metaClass, helperList.Keys.ToArray());

                    if (baseObjects != null)
                    {
                        foreach (BaseClass baseObject in baseObjects)
                        {
                            // Null entries and objects that are not Proxy are skipped.
                            if (baseObject != null && baseObject is Proxy)
                            {
                                InstanceHelper helper;

                                // Objects whose UID is not in this batch are ignored.
                                if (helperList.TryGetValue(baseObject.UID, out helper))
                                {
                                    // The import attribute is addressed by the import timestamp
                                    // name of the property.
                                    if (helper.importValueOK)
                                    {
                                        // look for value
                                        string valuePropertyName = ProxyPropertyDescriptor.AssemblePropertyName(MetaProperty.Name, true, false);
                                        CYVIVEXAttribute attribute;
                                        // The attribute is added to the output even when it is not
                                        // a ProxyAttribute, but only a ProxyAttribute receives the
                                        // timestamp and reference UID. The casts assume a
                                        // ProxyValidationInformation record.
                                        if (baseObject.TryGetOrCreateAttribute(valuePropertyName, out attribute))
                                        {
                                            if (attribute is ProxyAttribute)
                                            {
                                                ((ProxyAttribute)attribute).InterfaceTimestamp = ((ProxyValidationInformation)helper.validationInfo).TimeStamp;
                                                ((ProxyAttribute)attribute).ProxyReferenceUID = ((ProxyValidationInformation)helper.validationInfo).LinkedObject;
                                            }

                                            output.Add(attribute);
                                        }
                                    }

                                    // Checked independently of the import side, so one instance
                                    // can contribute two attributes.
                                    if (helper.exportValueOK)
                                    {
                                        // look for export value
                                        string valuePropertyName = ProxyPropertyDescriptor.AssemblePropertyName(MetaProperty.Name, false, false);
                                        CYVIVEXAttribute attribute;
                                        if (baseObject.TryGetOrCreateAttribute(valuePropertyName, out attribute))
                                        {
                                            if (attribute is ProxyAttribute)
                                            {
                                                ((ProxyAttribute)attribute).InterfaceTimestamp = ((ProxyValidationInformation)helper.validationInfo).ExportTimeStamp;
                                                ((ProxyAttribute)attribute).ProxyReferenceUID = ((ProxyValidationInformation)helper.validationInfo).ExportLinkedObject;
                                            }

                                            output.Add(attribute);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Null signals a missing class; an empty list means no instance had a value.
            return output;
        }

        /// <summary>
        /// Ensures records created by this converter's own merging code are
        /// ProxyValidationInformation, which the casts in ScanForInstancesInSandboxedMetaClass rely
        /// on.
        /// </summary>
        protected override ValidationInformation CreateValidationInformationItem(Guid instanceUID)
        {
            return new ProxyValidationInformation() { Instance = instanceUID };
        }

        #endregion
    }
}
