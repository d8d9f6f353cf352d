/*
 * Stores one typed value plus a fixed number of indexed values in a single slot array: slot 0
 * holds the unindexed value and slot i+1 holds index i. Each slot keeps a current value and an
 * origin value, each with its own null flag. Public setters, resets, copies and init-mode loads
 * all go through InternalSetDataValue. That method checks the range, the lock state and whether
 * the value really differs, then stores it and raises changed or updated events depending on the
 * property mode. In init mode each write also sets the origin value, and CloseInitMode then trims
 * the array to the highest slot written, which fixes MaxIndex. Values are also formatted for
 * display, exported as value contracts with owner customizations and change log records, and
 * copied to properties of the same generic type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.ChangeLog;


namespace CYVIVEX.Content
{
    /// <summary>
    /// Represents a general property with its generic value type and property-mode information.
    /// Value will be stored as separated value from the property value container (Attribute or Method-BaseProperty...).
    /// </summary>
    /// <typeparam name="GenType">generic property type (eg bool, int, double, string)</typeparam>
    internal class Property<GenType> : BaseProperty
    {
        // ---- Main Data ----
        protected PropertyValue<GenType>[] m_values;
        /// <summary>
        /// Guards m_values and the slot objects in it; every read and write takes it. Monitor locks
        /// are reentrant on one thread, so the event calls made while InternalSetDataValue holds
        /// the lock can read this property again on that thread.
        /// </summary>
        object propertyLock = new object(); // lock object

        // ---- Init ----
        #region initialization
        internal override void Initialize(CYVIVEXEnvironment environment, MetaProperty metaProperty, string name, bool writeProtected)
        {
            base.Initialize(environment, metaProperty, name, writeProtected);
            lock (propertyLock)
            {
                // Slots start as null and are created on first write. The array starts at full
                // width and CloseInitMode later shrinks it.
                m_values = new PropertyValue<GenType>[MetaProperty.c_maxNbrOfIdxColumns + 1]; // (array index: 0 means 'no index', values starts with 1 ).
            }
        }


        /// <summary> returns index. -1 if no value initialized (or value initialized is dbnull...).
        /// IndexCount == 1 -> Index value initialized, ++=> 1
        /// </summary>
        /// <returns></returns>
        protected virtual int LastInintializedIndex()
        {
            lock (propertyLock)
            {
                if (m_values != null)
                {
                    // Scans from the top, so the first non-null slot found is the highest one, and
                    // slot i maps back to index i - 1. Example: highest filled slot 3 gives 2.
                    // Having only slot 0 filled, or no slot filled, both give -1.
                    for (var i = m_values.Length - 1; i >= 0; i--)
                    {
                        if (m_values[i] != null)
                        {
                            return i - 1;
                        }
                    }
                }
            }
            return -1;
        }

        public override void CloseInitMode()
        {
            // Calling this while already active raises an assertion and returns before
            // base.CloseInitMode, so this method leaves the mode unchanged.
            if (this.Mode == PropertyMode.active)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10057, this);
                return;
            }
            else if (this.Mode == PropertyMode.initialize)
            {
                // ValueInitialized is true once any slot exists. Without one the array keeps its
                // full initial length and MaxIndex stays at its maximum.
                if (ValueInitialized)
                {
                        // newIndex is never below 0 because LastInintializedIndex returns at least
                        // -1. Example: highest non-null slot 3 gives 2, newIndex 3, four slots
                        // kept, so MaxIndex becomes 2.
                        var newIndex = LastInintializedIndex() + 1;
                        if (newIndex >= 0)
                        {
                            try
                            {
                                PropertyValue<GenType>[] propValues;
                                lock (propertyLock)
                                {
                                    propValues = new PropertyValue<GenType>[newIndex + 1];
                                    // Array.Resize keeps slots 0..newIndex and drops the trailing
                                    // null ones, so index columns never written during
                                    // initialization vanish from MaxIndex.
                                    Array.Resize(ref m_values, newIndex + 1);
                                }
                            }
                            catch (Exception ex)
                            {
                                CYVIVEXKernel.LogException(50, this, ex);
                            }
                        }
                }
            }
            base.CloseInitMode();
        }

        public override int MaxIndex
        {
            get
            {
                lock (propertyLock)
                {
                    // Slot count minus one for slot 0 and minus one more to turn a count into a
                    // last index. A one-slot array gives -1, meaning no indexed values. The setter
                    // below ignores assignments.
                    return (m_values.Length - 2);
                }
            }
            set { }
        }
        #endregion initialization

        // ---- Value access ----
        #region value access
        internal override object GetValue()
        {
            // Goes through Value, so an empty slot comes back as boxed default(GenType), not null.
            // The GetDatabaseValue overloads check IsNull first so they can return null instead.
            return this.Value;
        }
        internal override object GetValue(int index)
        {
            return GetIndexValue(index);
        }

        internal override object GetDatabaseValue()
        {
            if (!IsNull()) { return GetValue(); }
            return null;
        }

        internal override object GetDatabaseValue(int index)
        {
            if (!IsNull(index)) { return GetValue(index); }
            return null;
        }

        internal override object GetValue(string key)
        {
            // A missing MetaProperty raises an assertion and returns an empty string, not null.
            if (this.MetaProperty == null) {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10069, this);
                return "";
            }

            // A negative result means KeyIndex did not find the key, and the method returns null.
            var index = MetaProperty.KeyIndex(key);
            if (index >= 0)
            {
                return GetValue(index);
            }
            return null;
        }

        internal override object GetOriginValue()
        {
            // Index -1 addresses slot 0, the unindexed origin value.
            return this.InternalGetRealOriginValue(-1);
        }
        internal override object GetOriginValue(int index)
        {
            return InternalGetRealOriginValue(index);
        }


        /// <summary>
        /// Returns true only when the value was stored. It returns false without storing when there
        /// is no managed value, the index is outside -1..MaxIndex, the property is locked outside
        /// init mode, the value equals the current one, or ChangesAllowed rejects it.
        /// </summary>
        protected virtual bool InternalSetDataValue(object value, int index)
        {
            var result = false;
            if (false == this.HasManagedValue())
            {
                return result;
            }

            // Caller index -1 means the unindexed value in slot 0; caller index 0 maps to slot 1.
            var translatedIndex = index + 1;
            result = true;
            lock (propertyLock)
            {
                // check index range
                if ((translatedIndex >= m_values.Length) || (translatedIndex < 0))
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10079, this);
                    return false;
                }

                // check locked
                if (this.Locked && !this.InitModeActive)
                {
                    // A locked property still accepts writes while init mode is active; outside it
                    // the write is refused quietly, with no assertion and no log.
                    return false;
                }

                // ChangesAllowed receives the translated slot index, not the caller's index.
                ValueBlocked changeBlockedInfo;
                // check diffs
                if (this.ChangesAllowed(value, translatedIndex, out changeBlockedInfo))
                {
                    // The slot is created before the old value is read so the flags below have a
                    // target. A created slot then counts for ValueInitialized and IsSaved.
                    if (this.m_values[translatedIndex] == null) { this.m_values[translatedIndex] = new PropertyValue<GenType>(); }
                    // Read before any flag changes so the events receive the prior value. It is
                    // null when the slot was just created or held null.
                    var tempOldValue = this.InternalGetRealValue(index); // for notification (... attention value already changed for active mode...)

                    // Null and DBNull.Value are both stored as null by setting only isNull; the
                    // old value field is left as it was. In init mode the origin is marked null
                    // too.
                    if ((value == null) || (value.Equals(DBNull.Value)))
                    {
                        this.m_values[translatedIndex].isNull = true;
                        if (this.InitModeActive) { this.m_values[translatedIndex].originIsNull = true; }
                    }
                    else if (value is GenType)
                    {
                        var newValue = (GenType)value;

                        var strLen = GetStringLength(index);

                        // Strings longer than a positive StringLen are cut, e.g. limit 5 turns
                        // "abcdefgh" into "abcde"; a limit of 0 or less disables the cut.
                        if ((value is string) && ((strLen > 0) && (((string)value).Length > strLen))) newValue = (GenType)(object)((string)value).Substring(0, strLen);

                        this.m_values[translatedIndex].value = newValue;
                        this.m_values[translatedIndex].isNull = false;
                        // In init mode the loaded value also becomes the origin value, which
                        // ResetValue restores and the change events report.
                        if (this.InitModeActive)
                        {
                            this.m_values[translatedIndex].originIsNull = false;
                            this.m_values[translatedIndex].originValue = newValue;
                        }
                    }
                    else
                    {
                        // A value of another type is not stored and the call returns false; the
                        // events below run in either case.
                        result = false;
                    }

                    // notify on change
                    FireChangeEvents(index, tempOldValue);
                    
                }
                else
                {
                    // Equal values end here with info set to valueIsEqual or valueIsNull and
                    // nothing logged; only valueIsInvalid produces debug output.
                    result = false;
                    if (changeBlockedInfo == ValueBlocked.valueIsInvalid)
                    {
                        CYVIVEXKernel.LogDebugOutput( MethodBase.GetCurrentMethod(), 30064, Name + ": Value blocked.", this);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Active mode raises changed events, reInitialize mode raises updated events, and other
        /// modes raise nothing. Each event gets the current value, the passed old value and the
        /// origin value; a negative index selects the unindexed variant.
        /// </summary>
        private void FireChangeEvents(int index, object tempOldValue)
        {
            if (Mode == PropertyMode.active)
            {

                if (index < 0)
                {
                    this.InternalOnValueChanged(this.InternalGetRealValue(index), tempOldValue, this.InternalGetRealOriginValue(index));
                }
                else
                {
                    this.InternalOnIndexValueChanged(index, this.InternalGetRealValue(index), tempOldValue, this.InternalGetRealOriginValue(
                                                                                index));
                }

            }
            else if (Mode == PropertyMode.reInitialize)
            {
                if (index < 0)
                {
                    this.InternalOnValueUpdated(this.InternalGetRealValue(index), tempOldValue, this.InternalGetRealOriginValue(index));
                }
                else
                {
                    this.InternalOnIndexValueUpdated(index, this.InternalGetRealValue(index), tempOldValue, this.InternalGetRealOriginValue(
                                                                                index));
                }
            }
        }

        /// <summary>
        /// Virtual, so a subclass can return a different limit per index; here every index uses the
        /// MetaProperty length.
        /// </summary>
        protected virtual int GetStringLength(int index)
        {
            return MetaProperty.StringLen;
        }

        /// <summary>
        /// An empty or null slot yields default(GenType), e.g. 0 for int, so callers need IsNull to
        /// tell a stored 0 from no value. An out-of-range index raises an assertion and then throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected virtual GenType InternalGetDataValue(int index)
        {
            if (this.HasManagedValue())
            {
                var translatedIndex = index + 1;
                lock (propertyLock)
                {
                    // check index range
                    if ((translatedIndex >= this.m_values.Length) || (translatedIndex < 0))
                    {
                        CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10082, this);
                        throw new IndexOutOfRangeException();
                    }
                    if ((this.m_values[translatedIndex] == null) || (this.m_values[translatedIndex].isNull))
                    {
                        GenType genTypeInstance = default(GenType);
                        return genTypeInstance;
                    }
                    return this.m_values[translatedIndex].value;
                }
            }
            return default(GenType);
        }

        /// <summary>
        /// Same lookup as InternalGetDataValue, but boxed, and null for an empty or null slot so
        /// events can tell null from default.
        /// </summary>
        private object InternalGetRealValue(int index)
        {
            if (this.HasManagedValue())
            {
                var translatedIndex = index + 1;
                lock (propertyLock)
                {
                    // check index range
                    if ((translatedIndex >= this.m_values.Length) || (translatedIndex < 0))
                    {
                        CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10083, this);
                        throw new IndexOutOfRangeException();
                    }

                    if ((this.m_values[translatedIndex] == null) || (this.m_values[translatedIndex].isNull))
                    {
                        return null;
                    }
                    return this.m_values[translatedIndex].value;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the origin side, whose originIsNull flag is tracked separately from isNull.
        /// </summary>
        private object InternalGetRealOriginValue(int index)
        {
            if (this.HasManagedValue())
            {
                var translatedIndex = index + 1;
                lock (propertyLock)
                {
                    // check index range
                    if ((translatedIndex >= this.m_values.Length) || (translatedIndex < 0))
                    {
                        CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10084, this);
                        throw new IndexOutOfRangeException();
                    }

                    if ((this.m_values[translatedIndex] == null) || (this.m_values[translatedIndex].originIsNull))
                    {
                        return null;
                    }
                    return this.m_values[translatedIndex].originValue;
                }
            }
            return null;
        }

        internal virtual bool InternalInitSetIndexValue(object value, int index) // internal => call to set source string value from imex manager
        {
            if (this.HasManagedValue())
            {
                var translatedIndex = index + 1;
                // Called outside init mode, it raises an assertion and returns false without
                // storing anything.
                if (false == this.InitModeActive)
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10087, this);
                    return false;
                }

                // check for adaption of width:
                lock (propertyLock)
                {

                    if ((translatedIndex >= this.m_values.Length) || (translatedIndex < 0))
                    {
                        CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10086, this);
                        return false;
                    }

                    if (this.Mode == PropertyMode.reInitialize) /// bei der InitMode.Update müssen die Ownings bei einem Index Value verändert werden können...
                                                                // => wenn ein Indexwert gespeichert ist(Datenbankwert), wird auf den regulären Weg umgeleitet
                    {
                        // In reInitialize mode, only a slot already marked saved takes the regular
                        // write. Any other slot gets only its origin written, its current value
                        // stays untouched, and the method returns false at its end.
                        if ((this.m_values[translatedIndex]) != null && (this.m_values[translatedIndex].IsSaved()))
                        {
                            // => wird der reguläre Weg beschritten
                            return InternalSetDataValue(value, index);
                        }
                        else
                        {
                            // set only oldValue (orign value)
                            if (this.m_values[translatedIndex] == null)
                            {
                                this.m_values[translatedIndex] = new PropertyValue<GenType>();
                            }

                            // Null or DBNull sets only originIsNull; the stored origin value and
                            // isNull stay as they were.
                            if ((value == null) || (value.Equals(DBNull.Value)))
                            {
                                this.m_values[translatedIndex].originIsNull = true;
                            }
                            else if (value is GenType)
                            {
                                this.m_values[translatedIndex].originValue = (GenType)value;
                            }
                        }
                    }
                    else
                    {
                        // Initialize and other modes use the regular write, which in init mode
                        // sets both the current value and the origin value.
                        return InternalSetDataValue(value, index);
                    }
                }
            }
            // Also reached after an origin-only write, so that path reports false.
            return false;
        }

        internal override void SetValue(object value)
        {
            // Every public SetValue overload refuses signature properties with a warning. The
            // Value setter, SetIndexValue and ResetValue write through InternalSetDataValue
            // without this check.
            if (IsSignature)
            {
                CYVIVEXKernel.LogWarning( MethodBase.GetCurrentMethod(), 20078, this, string.Format("{0} is signature. Changes not allowed.", Name));
                return;
            }

            InternalSetDataValue(value, -1);
        }

        internal override void SetValue(int index, object value)
        {
            if (IsSignature)
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20079, this, string.Format("{0} is signature. Changes not allowed.", Name));
                return;
            }

            // The index is not range-checked here; InternalSetDataValue raises the assertion for
            // out-of-range indexes.
            InternalSetDataValue(value, index);
        }

        internal override void SetValue(string key, object value)
        {
            if (IsSignature)
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20080, this, string.Format("{0} is signature. Changes not allowed.", Name));
                return;
            }

            if (this.MetaProperty == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10073, this);
            }

            // An unknown key is ignored without a warning, unlike DisplayValue(string).
            var index = MetaProperty.KeyIndex(key);
            if (index >= 0)
            {
                SetValue(index, value);
            }
        }

        /// <summary>
        /// Copies the other property's current values into this property's origin values: the
        /// unindexed value first, then index 0 up to the smaller of the two MaxIndex values. A
        /// property of another generic type is ignored.
        /// </summary>
        internal override void UpdateOriginValue(BaseProperty other)
        {
            if (other is Property<GenType>)
            {
                var otherProp = (Property<GenType>)other;
                var originalValue = otherProp.InternalGetRealValue(-1);
                this.SetOriginValue(originalValue);
                for (var i = 0; ((i <= this.MaxIndex) && (i <= other.MaxIndex)); i++)
                {
                    originalValue = otherProp.InternalGetRealValue(i);
                    this.SetOriginValue(i, originalValue);
                }
            }
        }

        internal override void SetOriginValue(object originValue)
        {
            lock (propertyLock)
            {
                // Only an existing slot is updated, and a value of the wrong type throws
                // InvalidCastException. The event afterwards passes the current value as the old
                // value, so listeners see an unchanged current value with a new origin.
                if (m_values[0] != null)
                {
                    m_values[0].originIsNull = originValue == null;
                    m_values[0].originValue = originValue == null ? default(GenType) : (GenType)originValue;
                }
            }
            FireChangeEvents(-1, InternalGetRealValue(-1));
        }

        internal override void SetOriginValue(int index, object originValue)
        {
            // Only the upper bound is checked; -1 reaches slot 0.
            if (index <= MaxIndex)
            {
                var translatedIndex = index + 1;
                lock (propertyLock)
                {
                    if (m_values[translatedIndex] != null)
                    {
                        m_values[translatedIndex].originIsNull = originValue == null;
                        m_values[translatedIndex].originValue = originValue == null ? default(GenType) : (GenType)originValue;
                    }
                }
                FireChangeEvents(index, InternalGetRealValue(index));
            }
        }

        internal override void ResetValue()
        {
            // Restores the origin through the regular write, so lock and equality rules apply: an
            // equal value raises no event, and a null origin clears the value.
            var oldVal = GetOriginValue();
            this.InternalSetDataValue(oldVal, -1);
        }

        internal override void ResetValue(int index)
        {
            var oldVal = GetOriginValue(index);
            this.InternalSetDataValue(oldVal, index);
        }

        internal override void ResetValues()
        {
            // Starts at -1 to cover the unindexed value before index 0..MaxIndex.
            for (var index = -1; index <= MaxIndex; index++)
            {
                var oldVal = GetOriginValue(index);
                this.InternalSetDataValue(oldVal, index);
            }
        }

        internal virtual GenType Value
        {
            get
            {
                // An empty slot reads as default(GenType); use IsNull to tell it apart from a
                // stored default.
                return this.InternalGetDataValue(-1);
            }
            set
            {
                this.InternalSetDataValue(value, -1);
            }
        }

        internal virtual GenType[] IndexValues
        {
            get
            {
                // Returns null when CloseInitMode left no index columns (MaxIndex -1).
                if (MaxIndex < 0) return null;

                // Example: MaxIndex 2 gives three entries for indexes 0..2, with null values as
                // default(GenType).
                var vals = new GenType[MaxIndex + 1];
                for(var i = 0; i <= MaxIndex; i++)
                {
                    vals[i] = GetIndexValue(i);
                }
                return vals;
            }
            set
            {
                // A null array clears every index through SetValue, which refuses signature
                // properties; the array path below uses SetIndexValue, which does not check for
                // signatures.
                if (value == null)
                {
                    for(var i = 0; i<= MaxIndex; i++)
                    {
                        SetValue(i, null);
                    }
                    return;
                }

                // Copies the shorter of the two lengths. Example: with MaxIndex 2, a five-element
                // array sets indexes 0..2, while a two-element array sets 0 and 1 and leaves index
                // 2 unchanged.
                for (var i = 0; i < Math.Min(MaxIndex + 1, value.Length); i++)
                {
                    this.SetIndexValue(i, value[i]);
                }
            }
        }

        /// <summary>
        /// Convert the property value object to a displayable string value
        /// </summary>
        /// <param name="value">property value as object</param>
        /// <returns>returns value formated as string</returns>
        protected virtual string ToDisplayValue(object value)
        {
            // Integer, Double and DateTime types also accept strings, which are parsed first,
            // since DisplayValue passes MetaProperty.DefaultValue here. Example: Integer with
            // value "42" and format "D4" gives "0042".
            try
            {
                var format = this.FormatString;
                if (value != null) //!
                {
                    switch (this.PropertyType)
                    {
                        case PropertyTypes.Bool:
                        {
                            return value.ToString(); // Bool does not support formatting
                        }
                        case PropertyTypes.String:
                        case PropertyTypes.Selective:
                        {
                            return value.ToString();
                        }
                        case PropertyTypes.Integer:
                        {
                            // A value that is neither a parseable string nor an int shows as "0".
                            if ((value is string) && (Int32.TryParse(value as String, out int intVal)))
                            {
                                return intVal.ToString(format);
                            }
                            else if (value is int)
                            {
                                return ((int)value).ToString(format);
                            }
                            else return "0";
                        }
                        case PropertyTypes.Double:
                        {
                            // A value that is neither a parseable string nor a double shows as
                            // "0".
                            if ((value is string) && (double.TryParse(value as String, out double dblVal)))
                            {
                                return dblVal.ToString(format);
                            }
                            else if (value is double)
                            {
                                return ((double)value).ToString(format);
                            }
                            else return "0";
                        }
                        case PropertyTypes.DateTime:
                        {
                            // An unparseable or non-DateTime value shows as an empty string.
                            if ((value is string) && (DateTime.TryParse(value as String, out DateTime dateValue)))
                            {
                                return dateValue.ToString(format);
                            }
                            else if (value is DateTime)
                            {
                                return ((DateTime)value).ToString(format);
                            }
                            else return "";
                        }
                        case PropertyTypes.Guid:
                        {
                            // A non-Guid value shows as an empty string.
                            if (value is Guid)
                            {
                                return ((Guid)value).ToString(format);
                            }
                            return "";
                        }
                        case PropertyTypes.Byte:
                        {
                            // Byte values are shown without applying FormatString.
                            return String.Format("{0}", value);
                        }
                        case PropertyTypes.Geo:
                        {
                            return value.ToString();
                        }
                        default:
                        {
                            return value.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(59, this, ex);
            }
            // Reached for a null value or after a logged exception; for value types this gives,
            // e.g., "0" for int or "False" for bool.
            return default(GenType).ToString();
        }

        public override string DisplayValue()
        {
            if (this.MetaProperty == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10061, this);
                return "";
            }

            // A null value falls back to MetaProperty.DefaultValue, formatted like a stored value;
            // with no default the result is an empty string.
            if (!IsNull())
            {
                return this.ToDisplayValue(GetValue());
            }
            else
            {
                var strDefValue = this.MetaProperty.DefaultValue;
                if (strDefValue != null) { return ToDisplayValue(strDefValue); }
                return "";
            }
        }

        public override string DisplayValue(int index)
        {
            var translatedIndex = index + 1;
            if (this.MetaProperty == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10063, this);
                return "";
            }

            // Only indexes 0..MaxIndex are valid. Indexed values have no default fallback, so a
            // null index value gives an empty string.
            if ((index > MaxIndex) || (translatedIndex <= 0))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10059, this);
                return "";
            }

            if (!IsNull(index))
            {
                return ToDisplayValue(this.InternalGetDataValue(index));
            }
            return "";
        }

        public override string DisplayValue(string key)
        {
            if (this.MetaProperty == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10070, this);
                return "";
            }

            var index = MetaProperty.KeyIndex(key);
            if (index >= 0)
            {
                return DisplayValue(index);
            }
            // An unknown key gives a warning and an empty string.
            CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20070, this, "invalid key: " + key);
            return "";
        }

        /// <summary>
        /// Virtual, so a subclass can reject a value. A false result makes ChangesAllowed report
        /// invalidFormat, and InternalSetDataValue refuses the write without logging.
        /// </summary>
        protected virtual bool ValueFormatOK(object newValue)
        {
            return true;
        }

        /// <summary>
        /// Here "blocked" true means the value differs and may go ahead; false means it is equal or
        /// invalid. index is the slot index (caller index + 1).
        /// </summary>
        private bool ChangesAllowed(object newValue, int index, out ValueBlocked info)
        {
            if (!ValueFormatOK(newValue))
            {
                info = ValueBlocked.invalidFormat;
                return false;
            }

            bool blocked;
            info = ValueBlocked.ok;

            lock (propertyLock)
            {
                // check for new and (old) plain null
                var currValue = this.m_values[index];
                // A missing slot counts as a change, so the first write to any slot always passes
                // the equality check.
                if (currValue == null)
                {
                    blocked = true;
                }
                else
                {
                    blocked = IsEqual(newValue, ref info, currValue);
                }
            }

            // A differing value is accepted unchecked in init mode; outside it, the validation
            // hooks decide.
            if (blocked)
            {
                // if init mode active OR previous property value has changed
                if (this.InitModeActive)
                {
                    return true;
                }
                else
                {
                    // (old) value not yet in this property object:  ---------------------------------> (type,mode)
                    if (index == 0)
                    {
                        // Each hook returns true to reject, so its result is negated. Slot 0 is
                        // the unindexed value, so index - 1 gives caller index -1 for the value
                        // lookups.
                        blocked = !InternalValueInvalid(newValue, InternalGetRealValue(index - 1), InternalGetRealOriginValue(index - 1)); // (*old*value rather Origin Value because of length adjust)
                    }
                    else
                    {
                        blocked = !InternalValueIdxInvalid(index, newValue, InternalGetRealValue(index - 1), InternalGetRealOriginValue(index - 1)); // (*old*value rather Origin Value because of length adjust)
                    }

                    if (!blocked)
                    {
                        info = ValueBlocked.valueIsInvalid;
                    }

                    // True only when the hook found nothing wrong; a rejection sets
                    // valueIsInvalid, which InternalSetDataValue logs.
                    return blocked;
                }
            }
            else
            {
                // Equal values are refused, with info already set to valueIsEqual or valueIsNull
                // by IsEqual.
                return false;
            }
        }

        public override bool IsSaved(int index)
        {
            var translatedIndex = index + 1;
            lock (propertyLock)
            {
                if ((this.m_values != null) && (this.m_values.Length > translatedIndex))
                {
                    // An empty slot, or an index beyond the array, counts as saved.
                    return ((this.m_values[translatedIndex] == null) || (m_values[translatedIndex].IsSaved()));
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when newValue differs from the stored value and sets info when they match.
        /// A null current value differs only from a non-null, non-DBNull value.
        /// </summary>
        private static bool IsEqual(object newValue, ref ValueBlocked info, PropertyValue<GenType> propValue)
        {
            bool blocked;
            // add datetime -> ticks of new and current value are the same, tick value is not equal in database and memory (storing data in database -> differnce in the last two ticks of ~15)
            if (propValue.isNull)
            {
                blocked = (newValue != null) && (!newValue.Equals(DBNull.Value));
                if (!blocked)
                    info = ValueBlocked.valueIsNull; // if null is set and current value was null too;
            }
            else if ((propValue.value is DateTime) && (newValue is DateTime))
            {
                var ticksOldDbDate = ((DateTime)(object)propValue.value);
                ticksOldDbDate = ticksOldDbDate.ToUniversalTime();
                // Both sides are converted to UTC, so a local and a UTC DateTime for the same
                // instant compare equal.
                blocked = (!ticksOldDbDate.Equals(((DateTime)newValue).ToUniversalTime()));
                if (!blocked)
                    info = ValueBlocked.valueIsEqual;
            }
            else
            {
                // Uses the stored value's Equals, so a new value of another type, such as a long
                // against an int, compares as different.
                blocked = (!propValue.value.Equals(newValue));
                if (!blocked)
                    info = ValueBlocked.valueIsEqual; // if value not null and equals to current value
            }

            return blocked;
        }

        public override bool IsSaved()
        {
            lock (propertyLock)
            {
                if (this.m_values != null)
                {
                    for (var i = 0; i < m_values.Length; i++)
                    {
                        // Any unsaved slot makes the whole property unsaved before the other
                        // checks run.
                        if ((m_values[i] != null) && (!m_values[i].IsSaved())) return false;
                    }
                }
            }

            // check TS validation saved => e.g. Changed Validation=> tsSaved=>false...
            if (this.TemporaryValidationTSSaved() == false) return false;

            // The owner attribute's status counts only when the change log is active or the
            // MetaProperty needs validation; if no owner attribute is found, the result is true.
            if (AttributeStatusIsSaveStatusRelevant() &&
                TryGetOwnerAttribute(out CYVIVEXAttribute attr, true))
            {
                return attr.IsSaved();
            }

            return true;
        }

        private bool AttributeStatusIsSaveStatusRelevant()
        {
            return ValueChangeLogActive || (MetaProperty != null && MetaProperty.NeedsValidation);
        }

        public virtual GenType GetIndexValue(int index)
        {
            // Valid indexes are 0..MaxIndex; any other index raises an assertion and returns
            // default(GenType).
            if ((index > MaxIndex) || (index < 0))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10051, this);
                return default(GenType);
            }
            return this.InternalGetDataValue(index);

        }

        public virtual void SetIndexValue(int index, GenType value)
        {
            // Rejects indexes outside 0..MaxIndex; unlike SetValue it does not refuse signature
            // properties.
            if ((index > MaxIndex) || (index < 0))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10056, this);
                return;
            }

            this.InternalSetDataValue(value, index);
        }

        public virtual GenType this[int index]
        {
            get
            {
                return GetIndexValue(index);
            }
            set
            {
                SetIndexValue(index, value);
            }
        }

        internal override void InitSetValue(object value) // string value because from imex
        {
            if (this.Mode == PropertyMode.active)
            {
                // From active mode this opens init mode and leaves it open until CloseInitMode; in
                // the other modes the current mode is used as it is.
                OpenInitMode();
            }

            InternalInitSetIndexValue(value, -1);
        }

        internal override void InitSetIndexValue(int index, object value) // string value because from imex
        {
            if (this.Mode == PropertyMode.active)
            {
                OpenInitMode();
            }
            InternalInitSetIndexValue(value, index);
        }

        private void InternalSetIndexValueToNull(int index)
        {
            // Skips the signature and range checks of the public setters; an out-of-range index
            // still raises an assertion inside InternalSetDataValue.
            this.InternalSetDataValue(null, index);
        }
        #endregion value access

        // ---- Functional Properties ----
        #region functional properties
        public override bool IsNull()
        {
            lock (propertyLock)
            {
                // A slot 0 that was never created counts as null.
                return ((m_values[0] == null) || (m_values[0].isNull));
            }
        }

        public override bool IsNull(int index)
        {
            var translatedIndex = index + 1;
            // An index out of range, including -1, raises an assertion and returns false, which
            // reports the value as not null.
            if ((index > MaxIndex) || (translatedIndex <= 0))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10085, this);
                return false;
            }

            lock (propertyLock)
            {
                return ((m_values[translatedIndex] == null) || (m_values[translatedIndex].isNull));
            }
        }

        #endregion

        // ---- Copy ----
        #region copy
        public override BaseProperty Copy(bool writeProtected)
        {
            try
            {
                var newProperty = MetaProperty.CreateEmptyProperty(writeProtected);
                if (newProperty != null)
                {
                    // A signature copy receives no values; it only gets its init mode closed.
                    if (!newProperty.IsSignature)
                    {
                        CopyTo(newProperty, false);
                    }
                    newProperty.CloseInitMode();
                    return newProperty;
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20061, this, "newPropery == null");
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(53, this, ex);
            }
            return null;
        }

        internal override BaseProperty CreateFingerPrint(bool writeProtected)
        {
            try
            {
                var newProperty = MetaProperty.CreateEmptyProperty(writeProtected);
                if (newProperty != null)
                {
                    // Calls CopyToProperty directly, skipping CopyTo's checks, so values of a
                    // signature property are copied too.
                    CopyToProperty(newProperty, false);
                    newProperty.CloseInitMode();
                    return newProperty;
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20088, this, "newPropery == null");
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(52, this, ex);
            }
            return null;
        }


        internal override void CopyTo(BaseProperty targetProperty, bool excludePrimaryValue)
        {
            if (targetProperty == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10067, this);
                return;
            }

            // The target must have the same generic value type; otherwise an assertion is raised
            // and nothing is copied.
            if (!(targetProperty is Property<GenType>))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10066, this);
                return;
            }

            if (IsSignature)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10068, this);
                return;
            }

            CopyToProperty(targetProperty, excludePrimaryValue);
        }

        /// <summary>
        /// Virtual, so a subclass can transform each value on its way to the target; here the value
        /// is passed through unchanged.
        /// </summary>
        protected virtual GenType ConvertValueToTargetPropertyValue(GenType value)
        {
            // Default implementation: Direct assignment.
            return value;
        }

        private void CopyToProperty(BaseProperty targetProperty, bool excludePrimaryValue)
        {
            // The primary value goes through the target's Value setter, and is cleared there when
            // it is null or excluded. Indexed values go through SetIndexValue, which raises an
            // assertion wherever the target's MaxIndex is smaller.
            if ((targetProperty != null) && (targetProperty is Property<GenType>))
            {
                // set primary value
                if ((!this.IsNull()) && (!excludePrimaryValue)) ((Property<GenType>)targetProperty).Value = ConvertValueToTargetPropertyValue(Value);
                else ((Property<GenType>)targetProperty).SetValue(null);


                // set indexed values
                for (var i = 0; i <= MaxIndex; i++)
                {
                    if (!IsNull(i))
                    {
                        GenType convertedValue = ConvertValueToTargetPropertyValue(GetIndexValue(i));
                        ((Property<GenType>)targetProperty).SetIndexValue(i, convertedValue);
                    }
                    else
                    {
                        ((Property<GenType>)targetProperty).InternalSetIndexValueToNull(i);
                    }
                }

                // correction: copy os formatstring always!
                if (this.OwnFormatString.Length > 0)
                {
                    // The target's format string is overwritten only when this property has its
                    // own non-empty one.
                    targetProperty.FormatString = this.OwnFormatString;
                }

                // The validation timestamp and login are copied in every case.
                targetProperty.SetValidationTimestamp(ValidationTimeStamp,null);
                targetProperty.SetValidationLogin(ValidationLoginUID);
            }
        }

        // used in SensorAction... 
        internal override void SetSavedStatus()
        {
            // Runs the base first, then marks every slot saved, so IsSaved() then depends only on
            // the validation timestamp and the owner attribute.
            base.SetSavedStatus(); // set sub property saved status
            lock (propertyLock)
            {
                for (var i = 0; i < m_values.Length; i++)
                {
                    if (m_values[i] != null)
                    {
                        m_values[i].SetSaved();
                    }
                }
            }
        }

        public override SelectiveItem SelectedItem
        {
            get
            {
                // Compares ToString forms, so an int value 5 matches an item value "5"; the first
                // match wins, and no match gives null.
                if ((SelectiveItems != null) && (Value != null))
                {
                    foreach (var item in SelectiveItems)
                    {
                        if (item.Value != null)
                        {
                            if (this.Value.ToString() == item.Value.ToString())
                            {
                                return item;
                            }
                        }
                    }
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    // A null item clears the unindexed value.
                    this.InternalSetDataValue(null, -1);
                }
                else
                {
                    object val = value.Value;
                    // Throws when the item's value is not a GenType.
                    this.Value = (GenType)val;
                }
            }
        }

        public override Type InternalType()
        {
            return typeof(GenType);
        }

        protected override bool ValueInitialized
        {
            get
            {
                // A slot written with null still counts, since every write creates its slot first.
                lock (propertyLock)
                {
                    if (m_values != null)
                    {
                        for (var i = 0; i < m_values.Length; i++)
                        {
                            if (m_values[i] != null) return true;
                        }
                    }
                }
                return false;
            }
        }

        public override Unit UnitSystem => null;
        public override UnitItem UnitItem => null;


        internal override void SetValueFromFormattedValue(string formattedValue)
        {
            // ParseFormattedValue throws ArgumentException on failure, and this method lets it
            // propagate.
            var parsedValue = ParseFormattedValue(formattedValue, this.FormatString);
            SetValue(parsedValue);
        }
        internal override void SetIndexValueFromFormattedValue(int index, string formattedValue)
        {
            var parsedValue = ParseFormattedValue(formattedValue, this.FormatString);
            // Parse failures already throw, so this check fails only when parsing returned null.
            if (parsedValue is GenType)
            {
                SetIndexValue(index, parsedValue);
            }
            else
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20089, this, "SetIndexValueFromFormattedValue => parsedvalue of wrong type");
            }
        }

        protected GenType ParseFormattedValue(string stringValue, string formatString)
        {
            // The conversion depends on both PropertyType and the given format string.
            if (PropertyValueUtility.TryConvert<GenType>(stringValue, PropertyType, formatString, out GenType convertedValue)) 
            {
                return convertedValue;
            }
            else
            {
                throw new ArgumentException("This data type is not supported.");
            }
        }
        #endregion

        
        #region contract    
       
        internal override IBaseProperty ConvertToPropertyValueContract()
        {
            return ValueContract();
        }

        /// <summary>
        /// Any non-GenType value, including null, becomes default(GenType).
        /// </summary>
        protected virtual GenType ConvertToContractValue(object value)
        {
            if (value is GenType)
            {
                return (GenType)value;
            }

            return default(GenType);
        }

        /// <summary>
        /// Lets the Owner replace the stored value by name (and index) before it goes into the
        /// contract. Exceptions from the Owner are logged, and the unreplaced value is still
        /// written.
        /// </summary>
        private void SetCustomizedValue(PropertyValueContract<GenType> val, GenType objValue, bool isNull, int index)
        {
            if (index < 0)
            {
                try
                {
                    // customized value correction
                    if ((     Owner != null)     &&
                         (    Owner.TryGetValue<GenType>(Name, out GenType custVal))) // for any customized value
                    {
                        objValue = custVal;
                        // A null replacement forces isNull; a non-default one clears it; a
                        // replacement equal to default keeps the stored flag. Example: an int
                        // stored as null with replacement 0 stays null, while replacement 5
                        // becomes 5.
                        if (objValue == null) isNull = true;
                        else if (!objValue.Equals(default(GenType))) isNull = false;
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(64, this, ex);
                }
                val.SetValue(ConvertToContractValue(objValue), isNull);
            }
            else
            {
                try
                {
                    // customized value correction
                    if (Owner != null &&
                        Owner.TryGetValue<GenType>(Name, index, out GenType custVal)) // for any customized value
                    {
                        objValue = custVal;
                        if (objValue == null) isNull = true;
                        else if (!objValue.Equals(default(GenType))) isNull = false;
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(65, this, ex);
                }

                val.SetValue(index, ConvertToContractValue(objValue), isNull);
            }
            
        }

        public virtual PropertyValueContract<GenType> ValueContract()
        {
            // Sized from MaxIndex, so the contract holds the unindexed value plus indexes
            // 0..MaxIndex.
            PropertyValueContract<GenType> val = new PropertyValueContract<GenType>(MaxIndex);

            val.Name = Name;
            val.ValidationTimeStamp = ValidationTimeStamp;
            val.ValidationLoginUID = ValidationLoginUID;
            // GetValue returns default for a null slot, so the IsNull flag is what carries the
            // nullness into the contract.
            SetCustomizedValue(val, ConvertToContractValue(GetValue()), IsNull(), -1);
          
            for (int i = 0; i <= MaxIndex; i++)
            {
                SetCustomizedValue(val, ConvertToContractValue(GetIndexValue(i)), IsNull(i), i);
            }

            

            val.MetaProperty = MetaProperty;
            // StringDisplayValue is set only when the contract's value is not null.
            if (val.GetValue() != null) { val.StringDisplayValue = ToDisplayValue(val.GetValue()); }
            FillChangeLogRecords(val);

            // back-Properties headings info not needed, changelogs not needed (all-in-one-property concept)
            val.Locked = Locked;

            return val;
        }


        /// <summary>
        /// Only string change logs give their ChangedTo text; any other log gives null.
        /// </summary>
        private string GetLogValue(PropertyValueChangeLog log)
        {
            if ((log != null) && (log is PropertyValueChangeLog<string>))
            {
                return ((PropertyValueChangeLog<string>)log).ChangedTo;
            }
            return null;
        }

        protected virtual void FillChangeLogRecords(PropertyValueContract<GenType> property)
        {
            // Runs only while the value change log is active. Logs for which no record is created
            // are skipped, and ValueRecords is left unchanged when no record results.
            if (ValueChangeLogActive)
            {
                if (property != null)
                {
                    var changeLogs = ChangeLogs;
                    if (changeLogs != null)
                    {
                        var valueRecords = new List<CYVIVEX.Service.DTO.V260.PropertyValueRecord>();
                        foreach (var log in changeLogs)
                        {
                            var record = CreatePropertyValueRecord(log);
                            if (record != null)
                            {
                                valueRecords.Add(record);
                            }
                        }
                        if (valueRecords.Count > 0)
                        {
                            property.ValueRecords = valueRecords.ToArray();
                        }
                    }
                }
            }
        }
        private CYVIVEX.Service.DTO.V260.PropertyValueRecord CreatePropertyValueRecord(PropertyValueChangeLog log)
        {
            // Picks the handler from the log's origin property type, not this property's type.
            // IndexCount 0 selects the non-indexed handler for String, Selective, Integer, Long
            // and Double. Bool, DateTime, Guid and Geo have one handler each, while Unknown, Byte
            // and any other type return null.
            switch(log.OriginProperty.MetaProperty.PropertyType)
            {
                case PropertyTypes.Geo:
                    return new GeoropertyValueRecordHandler(log as PropertyValueChangeLog<GeoInformation>).CreatePropertyValueRecord();
                case PropertyTypes.Bool:
                    return new PropertyValueRecordHandler<bool>(log as PropertyValueChangeLog<bool>).CreatePropertyValueRecord();
                case PropertyTypes.String:
                case PropertyTypes.Selective:
                    if(log.OriginProperty.MetaProperty.IndexCount == 0)
                    {
                        return new StringPropertyValueRecordHandler(log as PropertyValueChangeLog<string>).CreatePropertyValueRecord();
                    }
                    else
                    {
                        return new IndexStringPropertyValueRecordHandler(log as PropertyValueChangeLog<string>).CreatePropertyValueRecord();
                    } 
                case PropertyTypes.Integer:
                    if (log.OriginProperty.MetaProperty.IndexCount == 0)
                    {
                        return new PropertyValueRecordHandler<int>(log as PropertyValueChangeLog<int>).CreatePropertyValueRecord();
                    }
                    else
                    {
                        return new IndexPropertyValueRecordHandler<Int32>(log as PropertyValueChangeLog<int>).CreatePropertyValueRecord();
                    }
                case PropertyTypes.Long:
                    if (log.OriginProperty.MetaProperty.IndexCount == 0)
                    {
                        return new PropertyValueRecordHandler<Int64>(log as PropertyValueChangeLog<Int64>).CreatePropertyValueRecord();
                    }
                    else
                    {
                        return new IndexPropertyValueRecordHandler<Int64>(log as PropertyValueChangeLog<Int64>).CreatePropertyValueRecord();
                    }
                case PropertyTypes.Double:
                    if (log.OriginProperty.MetaProperty.IndexCount == 0)
                    {
                        return new PropertyValueRecordHandler<double>(log as PropertyValueChangeLog<double>).CreatePropertyValueRecord();
                    }
                    else
                    {
                        return new IndexPropertyValueRecordHandler<double>(log as PropertyValueChangeLog<double>).CreatePropertyValueRecord();
                    }
                case PropertyTypes.DateTime:
                    return new PropertyValueRecordHandler<DateTime>(log as PropertyValueChangeLog<DateTime>).CreatePropertyValueRecord();
                case PropertyTypes.Guid:
                    return new PropertyValueRecordHandler<Guid>(log as PropertyValueChangeLog<Guid>).CreatePropertyValueRecord();
                case PropertyTypes.Unknown:
                case PropertyTypes.Byte:
                default:
                    return null;
            }
        }
        #endregion
    }
}
