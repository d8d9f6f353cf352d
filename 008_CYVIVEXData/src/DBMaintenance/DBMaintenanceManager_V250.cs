/*
 * Converts meta properties and proxy meta properties into the attribute technique, and builds the
 * SQL for the meta property view. Each conversion runs in two steps. First, every candidate
 * property gets the attribute meta class and is saved in bulk. Second, a converter creates
 * attribute instances per property, and the property's SytemMaintenanceInfo is set to 1 so that
 * later runs skip it. Candidates are loaded once through ScanForMetaProperties and cached in a
 * private list for each kind, so both steps and later calls work on the same objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CYVIVEX.Kernel;
using System.Data.Common;
using System.Resources;

using CYVIVEX.Interface;

using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Data.DBMaintenance
{
    internal class DBMaintenanceManager_V250 : DBMaintenanceManager_V240, IDbMaintenanceManager_V250
    {
        #region Constants

        /// <summary>
        /// Ordinal of the instance UID column in the result of
        /// BuildSelectNeedValidationMetaProperties; no other column of that result is read.
        /// </summary>
        private const int UID_INDEX = 0;

        /// <summary>
        /// Passed as the compare value when scanning ordinary meta properties. The proxy scan
        /// passes null instead.
        /// </summary>
        private const int NEEDS_VALIDATION_COMPARE_VALUE = 1;

        #endregion

        #region Constructor

        public DBMaintenanceManager_V250(SQLDataFactory factory)
            : base(factory)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cache of candidate meta properties, filled on the first call to
        /// ScanForValidationProperties and never reset. Both conversion steps therefore see the
        /// same instances, including the MetaAttribute set by the first step.
        /// </summary>
        private List<MetaProperty> m_metaPropertiesToConvert
        {
            get;
            set;
        }

        /// <summary>
        /// Same cache for proxy meta properties, filled by ScanForProxyInformationProperties.
        /// </summary>
        private List<MetaProxyProperty> m_metaProxyPropertiesToConvert
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when no meta class is given. Otherwise it selects the UIDs of matching
        /// instances, loads them through the factory and keeps only those that are of type T. Any
        /// exception is logged with code 1010, and the list built so far is returned, which may be
        /// empty.
        /// </summary>
        private List<T> ScanForMetaProperties<T>(MetaClass metaPropertyMetaClass, int? compareValue)
        {
            if (metaPropertyMetaClass != null)
            {
                List<T> result = new List<T>();

                try
                {
                    List<DbCommand> sqlCommandList = Factory.SqlProvider.BuildSelectNeedValidationMetaProperties(metaPropertyMetaClass, compareValue);
                    // Only a single built command is executed. With zero or several commands the
                    // method returns an empty list.
                    if (sqlCommandList.Count == 1)
                    {
                        List<Guid> instanceList = new List<Guid>();

                        using (IDataReader reader = Factory.SqlProvider.ExecuteReader(sqlCommandList[0]))
                        {
                            while (reader.Read())
                            {
                                // Rows whose UID column is NULL are skipped instead of failing in
                                // GetGuid.
                                if (!reader.IsDBNull(UID_INDEX))
                                {
                                    instanceList.Add(reader.GetGuid(UID_INDEX));
                                }
                            }

                            reader.Close();
                        }

                        CYVIVEXClassList<BaseClass> metaObjects = Factory.GetBaseObjects(metaPropertyMetaClass, instanceList.ToArray());
                        if (metaObjects != null)
                        {
                            foreach (BaseClass metaObject in metaObjects)
                            {
                                // The double cast through object is needed because T has no
                                // constraint relating it to BaseClass. Objects of another type,
                                // and null entries, are dropped silently.
                                if (metaObject != null && metaObject is T)
                                {
                                    result.Add((T)(object)metaObject);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(1010, this, e);
                }

                return result;
            }

            return null;
        }

        #region Methods concerning validation information

        #region Public methods

        /// <summary>
        /// Runs the attribute conversion first. The validation data is transferred only if that
        /// conversion saved successfully; otherwise the result is false and no attribute instances
        /// are created.
        /// </summary>
        public virtual bool TransferContentPropertiesToAttributes()
        {
            if (ConvertMetaPropertiesToAttributeTechnique())
            {
                return TransferValidationInfoToAttributes();
            }

            return false;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Assigns the attribute meta class to every candidate that has not yet been processed, and
        /// bulk-saves the changed ones. It returns true when nothing needed saving.
        /// </summary>
        protected virtual bool ConvertMetaPropertiesToAttributeTechnique()
        {
            CYVIVEXClassList<MetaProperty> metaPropertyList = new CYVIVEXClassList<MetaProperty>();

            foreach (MetaProperty metaProperty in ScanForValidationProperties())
            {
                // A null SytemMaintenanceInfo fails this test, and so does any value of 1 or more.
                // For example, 0 is converted, while 1 (already transferred) and null are left
                // alone.
                if (metaProperty.SytemMaintenanceInfo < 1 && metaProperty.SytemMaintenanceInfo.HasValue)
                {
                    metaProperty.MetaAttribute = GetMetaAttriute();
                    metaPropertyList.Add(metaProperty);
                }
            }

            // Only items the list reports as unsaved go to BulkSave, so properties whose
            // assignment changed nothing cause no write.
            if (metaPropertyList.UnsavedItems().Count > 0)
            {
                return Factory.Environment.BulkSave(metaPropertyList.UnsavedItems().ConvertToBaseClass());
            }
            return true;
        }

        /// <summary>
        /// For each unprocessed candidate, MetaPropertyToAttributeConverter builds attribute
        /// instances, and they are bulk-saved. The property is marked as done only after that save
        /// succeeds.
        /// </summary>
        protected virtual bool TransferValidationInfoToAttributes()
        {
            bool result = true;
            foreach (MetaProperty metaProperty in ScanForValidationProperties())
            {
                const int compareValue = 1;
                if (metaProperty.SytemMaintenanceInfo < compareValue && metaProperty.SytemMaintenanceInfo.HasValue)
                {
                    CYVIVEXClassList<CYVIVEXAttribute> attributeInstanceList = new CYVIVEXClassList<CYVIVEXAttribute>();
                    bool subResult = true;
                    MetaPropertyToAttributeConverter converter = new MetaPropertyToAttributeConverter(metaProperty, Factory);
                    attributeInstanceList.AddRange(converter.CreateAttributeInstances());

                    if (attributeInstanceList.Count > 0)
                    {
                        subResult = Factory.Environment.BulkSave(attributeInstanceList.ConvertToBaseClass());
                    }

                    // SytemMaintenanceInfo is set to 1 and saved only after the attributes were
                    // stored. If the save fails, the property keeps its old value and is tried
                    // again on the next run.
                    if (subResult)
                    {
                        metaProperty.SytemMaintenanceInfo = compareValue;

                        subResult = metaProperty.Save();
                    }

                    // A failure for one property makes the overall result false, but the loop goes
                    // on with the remaining properties.
                    result &= subResult;
                }
            }

            return result;
        }

        /// <summary>
        /// Loads meta properties needing validation conversion on the first call only. If the
        /// system meta class is missing, the cache stays null and null is returned.
        /// </summary>
        protected virtual List<MetaProperty> ScanForValidationProperties()
        {
            if (m_metaPropertiesToConvert == null)
            {
                MetaClass metaPropertyMetaClass = Factory.Environment.GetSystemMetaClass(SystemObjects.MetaProperty);
                if (metaPropertyMetaClass != null)
                {
                    m_metaPropertiesToConvert = new List<MetaProperty>();
                    m_metaPropertiesToConvert.AddRange(ScanForMetaProperties<MetaProperty>(metaPropertyMetaClass, NEEDS_VALIDATION_COMPARE_VALUE));
                }
            }

            return m_metaPropertiesToConvert;
        }

        /// <summary>
        /// Supplies the meta class assigned as MetaAttribute during conversion. It is virtual, so a
        /// subclass can change the target.
        /// </summary>
        protected virtual MetaClass GetMetaAttriute()
        {
            return Factory.Environment.GetSystemMetaClass(SystemObjects.AttributeMetaProperty);
        }

        #endregion

        #endregion

        #region Methods concerning proxy information

        #region Public methods

        /// <summary>
        /// Proxy version of TransferContentPropertiesToAttributes, with the same two-step order and
        /// the same false result when the first step fails.
        /// </summary>
        public virtual bool TransferProxyPropertiesToAttributes()
        {
            if (ConvertProxyMetaPropertiesToAttributeTechnique())
            {
                return TransferProxyInfoToAttributes();
            }

            return false;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Same logic as ConvertMetaPropertiesToAttributeTechnique, but the MetaAttribute is taken
        /// from GetProxyMetaAttriute.
        /// </summary>
        protected virtual bool ConvertProxyMetaPropertiesToAttributeTechnique()
        {
            CYVIVEXClassList<MetaProxyProperty> proxyPropertyList = new CYVIVEXClassList<MetaProxyProperty>();

            foreach (MetaProxyProperty metaProperty in ScanForProxyInformationProperties())
            {
                if (metaProperty.SytemMaintenanceInfo < 1 && metaProperty.SytemMaintenanceInfo.HasValue)
                {
                    metaProperty.MetaAttribute = GetProxyMetaAttriute();
                    proxyPropertyList.Add(metaProperty);
                }
            }

            if (proxyPropertyList.UnsavedItems().Count > 0)
            {
                return Factory.Environment.BulkSave(proxyPropertyList.UnsavedItems().ConvertToBaseClass());
            }
            return true;
        }

        protected virtual bool TransferProxyInfoToAttributes()
        {
            bool result = true;
            foreach (MetaProxyProperty metaProperty in ScanForProxyInformationProperties())
            {
                const int compareValue = 1;
                if (metaProperty.SytemMaintenanceInfo < compareValue && metaProperty.SytemMaintenanceInfo.HasValue)
                {
                    CYVIVEXClassList<CYVIVEXAttribute> attributeInstanceList = new CYVIVEXClassList<CYVIVEXAttribute>();
                    bool subResult = true;
                    // ProxyPropertyToAttributeConverter is used here in place of
                    // MetaPropertyToAttributeConverter. The save-then-mark order and the result
                    // aggregation are unchanged.
                    ProxyPropertyToAttributeConverter converter = new ProxyPropertyToAttributeConverter(metaProperty, Factory);
                    attributeInstanceList.AddRange(converter.CreateAttributeInstances());

                    if (attributeInstanceList.Count > 0)
                    {
                        subResult = Factory.Environment.BulkSave(attributeInstanceList.ConvertToBaseClass());
                    }

                    if (subResult)
                    {
                        metaProperty.SytemMaintenanceInfo = compareValue;

                        subResult = metaProperty.Save();
                    }

                    result &= subResult;
                }
            }

            return result;
        }

        /// <summary>
        /// Works like ScanForValidationProperties for the MetaProxyProperty system class. It passes
        /// null as the compare value, leaving its meaning to
        /// BuildSelectNeedValidationMetaProperties.
        /// </summary>
        protected virtual List<MetaProxyProperty> ScanForProxyInformationProperties()
        {
            if (m_metaProxyPropertiesToConvert == null)
            {
                MetaClass metaPropertyMetaClass = Factory.Environment.GetSystemMetaClass(SystemObjects.MetaProxyProperty);
                if (metaPropertyMetaClass != null)
                {
                    m_metaProxyPropertiesToConvert = new List<MetaProxyProperty>();
                    m_metaProxyPropertiesToConvert.AddRange(ScanForMetaProperties<MetaProxyProperty>(metaPropertyMetaClass, null));
                }
            }

            return m_metaProxyPropertiesToConvert;
        }

        protected virtual MetaClass GetProxyMetaAttriute()
        {
            return Factory.Environment.GetSystemMetaClass(SystemObjects.ProxyInfoAttributeMetaProperty);
        }

        #endregion

        #endregion

        /// <summary>
        /// Builds the CREATE VIEW statement for URV_METAPROPERTIES. It adds the PR_METAATTRIBUTE
        /// and PR_SYS_MNTC columns, which the conversion steps above read and write through the
        /// meta property objects.
        /// </summary>
        protected override string CreateLanguageFixCreateSql()
        {
            string sqlViewCreationCode =
                "CREATE VIEW [dbo].[URV_METAPROPERTIES] AS SELECT dbo.URV_SYSREL_METAPROPERTY.PR_RIGHTUID AS ID, dbo.USV_METAPROPERTYROOT.METAID, dbo.USV_METAPROPERTY.PR_TYPE, dbo.USV_METAPROPERTY.PR_STRLEN, dbo.USV_METAPROPERTY.PR_MULTILANGUAGE, dbo.USV_METAPROPERTY.PR_REFERENCE, dbo.USV_METAPROPERTY.PR_INDEXKEYS, dbo.USV_METAPROPERTY.PR_INDEXCOUNT, dbo.USV_METAPROPERTY.PR_SELECTIVELIST, dbo.USV_METAPROPERTY.PR_ORDER, dbo.USV_METAPROPERTY.PR_SERIALIZE, dbo.USV_METAPROPERTY.PR_UNITITEM, dbo.USV_METAPROPERTY.PR_FORMAT, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L0, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L1, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L3, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L4, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L5, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L2, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L1, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L0, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L9, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L8, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L7, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L6, dbo.USV_METAPROPERTY.PR_INITIALVALUE_L2, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L9, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L8, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L7, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L6, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L5, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L4, dbo.USV_METAPROPERTY.PR_DEFAULTVALUE_L3, dbo.USV_METAPROPERTY.PR_INITIALVALUE, dbo.URV_SYSREL_METAPROPERTY.PR_LEFTUID AS PR_METACLASS, dbo.URV_SYSREL_METAPROPERTY.PR_RIGHTUID, dbo.URV_SYSREL_METAPROPERTY.PR_DELSTATUS AS PR_RELDELSTATUS, dbo.URV_SYSREL_METAPROPERTY.PR_LEFTUID, dbo.USV_METAPROPERTYROOT.PR_VERSION, dbo.USV_METAPROPERTYROOT.PR_UTS, dbo.USV_METAPROPERTYROOT.PR_CTS, ISNULL(dbo.USV_METAPROPERTYROOT.PR_DELSTATUS, 0) AS PR_DELSTATUS, dbo.USV_METAPROPERTYROOT.PR_NAME, dbo.USV_METAPROPERTYROOT.PR_NAMESPACE, ~~~~~, dbo.USV_METAPROPERTY.PR_INDEXTYPE, dbo.USV_METAPROPERTY.PR_CATEGORY, dbo.USV_METAPROPERTY.PR_BYTESTREAMTYPE, dbo.URV_SYSREL_METAPROPERTY.pr_CHANGELOG_ACTIVE, dbo.USV_METAPROPERTY.PR_METAATTRIBUTE, dbo.USV_METAPROPERTY.PR_SYS_MNTC FROM dbo.USV_METAPROPERTY RIGHT OUTER JOIN dbo.URV_SYSREL_METAPROPERTY ON dbo.USV_METAPROPERTY.ID = dbo.URV_SYSREL_METAPROPERTY.PR_RIGHTUID LEFT OUTER JOIN dbo.USV_METAPROPERTYROOT ON dbo.URV_SYSREL_METAPROPERTY.PR_RIGHTUID = dbo.USV_METAPROPERTYROOT.ID WHERE (dbo.URV_SYSREL_METAPROPERTY.PR_DELSTATUS = 0)";

            string descriptionSettings = "dbo.USV_METAPROPERTYROOT.PR_DESCR_L0";
            // One description column is added for each configured language, starting at L0. For
            // example, a language count of 3 gives "PR_DESCR_L0, PR_DESCR_L1, PR_DESCR_L2". With a
            // count of 1 or less, only L0 is listed.
            for (int i = 1; i < Factory.Environment.GetLanguageCount(); i++)
            {
                descriptionSettings += string.Format(", dbo.USV_METAPROPERTYROOT.PR_DESCR_L{0}", i);
            }

            // Every occurrence of the inherited PLACEHOLDER text in the view SQL is replaced by
            // the description column list.
            sqlViewCreationCode = sqlViewCreationCode.Replace(PLACEHOLDER, descriptionSettings);

            return sqlViewCreationCode;
        }

        #endregion
    }
}
