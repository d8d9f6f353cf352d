/*
 * Turns a property value change log into a PropertyValueRecord. The abstract base checks the log
 * and asks the subclass for a filled record through CreateAndFillPropertyValueRecordInstance. It
 * then stamps the record with the validation time, or else the log time, and, when the log carries
 * a CYVIVEXSession, with device and user names. The indexed handlers walk the log's Predecessor
 * chain from newest to oldest. They build one item per changed index, plus key -1 for the primary
 * value, and delegate each item's record to a scalar handler.
 */
namespace CYVIVEX.Content
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CYVIVEX.Kernel;
    using CYVIVEX.Kernel.ChangeLog;
    using CYVIVEX.Service.DTO.V260;
    using CYVIVEX.Service.DTO.V470;

    public abstract class BasePropertyValueRecordHandler<T>
    {
        #region properties


        /// <summary>
        /// Checked non-null by the constructor, together with its OriginProperty; subclasses read
        /// it when filling their records.
        /// </summary>
        protected PropertyValueChangeLog<T> Log { get; set; }


        #endregion

        #region constructor

        public BasePropertyValueRecordHandler(PropertyValueChangeLog<T> log)
        {
            if(log == null)
            {
                throw new ArgumentNullException("log");
            }

            // A log without an OriginProperty is rejected too, reported under the same "log"
            // parameter name.
            if(log.OriginProperty == null)
            {
                throw new ArgumentNullException("log");
            }

            this.Log = log;
        }

        #endregion

        #region public and internal methods


        /// <summary>
        /// If the subclass returns null, that null is passed back without stamping; otherwise
        /// Timestamp is always set, while Device and User depend on the session.
        /// </summary>
        public PropertyValueRecord CreatePropertyValueRecord()
        {
            PropertyValueRecord result = CreateAndFillPropertyValueRecordInstance();
            if(result != null)
            {
                result.Timestamp = EvaluateTimeStamp();

                // Without a CYVIVEXSession, Device and User stay unset instead of being set to "?".
                CYVIVEXSession session = this.Log.CyvivexSession as CYVIVEXSession;
                if (session != null)
                {
                    result.Device = this.GetSatelliteName(session);
                    result.User = this.GetLoginName(session);
                }
            }
            return result;
        }


        #endregion


        #region protected methods

        protected abstract PropertyValueRecord CreateAndFillPropertyValueRecordInstance();

        #endregion


        #region private methods

        /// <summary>
        /// A set ValidationTimestamp wins; otherwise the log's TimeStamp is used, which may itself
        /// be null.
        /// </summary>
        private DateTime? EvaluateTimeStamp()
        {
            if (this.Log.ValidationTimestamp.HasValue)
            {
                return this.Log.ValidationTimestamp;
            }
            else
            {
                return this.Log.TimeStamp;
            }
        }

        /// <summary>
        /// Uses the display Name first and falls back to LOGINNAME when Name is null or empty; with
        /// no login, or both names empty, the result is "?".
        /// </summary>
        private string GetLoginName(CYVIVEXSession session)
        {
            string result = null;
            if ((session != null) && (session.Login != null))
            {
                result = String.IsNullOrEmpty(session.Login.Name) ? session.Login.LOGINNAME : session.Login.Name;
            }
            return String.IsNullOrEmpty(result) ? "?" : result;
        }

        /// <summary>
        /// Yields the satellite's Name, or "?" when there is no satellite or its name is null or
        /// empty.
        /// </summary>
        private string GetSatelliteName(CYVIVEXSession session)
        {
            if ((session != null) && (session.Satellite != null))
            {
                return String.IsNullOrEmpty(session.Satellite.Name) ? "?" : session.Satellite.Name;
            }
            else
            {
                return "?";
            }
        }

        #endregion

    }

    public class GeoropertyValueRecordHandler : BasePropertyValueRecordHandler<GeoInformation>
    {
        public GeoropertyValueRecordHandler(PropertyValueChangeLog<GeoInformation> log)
            :base(log)
        {
            
        }

        protected override PropertyValueRecord CreateAndFillPropertyValueRecordInstance()
        {
            return new TypePropertyValueRecord<CYVIVEX.Service.GeoData>()
            {
                Value = GetLogValue(this.Log)
            };
        }

        /// <summary>
        /// Only a PropertyValueChangeLog&lt;GeoInformation&gt; supplies a value, taken from
        /// ChangedTo; a null log or any other log type leaves the record's value null.
        /// </summary>
        protected virtual CYVIVEX.Service.GeoData GetLogValue(PropertyValueChangeLog log)
        {
            CYVIVEX.Service.GeoData result = null;
            if (log != null)
            {
                PropertyValueChangeLog<GeoInformation> temp = log as PropertyValueChangeLog<GeoInformation>;
                if (temp != null)
                {
                    result = temp.ChangedTo;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Handler for indexed struct properties. It derives from the scalar
    /// PropertyValueRecordHandler&lt;T&gt; but replaces its record with an IndexPropertyValueRecord
    /// of nullable items.
    /// </summary>
    public class IndexPropertyValueRecordHandler<T> : PropertyValueRecordHandler<T> where T : struct
    {
        public IndexPropertyValueRecordHandler(PropertyValueChangeLog<T> log)
            :base(log)
        {

        }

        protected override PropertyValueRecord CreateAndFillPropertyValueRecordInstance()
        {
            return new IndexPropertyValueRecord<T?>()
            {
                Values = GetIndexLogValues<T>(this.Log)
            };
        }

        /// <summary>
        /// Walks from the given log back through Predecessor links, and only the first, newest log
        /// passes updated = true. Because existing keys are skipped, the newest change per index
        /// wins. Example: the newest log changes index 2 and its predecessor changes 2 and 5; index
        /// 2 then comes from the newest log with Updated true, and index 5 from the predecessor
        /// with Updated false. The array follows Dictionary enumeration order, which is not
        /// guaranteed to be sorted by index.
        /// </summary>
        protected virtual IndexValueRecordItem<T0?>[] GetIndexLogValues<T0>(PropertyValueChangeLog log) where T0 : struct
        {
            Dictionary<int, IndexValueRecordItem<T0?>> temp = new Dictionary<int, IndexValueRecordItem<T0?>>();

            bool updated = true;
            if (log != null)
            {
                PropertyValueChangeLog<T0> tempLog = log as PropertyValueChangeLog<T0>;
                if (tempLog != null)
                {
                    while (tempLog != null)
                    {
                        this.ProcessPropertyValueChangeLog<T0>(tempLog, updated, ref temp);
                        // The chain stops at the first predecessor that is null or of a different
                        // log type.
                        tempLog = tempLog.Predecessor as PropertyValueChangeLog<T0>;
                        updated = false;

                    }
                }
            }

            return temp.Values.ToArray();
        }

        /// <summary>
        /// Key -1 holds the primary, non-indexed value. A key already filled by a newer log is left
        /// alone, and null ChangedValue entries are skipped.
        /// </summary>
        private void ProcessPropertyValueChangeLog<T0>(PropertyValueChangeLog log, bool updated, ref Dictionary<int, IndexValueRecordItem<T0?>> result) where T0 : struct
        {
            if (log != null)
            {
                PropertyValueChangeLog<T0> tempLog = log as PropertyValueChangeLog<T0>;
                if (tempLog != null)
                {
                    if (tempLog.PrimaryValueChanged && !result.ContainsKey(-1))
                    {
                        IndexValueRecordItem<T0?> item = this.CreateIndexValueRecordItem<T0>(tempLog, updated);
                        if (item != null)
                        {
                            result.Add(-1, item);
                        }
                    }

                    if (tempLog.ChangedIndexedValues != null)
                    {
                        foreach(ChangedValue<T0> value in tempLog.ChangedIndexedValues)
                        {
                            if (value != null && (!result.ContainsKey(value.Index)))
                            {
                                IndexValueRecordItem<T0?> item = this.CreateIndexValueRecordItem<T0>(tempLog, value, updated);
                                if (item != null)
                                {
                                    result.Add(value.Index, item);
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// The primary-value item takes its whole record from a fresh scalar handler over the same
        /// log, so its value, timestamp, device and user match a plain record for that log.
        /// </summary>
        private IndexValueRecordItem<T0?> CreateIndexValueRecordItem<T0>(PropertyValueChangeLog<T0> propertyLog, bool updated) where T0 : struct
        {
            IndexValueRecordItem<T0?> result = new IndexValueRecordItem<T0?>();
            result.Index = -1;
            result.Updated = updated;

            PropertyValueRecordHandler<T0> handler = new PropertyValueRecordHandler<T0>(propertyLog);

            result.Value = handler.CreatePropertyValueRecord() as TypePropertyValueRecord<T0?>;

            return result; 
        }

        /// <summary>
        /// Starts from the scalar record for the whole log, keeping its timestamp, device and user,
        /// then replaces Value with this index's ChangedTo.
        /// </summary>
        private IndexValueRecordItem<T0?> CreateIndexValueRecordItem<T0>(PropertyValueChangeLog<T0> propertyLog, ChangedValue<T0> changedValue, bool updated) where T0 : struct
        {

            
            IndexValueRecordItem<T0?> result = new IndexValueRecordItem<T0?>();
            result.Index = changedValue.Index;
            result.Updated = updated;

            PropertyValueRecordHandler<T0> handler = new PropertyValueRecordHandler<T0>(propertyLog);

            result.Value = handler.CreatePropertyValueRecord() as TypePropertyValueRecord<T0?>;

            if (result.Value != null)
            {
                // For a UnitProperty origin, ChangedTo is converted with calcFromBaseUnit true.
                // The double? result is boxed and cast to T0?, so a non-null result requires T0 to
                // be double. A conversion failure inside ConvertToUnitValue yields 0.0 rather than
                // null.
                UnitProperty uProp = this.Log.OriginProperty as UnitProperty;
                if (uProp != null)
                {
                    result.Value.Value = (T0?)(object)uProp.ConvertToUnitValue(changedValue.ChangedTo, true);
                }
                else
                {
                    result.Value.Value = changedValue.ChangedTo;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// String counterpart of IndexPropertyValueRecordHandler. It uses the same newest-first walk,
    /// first-wins keys and -1 primary key, but applies no unit conversion.
    /// </summary>
    public class IndexStringPropertyValueRecordHandler : StringPropertyValueRecordHandler
    {
        public IndexStringPropertyValueRecordHandler(PropertyValueChangeLog<string> log)
            :base(log)
        {

        }

        protected override PropertyValueRecord CreateAndFillPropertyValueRecordInstance()
        {
            return new IndexPropertyValueRecord<string>()
            {
                Values = this.GetIndexLogValues(this.Log)
            };
        }

        protected virtual IndexValueRecordItem<string>[] GetIndexLogValues(PropertyValueChangeLog log)
        {
            Dictionary<int, IndexValueRecordItem<string>> temp = new Dictionary<int, IndexValueRecordItem<string>>();

            bool updated = true;
            if (log != null)
            {
                PropertyValueChangeLog<string> tempLog = log as PropertyValueChangeLog<string>;
                if (tempLog != null)
                {
                    while (tempLog != null)
                    {
                        this.ProcessPropertyValueChangeLog(tempLog, updated, ref temp);
                        tempLog = tempLog.Predecessor as PropertyValueChangeLog<string>;
                        updated = false;

                    }
                }
            }

            return temp.Values.ToArray();
        }

        private void ProcessPropertyValueChangeLog(PropertyValueChangeLog log, bool updated, ref Dictionary<int, IndexValueRecordItem<string>> result)
        {
            if (log != null)
            {
                PropertyValueChangeLog<string> tempLog = log as PropertyValueChangeLog<string>;
                if (tempLog != null)
                {
                    if (tempLog.PrimaryValueChanged && !result.ContainsKey(-1))
                    {
                        IndexValueRecordItem<string> item = this.CreateIndexValueRecordItem(tempLog, updated);
                        if (item != null)
                        {
                            result.Add(-1, item);
                        }
                    }

                    if (tempLog.ChangedIndexedValues != null)
                    {
                        foreach (ChangedValue<string> value in tempLog.ChangedIndexedValues)
                        {
                            if (value != null && (!result.ContainsKey(value.Index)))
                            {
                                IndexValueRecordItem<string> item = this.CreateIndexValueRecordItem(tempLog, value, updated);
                                if (item != null)
                                {
                                    result.Add(value.Index, item);
                                }
                            }
                        }
                    }

                }
            }
        }


        private IndexValueRecordItem<string> CreateIndexValueRecordItem(PropertyValueChangeLog<string> propertyLog, bool updated)
        {
            IndexValueRecordItem<string> result = new IndexValueRecordItem<string>();
            result.Index = -1;
            result.Updated = updated;

            StringPropertyValueRecordHandler handler = new StringPropertyValueRecordHandler(propertyLog);

            result.Value = handler.CreatePropertyValueRecord() as TypePropertyValueRecord<string>;

            return result;
        }

        /// <summary>
        /// As in the struct version, the item's record comes from a scalar string handler over the
        /// whole log, then Value is replaced by this index's ChangedTo.
        /// </summary>
        private IndexValueRecordItem<string> CreateIndexValueRecordItem(PropertyValueChangeLog<string> propertyLog, ChangedValue<string> changedValue, bool updated)
        {


            IndexValueRecordItem<string> result = new IndexValueRecordItem<string>();
            result.Index = changedValue.Index;
            result.Updated = updated;

            StringPropertyValueRecordHandler handler = new StringPropertyValueRecordHandler(propertyLog);

            result.Value = handler.CreatePropertyValueRecord() as TypePropertyValueRecord<string>;

            if (result.Value != null)
            {
                result.Value.Value = changedValue.ChangedTo;
            }

            return result;
        }
    }

    public partial class PropertyValueRecordHandler<T> : BasePropertyValueRecordHandler<T> where T : struct
    {
        public PropertyValueRecordHandler(PropertyValueChangeLog<T> log)
            : base(log)
        {

        }

        protected override PropertyValueRecord CreateAndFillPropertyValueRecordInstance()
        {
            return new TypePropertyValueRecord<T?>()
            {
                Value = this.GetLogValue(this.Log)
            };
        }
    }

    public class StringPropertyValueRecordHandler : BasePropertyValueRecordHandler<string>
    {
        public StringPropertyValueRecordHandler(PropertyValueChangeLog<string> log)
            : base(log)
        {

        }

        protected override PropertyValueRecord CreateAndFillPropertyValueRecordInstance()
        {
            return new TypePropertyValueRecord<string>()
            {
                Value = this.GetLogValue(this.Log)
            };
        }

        /// <summary>
        /// Only a PropertyValueChangeLog&lt;string&gt; supplies a value; a null log or any other
        /// log type gives null.
        /// </summary>
        protected virtual string GetLogValue(PropertyValueChangeLog log)
        {
            string result = null;
            if (log != null)
            {
                PropertyValueChangeLog<string> temp = log as PropertyValueChangeLog<string>;
                if (temp != null)
                {
                    result = temp.ChangedTo;
                }
            }
            return result;
        }
    }
}
