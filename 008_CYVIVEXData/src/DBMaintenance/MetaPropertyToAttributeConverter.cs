/*
 * Creates attribute instances for one meta property from validation data stored in instance rows.
 * It finds each meta class using the property, either directly or as the template of a
 * PoolMetaProperty. For each such class, it queries the instances with their validation timestamp
 * and user, merging rows per instance UID. For every instance that has a timestamp and is a
 * RelationalObject, it gets or creates the attribute named after the property and copies the
 * timestamp and user into it. The caller saves the returned list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.Common;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Data.DBMaintenance
{
    internal class MetaPropertyToAttributeConverter
    {
        #region Constants

        /// <summary>
        /// Column ordinals in the result of BuildFindInstancesWithValidationTS. The user column at
        /// index 2 is optional and read only when the reader has more than two fields.
        /// </summary>
        private const int UID_INDEX = 0;

        private const int VAL_TS_INDEX = 1;

        private const int VAL_USER_INDEX = 2;

        #endregion

        #region Properties

        protected MetaProperty MetaProperty
        {
            get;
            set;
        }

        protected SQLDataFactory DataFactory
        {
            get;
            set;
        }

        #endregion

        #region Methods

        #region Constructor

        /// <summary>
        /// Both arguments are required. A null argument throws ArgumentNullException before any
        /// state is set.
        /// </summary>
        public MetaPropertyToAttributeConverter(MetaProperty metaProperty, SQLDataFactory dataFactory)
            : base()
        {
            if (metaProperty == null)
            {
                throw new ArgumentNullException("Metaproperty must not be null.");
            }
            if (dataFactory == null)
            {
                throw new ArgumentNullException("IDataFactory must not be null.");
            }

            MetaProperty = metaProperty;
            DataFactory = dataFactory;
        }

        #endregion

        public virtual List<CYVIVEXAttribute> CreateAttributeInstances()
        {
            List<CYVIVEXAttribute> attributeInstanceList = new List<CYVIVEXAttribute>();

            // The true argument is passed through to UsedByMetaClasses. The inner loop matches the
            // converted property either by reference or as the template of a pool property, and in
            // the pool case it uses the pool property's own name.
            foreach (MetaClass metaClass in MetaProperty.UsedByMetaClasses(true))
            {
                foreach (MetaProperty metaProperty in metaClass.MetaProperties)
                {
                    bool createInstances = metaProperty == MetaProperty;
                    if (!createInstances)
                    {
                        if (metaProperty is PoolMetaProperty)
                        {
                            createInstances = ((PoolMetaProperty)metaProperty).MetaPropertyTemplate == MetaProperty;
                        }
                    }

                    if (createInstances)
                    {
                        attributeInstanceList.AddRange(CreateAttributeInstances(metaClass, metaProperty.Name));
                    }
                }
            }

            return attributeInstanceList;
        }

        /// <summary>
        /// Returns null when metaClass is null. Without a name, the converted property's own name
        /// is used both for the query and as the attribute name.
        /// </summary>
        protected virtual List<CYVIVEXAttribute> CreateAttributeInstances(MetaClass metaClass, string metaPropertyName = null)
        {
            List<CYVIVEXAttribute> attributeInstanceList = null;
            string propertyName = metaPropertyName == null ? MetaProperty.Name : metaPropertyName;

            if (metaClass != null)
            {
                attributeInstanceList = new List<CYVIVEXAttribute>();

                foreach (ValidationInformation item in ScanForInstaneAndValidationInformation(metaClass, propertyName))
                {
                    // Instances without a validation timestamp are skipped, even when a user UID
                    // was read.
                    if (item.ValueIsFilled())
                    {
                        BaseClass instance = DataFactory.GetBaseObject(metaClass, item.Instance);
                        // Only relational objects get attributes. When TryGetOrCreateAttribute fails,
                        // the instance is skipped without any message.
                        if (instance != null && instance is RelationalObject)
                        {
                            CYVIVEXAttribute newAttributeInstance;
                            if (instance.TryGetOrCreateAttribute(propertyName, out newAttributeInstance))
                            {
                                TransferDataToAttributeInstance(newAttributeInstance, item);
                                attributeInstanceList.Add(newAttributeInstance);
                            }
                        }
                    }
                }
            }

            return attributeInstanceList;
        }

        private void TransferDataToAttributeInstance(CYVIVEXAttribute newAttributeInstance, ValidationInformation item)
        {
            if (newAttributeInstance != null && item != null)
            {
                // Both values are copied as they are, so a missing user leaves ValidationUserUID
                // null.
                newAttributeInstance.ValidationTimestamp = item.TimeStamp;
                newAttributeInstance.ValidationUserUID = item.LinkedObject;
            }
        }

        /// <summary>
        /// Virtual factory for result items. A subclass can return a derived item whose
        /// ValueIsFilled uses other fields.
        /// </summary>
        protected virtual ValidationInformation CreateValidationInformationItem(Guid instanceUID)
        {
            return new ValidationInformation()
            {
                Instance = instanceUID
            };
        }

        /// <summary>
        /// Runs the single built command and merges rows by instance UID. Later rows overwrite only
        /// the non-NULL fields, so if a UID appears with a timestamp and then with NULL, the first
        /// timestamp is kept. Errors are logged with code 1009 against the meta class, and the
        /// items read so far are returned.
        /// </summary>
        protected virtual List<ValidationInformation> ScanForInstaneAndValidationInformation(MetaClass metaClass, string propertyName)
        {
            Dictionary<Guid, ValidationInformation> result = new Dictionary<Guid, ValidationInformation>();

            List<DbCommand> commandList = DataFactory.SqlProvider.BuildFindInstancesWithValidationTS(metaClass, DataFactory.TableNameManager.CreateName(metaClass), DataFactory.ViewNameManager.CreateName(metaClass), propertyName);
            // The query runs only when exactly one command was built. Otherwise an empty list is
            // returned.
            if (commandList.Count == 1)
            {
                try
                {
                    using (IDataReader reader = DataFactory.SqlProvider.ExecuteReader(commandList[0]))
                    {
                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                // The UID column is read without a NULL check, so a NULL UID
                                // throws and ends the scan through the catch below.
                                Guid instanceUID = reader.GetGuid(UID_INDEX);
                                ValidationInformation item;

                                if (!result.TryGetValue(instanceUID, out item))
                                {
                                    item = CreateValidationInformationItem(instanceUID);
                                    result.Add(instanceUID, item);
                                }

                                if (!reader.IsDBNull(VAL_TS_INDEX))
                                {
                                    item.TimeStamp = reader.GetDateTime(VAL_TS_INDEX);
                                }
                                if (reader.FieldCount > 2 && !reader.IsDBNull(VAL_USER_INDEX))
                                {
                                    item.LinkedObject = reader.GetGuid(VAL_USER_INDEX);
                                }
                            }

                            reader.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(1009, metaClass, e);
                }
            }

            return result.Values.ToList();
        }

        #region Internal classes

        /// <summary>
        /// Holds the values read for one instance: its UID, plus the optional timestamp and linked
        /// user UID.
        /// </summary>
        protected class ValidationInformation
        {
            public Guid Instance
            {
                get;
                set;
            }
            public DateTime? TimeStamp
            {
                get;
                set;

            }
            public Guid? LinkedObject
            {
                get;
                set;
            }

            public virtual bool ValueIsFilled()
            {
                return TimeStamp.HasValue;
            }
        }

        #endregion

        #endregion
    }
}
