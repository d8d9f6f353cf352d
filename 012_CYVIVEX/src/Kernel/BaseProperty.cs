/*
 * Abstract base for a property held by a BaseClass owner. It ties a property name to a
 * MetaProperty and an environment, and leaves value storage, display and database conversion to
 * subclasses. Initialize must run before most members, because Description, FormatString,
 * IsSignature and the attribute helpers read the meta property or environment it sets. Value
 * changes and validation go first to the property's own events, then to the owner, and, for
 * changes and validation, to protected On... hooks. Validation stamps and timestamps live in local
 * Edited/Original fields while there is no owner; otherwise they are read from and written to the
 * owner's attribute for this property's name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;

using CYVIVEX.Data;
using static CYVIVEX.Format.TypeConverters;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.ChangeLog;
using CYVIVEX.Kernel.Comparer;
using CYVIVEX.Utility;

namespace CYVIVEX.Kernel
{
    [TypeConverter(typeof(PropertyConverter))]
    public abstract class BaseProperty : IUBIKObject, IComparable
    {
        /// <summary>
        /// Handler signatures for the events below. The Idx variants carry the index of the changed
        /// value alongside the new, previous and original values.
        /// </summary>
        public delegate void PropertyChangedHandler(BaseProperty sender, ValueChangedArgs e);
        public delegate void PropertyIdxChangedHandler(BaseProperty sender, ValueChangedIdxArgs e);
        public delegate void ValueValidatingHandler(BaseProperty sender, ValueCancelArgs e);
        public delegate void ValueIdxValidatingHandler(BaseProperty sender, ValueIdxCancelArgs e);
        public delegate void PropertyEventHandler(BaseProperty sender);

        /// <summary>
        /// Validation stamp and login held on the property itself and read in place of the owner's
        /// attribute when there is no owner. Edited is the current state; Original is a copy taken
        /// by CloseInitMode or SetSavedStatus.
        /// </summary>
        protected DateTime? EditedValidationTS { get; private set; } = null;
        protected DateTime? OriginalValidationTS { get; private set; } = null;
        protected Guid? EditedValidationUserUID { get; private set; } = null;
        protected Guid? OriginalValidationUserUID { get; private set; } = null;

        /// <summary>
        /// Raised by the InternalOn... methods below, before the owner is notified.
        /// </summary>
        public virtual event PropertyChangedHandler ValueChanged;
        public virtual event PropertyChangedHandler ValueUpdated;
        public virtual event PropertyIdxChangedHandler IndexValueChanged;
        public virtual event PropertyIdxChangedHandler IndexValueUpdated;
        public event PropertyEventHandler InitModeClosed;
        /// <summary>
        /// A handler vetoes a value by setting Cancel on the args; see InternalValueInvalid for how
        /// the result is combined.
        /// </summary>
        public event ValueValidatingHandler ValueValidating;
        public event ValueIdxValidatingHandler ValueIdxValidating;

        private MetaProperty m_metaProperty; // defines rules, type of this property...
        private CYVIVEXEnvironment m_environment = null;
        /// <summary>
        /// Starts as undefined, so InitModeActive is true from construction until CloseInitMode
        /// succeeds.
        /// </summary>
        private PropertyMode m_mode = PropertyMode.undefined;
        private SelectiveList m_selectiveList = null; // a list of values (+ display values) for SUPPLIED or SELECTABLE properties

        /// <summary>
        /// Empty means no own format, and FormatString then falls back to the meta property and
        /// then to the environment.
        /// </summary>
        private string m_ownFormatString = "";

        internal abstract IBaseProperty ConvertToPropertyValueContract();

        /// <summary>
        /// Set by Initialize and Lock. Locked reports it, and Enabled is false while it is set.
        /// </summary>
        protected bool m_writeProtected = false; // this flag is used to prevent editing a property

        /// <summary>
        /// Assigned once through the Owner setter.
        /// </summary>
        protected BaseClass m_owner;

        /// <summary>
        /// Clears the edited validation stamp and login, then initializes without write protection.
        /// </summary>
        internal virtual void Initialize(CYVIVEXEnvironment environment, MetaProperty metaProperty, string name)
        {
            EditedValidationUserUID = null;
            EditedValidationTS = null;
            Initialize(environment, metaProperty, name, false);
        }

        /// <summary>
        /// Assigns a property-specific list that takes priority over the meta property's list in
        /// SelectiveList. If a list is already set, it calls ThrowAssertion with 10074 and, if that
        /// returns, keeps the existing list.
        /// </summary>
        public virtual void InitWithSelectiveList(SelectiveList selectiveList)
        {
            if (m_selectiveList != null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10074, this);
                return;
            }
            m_selectiveList = selectiveList;
        }

        /// <summary>
        /// Unlike the three-argument overload, this leaves the validation fields untouched and can
        /// reset write protection to false.
        /// </summary>
        internal virtual void Initialize(CYVIVEXEnvironment environment, MetaProperty metaProperty, string name, bool writeProtected)
        {
            m_environment = environment;
            m_metaProperty = metaProperty;
            Name = name;
            m_writeProtected = writeProtected;
        }

        protected virtual CYVIVEXEnvironment Environment
        {
            get { return m_environment; }
        }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual MetaProperty MetaProperty
        {
            get { return m_metaProperty; }
        }

        /// <summary>
        /// HasManagedValue always returns true, so this depends on Mode alone: it is true for
        /// undefined or reInitialize. The initialize mode set by OpenInitMode does not count as
        /// active.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual bool InitModeActive
        {
            get { return HasManagedValue() && (Mode == PropertyMode.undefined || Mode == PropertyMode.reInitialize); }
        }

        /// <summary>
        /// Moves from undefined to active through CloseInitMode, and from active to reInitialize
        /// through OpenInitMode.
        /// </summary>
        protected virtual PropertyMode Mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual bool Locked
        {
            get { return m_writeProtected; }
        }

        /// <summary>
        /// Nothing in this class clears the flag except a later Initialize call that passes
        /// writeProtected as false.
        /// </summary>
        internal virtual void Lock()
        {
            m_writeProtected = true;
        }

        /// <summary>
        /// A freshly created property is in undefined mode and therefore disabled until
        /// CloseInitMode succeeds, even when it is neither locked nor a signature.
        /// </summary>
        public virtual bool Enabled
        {
            get { return (!Locked && !IsSignature && !InitModeActive); }
        }

        /// <summary>
        /// Requires init mode to be active; otherwise it asserts 10053. It switches to active only
        /// when the subclass reports ValueInitialized. If the value is not initialized, the mode
        /// stays unchanged and no event fires. On success the edited validation stamp and login
        /// become the originals, and InitModeClosed is raised.
        /// </summary>
        public virtual void CloseInitMode()
        {
            if (!InitModeActive)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10053, this);
                return;
            }
            if (ValueInitialized)
            {
                Mode = PropertyMode.active;
                OriginalValidationTS = EditedValidationTS;
                OriginalValidationUserUID = EditedValidationUserUID;
                InternalOnInitModeClosed();
            }
        }

        /// <summary>
        /// Asserts 10054 if init mode is already active. An active property moves to reInitialize,
        /// which makes InitModeActive true again. Any other mode that gets here becomes initialize.
        /// </summary>
        protected virtual void OpenInitMode()
        {
            if (InitModeActive)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10054, this);
                return;
            }
            if (Mode == PropertyMode.active)
            {
                Mode = PropertyMode.reInitialize;
            }
            else
            {
                Mode = PropertyMode.initialize;
            }
        }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual string Name { get; set; } // The name is the key in the owner's property collection

        /// <summary>
        /// Needs MetaProperty. Without one it asserts 10060 and, if that returns, yields an empty
        /// string.
        /// </summary>
        public virtual string Description
        {
            get
            {
                if (MetaProperty == null)
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10060, this);
                    return "";
                }
                return m_metaProperty.Description;
            }
        }

        /// <summary>
        /// Builds "Name Description". If reading Description throws, the exception is logged and
        /// the result keeps just the name. The default object text is used only when the result
        /// ends up empty.
        /// </summary>
        public override string ToString()
        {
            var result = "";
            try
            {
                result = Name;
                result = string.Format("{0} {1}", result, Description);
            }
            catch (Exception exception)
            {
                CYVIVEXKernel.LogException(5, this, exception);
            }
            if (result.Length > 0)
            {
                return result;
            }
            return base.ToString();
        }

        /// <summary>
        /// The copy is not write-protected.
        /// </summary>
        public virtual BaseProperty Copy()
        {
            return Copy(false);
        }

        /// <summary>
        /// Reported by subclasses. CloseInitMode finishes init mode only while this is true.
        /// </summary>
        protected abstract bool ValueInitialized { get; }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public abstract int MaxIndex { get; set; }

        public bool HasManagedValue()
        {
            return true;
        }

        public abstract bool IsNull();
        public abstract bool IsNull(int index);

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual string ID
        {
            get { return Name; }
        }

        /// <summary>
        /// Assigning while an owner is already set asserts 10062 and keeps the first owner.
        /// Assigning null while unset leaves it unset, so a later owner is still accepted.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual BaseClass Owner
        {
            get { return m_owner; }
            set
            {
                if (m_owner != null)
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10062, this);
                    return;
                }
                m_owner = value;
            }
        }

        /// <summary>
        /// Resolution order: the list given to InitWithSelectiveList, then the meta property's
        /// list, then null.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual SelectiveList SelectiveList
        {
            get
            {
                if (m_selectiveList != null)
                {
                    return m_selectiveList;
                }
                if (MetaProperty != null)
                {
                    return MetaProperty.SelectiveList;
                }
                return null;
            }
        }

        /// <summary>
        /// This base class has no selection: the getter returns null and the setter discards the
        /// value.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual SelectiveItem SelectedItem
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// This base class links no object: the getter returns null and the setter discards the
        /// value.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual BaseClass LinkedObject
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Null when SelectiveList resolves to null.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual CYVIVEXClassList<SelectiveItem> SelectiveItems
        {
            get
            {
                if (SelectiveList == null) { return null; }
                return SelectiveList.SelectiveItems;
            }
        }

        public abstract string DisplayValue();

        public abstract string DisplayValue(int index);

        public abstract string DisplayValue(string key);

        public abstract bool IsSaved(int index);

        public abstract bool IsSaved();

        internal abstract void InitSetValue(object value);

        internal abstract void InitSetIndexValue(int index, object value);

        public abstract BaseProperty Copy(bool writeProtected);

        internal abstract BaseProperty CreateFingerPrint(bool writeProtected);

        internal abstract void SetValue(object value);

        internal abstract void SetValueFromFormattedValue(string formattedValue);

        internal abstract void SetIndexValueFromFormattedValue(int index, string formattedValue);

        internal abstract object GetValue();

        /// <summary>
        /// BasePropertyDescriptors writes this to non-indexed columns, and a null result marks the
        /// column as null.
        /// </summary>
        internal abstract object GetDatabaseValue();

        internal abstract void SetValue(int index, object value);

        internal abstract void SetValue(string key, object value);

        /// <summary>
        /// Origin values are read back by BasePropertyDescriptors as each column's PreviousValue.
        /// </summary>
        internal abstract void SetOriginValue(object originValue);

        internal abstract void SetOriginValue(int index, object originValue);

        internal abstract void ResetValues();

        internal abstract void UpdateOriginValue(BaseProperty other);

        internal abstract void ResetValue();

        internal abstract void ResetValue(int index);

        internal abstract object GetValue(int index);

        /// <summary>
        /// Used for columns whose Index is zero or greater.
        /// </summary>
        internal abstract object GetDatabaseValue(int index);

        internal abstract object GetValue(string key);

        internal abstract object GetOriginValue();

        internal abstract object GetOriginValue(int index);

        internal abstract void CopyTo(BaseProperty targetProperty, bool excludePrimaryValue);

        public abstract Type InternalType();

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public abstract Unit UnitSystem { get; }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public abstract UnitItem UnitItem { get; }

        /// <summary>
        /// The edited validation values become the originals, so TemporaryValidationTSSaved reports
        /// true. The change-log stamp is cleared, so descriptors carry a null ChangeLogTS until it
        /// is set again.
        /// </summary>
        internal virtual void SetSavedStatus()
        {
            OriginalValidationTS = EditedValidationTS;
            OriginalValidationUserUID = EditedValidationUserUID;
            InternalUpdateTimeStamp = null;
        }

        /// <summary>
        /// An empty name is never a signature. Any other name is checked by the environment, and
        /// signature properties are never Enabled.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual bool IsSignature
        {
            get { return (Name.Length > 0 && Environment.IsSignatureName(Name)); }
        }

        /// <summary>
        /// Falls back to 0 without a meta property; FormatString also passes that value to the
        /// environment.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual PropertyTypes PropertyType
        {
            get { return MetaProperty != null ? MetaProperty.PropertyType : 0; }
        }

        /// <summary>
        /// Null when there is no meta property.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual Type GetSystemType => MetaProperty?.GetSystemType;

        /// <summary>
        /// Orders by meta property using a comparer built from this property's owner's MetaClass;
        /// the other property's owner is not consulted. Each failed precondition asserts with its
        /// own code and, if that returns, yields 0, which means equal.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            if (!(obj is BaseProperty))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10055, this);
                return 0;
            }
            if (MetaProperty == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10058, this);
                return 0;
            }
            if (((BaseProperty)obj).MetaProperty == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10076, this);
                return 0;
            }
            if (Owner == null || Owner.MetaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10072, this);
                return 0;
            }
            return new MetaPropertyComparer(Owner.MetaClass).Compare(MetaProperty, ((BaseProperty)obj).MetaProperty);
        }

        protected virtual string OwnFormatString
        {
            get { return m_ownFormatString; }
            set 
            { 
                m_ownFormatString = value;
            }
        }

        /// <summary>
        /// Resolution order: the own format if it is non-empty (a whitespace-only own format still
        /// wins), else the meta format unless it is null or whitespace, else the environment
        /// default for PropertyType. For example, own "" with meta "  " falls through to the
        /// environment. Setting "" restores the fallback.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual string FormatString
        {
            get
            {
                if (OwnFormatString.Length > 0)
                {
                    return OwnFormatString;
                }
                if (MetaProperty != null)
                {
                    var metaFormatString = MetaProperty.FormatString;
                    if (!String.IsNullOrWhiteSpace(metaFormatString))
                    {
                        return metaFormatString;
                    }
                }
                return Environment.SystemFormatString(PropertyType);
            }
            set
            {
                OwnFormatString = value;
            }
        }

        /// <summary>
        /// Without an owner this is the edited stamp. With an owner, a property needing validation
        /// returns its attribute's stamp, or null without an attribute. Any other property returns
        /// GetOwnersTimeStamp, which always has a value.
        /// </summary>
        public virtual DateTime? ValidationTimeStamp
        {
            get
            {
                if (Owner == null)
                {
                    return EditedValidationTS;
                }
                if (MetaProperty != null && MetaProperty.NeedsValidation )
                {
                    if(TryGetOwnerAttribute(out CYVIVEXAttribute attribute, false))
                    {
                        return attribute.ValidationTimestamp;
                    }
                    return null;
                }
                return GetOwnersTimeStamp();
            }
        }

        /// <summary>
        /// Without an owner this is the edited UID. With one, it is the UID of the attribute's
        /// validation user, or null when the attribute or its user is missing. Unlike
        /// ValidationTimeStamp, NeedsValidation is not checked.
        /// </summary>
        internal virtual Guid? ValidationLoginUID
        {
            get
            {
                if (Owner == null)
                {
                    return EditedValidationUserUID;
                }
                if (TryGetOwnerAttribute(out CYVIVEXAttribute attribute, false) && attribute.ValidationUser != null)
                {
                    return attribute.ValidationUser.UID;
                }
                return null;
            }
        }

        /// <summary>
        /// Reads only the owner's attribute, so an unowned property returns null even when it holds
        /// an edited UID.
        /// </summary>
        public virtual Login ValidationLogin
        {
            get
            {
                if (TryGetOwnerAttribute(out CYVIVEXAttribute attribute, false))
                {
                    return attribute.ValidationUser;
                } 
                return null;
            }
        }

        /// <summary>
        /// Stamps with the current local time.
        /// </summary>
        public virtual void StampValidation(Login login = null)
        {
            SetValidationTimestamp(DateTime.Now, login);
        }

        /// <summary>
        /// Does nothing unless the meta property needs validation. Without an owner, the stamp and
        /// login UID go into the edited fields. With one, the owner's attribute is fetched or
        /// created and updated. A null login or a null time clears the user, so a user is stored
        /// only together with a time.
        /// </summary>
        public virtual void SetValidationTimestamp(DateTime? time, Login login = null)
        {
            if (MetaProperty != null && MetaProperty.NeedsValidation)
            {
                if(Owner == null)
                {
                    EditedValidationTS = time;
                    EditedValidationUserUID = login?.UID; 
                    return;
                }
                if(TryGetOrCreateOwnerAttribute(out CYVIVEXAttribute attribute))
                {
                    attribute.ValidationTimestamp = time;
                    attribute.ValidationUser = login;
                    if (login == null || !time.HasValue)
                    {
                        attribute.ValidationUser = null;
                        return;
                    }
                    attribute.ValidationUser = login;
                }
            }
        }

        /// <summary>
        /// A null uid is ignored rather than clearing anything. With an owner, the UID is written
        /// under the environment's VALIDATIONUSER system string; if that string is unknown, nothing
        /// is written. NeedsValidation is not checked here.
        /// </summary>
        internal virtual void SetValidationLogin(Guid? uid)
        {
            if (!uid.HasValue)
            {
                return;
            }
            if (Owner == null)
            {
                EditedValidationUserUID = uid;
                return;
            }
            if (TryGetOrCreateOwnerAttribute(out CYVIVEXAttribute attribute))
            {
                if(Environment.TryGetSystemString(SystemStrings.VALIDATIONUSER, out string key))
                {
                    attribute.TrySetAttributeValue<Guid?>(key, uid.Value);
                }
            }
        }

        /// <summary>
        /// Only properties needing validation can be invalid, and they become valid once
        /// ValidationTimeStamp has a value.
        /// </summary>
        public virtual bool ValueIsValid
        {
            get
            {
                if(MetaProperty != null && MetaProperty.NeedsValidation)
                {
                    return ValidationTimeStamp.HasValue;
                }
                return true;
            }
        }

        /// <summary>
        /// Checks only unowned properties outside init mode and returns false when the edited stamp
        /// or login differs from the original, including null against a value. Owned or
        /// initializing properties always count as saved. For example, after StampValidation on an
        /// unowned active property needing validation, this is false until SetSavedStatus.
        /// </summary>
        protected virtual bool TemporaryValidationTSSaved()
        {
            if (Owner == null && !InitModeActive)
            {
                if (EditedValidationTS == null)
                {
                    if(OriginalValidationTS != null)
                    {
                        return false;
                    }
                }
                else
                {
                    if(!EditedValidationTS.Equals(OriginalValidationTS))
                    {
                        return false;
                    }
                }
                if (EditedValidationUserUID == null)
                {
                    if (OriginalValidationUserUID != null)
                    {
                        return false;
                    }
                }
                else
                {
                    if (!EditedValidationUserUID.Equals(OriginalValidationUserUID))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Subscribers run first, then the OnInitModeClosed hook.
        /// </summary>
        protected virtual void InternalOnInitModeClosed()
        {
            if (InitModeClosed != null)
            {
                InitModeClosed(this);
            }
            OnInitModeClosed();
        }

        /// <summary>
        /// Order of delivery: ValueChanged subscribers, then the owner, then the OnValueChanged
        /// hook, each with the new, previous and original values.
        /// </summary>
        protected virtual void InternalOnValueChanged(object value, object oldValue, object originalValue )
        {
            if ( ValueChanged != null )
            {
                ValueChanged(this, new ValueChangedArgs(value, oldValue, originalValue));
            }
            if ( Owner != null )
            {
                Owner.InternalOnPropertyValueChanged(this, value, oldValue, originalValue);
            }
            OnValueChanged(value, oldValue, originalValue);
        }

        /// <summary>
        /// Unlike InternalOnValueChanged, no protected hook runs after the owner.
        /// </summary>
        protected virtual void InternalOnValueUpdated(object value, object oldValue, object originalValue)
        {
            if (ValueUpdated != null)
            {
                ValueUpdated( this, new ValueChangedArgs( value, oldValue, originalValue ));
            }
            if ( Owner != null )
            {
                Owner.InternalOnPropertyValueUpdated(this, value, oldValue, originalValue);
            }
        }

        /// <summary>
        /// The index counterpart of InternalOnValueChanged, routed to the owner's index handler and
        /// then the hook.
        /// </summary>
        protected virtual void InternalOnIndexValueChanged(int index, object value, object oldValue, object originalValue )
        {
            if ( IndexValueChanged != null )
            {
                IndexValueChanged( this, new ValueChangedIdxArgs( index, value, oldValue, originalValue ));
            }
            if ( Owner != null )
            {
                Owner.InternalOnPropertyIdxValueChanged(this, index, value, oldValue, originalValue);
            }
            OnIndexValueChanged(index, value, oldValue, originalValue);
        }

        /// <summary>
        /// As with InternalOnValueUpdated, no protected hook runs after the owner.
        /// </summary>
        protected virtual void InternalOnIndexValueUpdated(int index, object value, object oldValue, object originalValue)
        {
            if (IndexValueUpdated != null)
            {
                IndexValueUpdated(this, new ValueChangedIdxArgs(index, value, oldValue, originalValue));
            }
            if ( Owner != null )
            {
                Owner.InternalOnPropertyIdxValueUpdated(this, index, value, oldValue, originalValue);
            }
        }

        /// <summary>
        /// The veto builds up in order. The value of Cancel after all event handlers ran on the one
        /// shared args object is the starting flag. The owner and then OnValueValidating receive
        /// the flag by reference and can change it. True means the value is invalid.
        /// </summary>
        protected virtual bool InternalValueInvalid(object value, object oldValue, object originalValue)
        {
            bool isInvalid = false;

            if (ValueValidating != null)
            {
                var data = new ValueCancelArgs(value, oldValue, originalValue);
                ValueValidating(this, data);
                isInvalid = data.Cancel;
            }
            if (Owner != null)
            {
                Owner.InternalPropertyValueValidating(this, value, oldValue, originalValue, ref isInvalid);
            }
            OnValueValidating(value, oldValue, originalValue, ref isInvalid);
            return isInvalid;
        }

        /// <summary>
        /// Same combining rule as InternalValueInvalid, with the index passed along.
        /// </summary>
        protected virtual bool InternalValueIdxInvalid(int index, object value, object oldValue, object originalValue)
        {
            bool isInvalid = false;

            if (ValueIdxValidating != null)
            {
                var data = new ValueIdxCancelArgs(index, value, oldValue, originalValue);
                ValueIdxValidating(this, data);
                isInvalid = data.Cancel;
            }
            if (Owner != null)
            {
                Owner.InternalPropertyIdxValueValidating(this, index, value, oldValue, originalValue, ref isInvalid);
            }
            OnValueIdxValidating(index, value, oldValue, originalValue, ref isInvalid);
            return isInvalid;
        }

        protected virtual void OnSaved() { } // for internal override and implementation

        protected virtual void OnInitModeClosed() { } // for internal override and implementation

        protected virtual void OnValueChanged(object value, object oldValue, object originalValue) { } // for internal override and implementation

        protected virtual void OnIndexValueChanged(int index, object value, object oldValue, object originalValue) { } // for internal override and implementation

        protected virtual void OnValueValidating(object value, object oldValue, object originalValue, ref bool cancel) { } // for internal override and implementation

        protected virtual void OnValueIdxValidating(int index, object value, object oldValue, object originalValue, ref bool cancel) { } // for internal override and implementation

        /// <summary>
        /// Hashes the current value: the owner's value under Name when the owner yields one,
        /// otherwise this property's own GetValue. The hash therefore changes whenever the value
        /// does.
        /// </summary>
        public override int GetHashCode()
        {
            if(Owner != null)
            {
                if (Owner.TryGetValue(Name, out object value))
                {
                    return ValueCompareUtility.GetHashCode(value);
                }
            }
            return ValueCompareUtility.GetHashCode(this.GetValue());
        }

        /// <summary>
        /// Copied into each descriptor as LogChangedValue; only internal code can switch it on.
        /// </summary>
        public virtual bool ValueChangeLogActive { get; internal set; } = false;

        /// <summary>
        /// Looked up in the environment's change-log manager by owner and name on every access.
        /// </summary>
        public virtual PropertyValueChangeLog LastChange
        {
            get { return Environment.GetChangeLogManager().LastChange(Owner, Name); }
        }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        [TypeConverterAttribute(typeof(PropertyValueChangeLogListConverter))]
        public virtual PropertyValueChangeLog[] ChangeLogs
        {
            get { return Environment.GetChangeLogManager().GetChangeLogs(Owner, Name); }
        }

        /// <summary>
        /// Resolution order: the last change-log entry's time, then the owner attribute's update
        /// stamp, then GetOwnersTimeStamp.
        /// </summary>
        public virtual DateTime UTS
        {
            get
            {
                if (LastChange != null)
                {
                    return LastChange.TimeStamp;
                }
                if (TryGetOwnerAttribute(out CYVIVEXAttribute attribute, false))
                {
                    return attribute.UpdateTimeStamp;
                }
                return GetOwnersTimeStamp();
            }
        }
        /// <summary>
        /// Returns the owner's update stamp when IsOwnerUpdateRelated holds, else its creation
        /// stamp. Without an owner it returns the current local time, so the result differs between
        /// calls.
        /// </summary>
        protected virtual DateTime GetOwnersTimeStamp()
        {
            if (Owner != null)
            {
                if (IsOwnerUpdateRelated)
                {
                    return Owner.UpdateTimeStamp;
                }
                else
                {
                    return Owner.CreationTimeStamp;
                }
            }
            else
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// An exact, case-sensitive match on the name.
        /// </summary>
        protected virtual bool IsOwnerUpdateRelated => Name.Equals("PP_MNTCDATE");

        /// <summary>
        /// Null when there is no owner or no attribute.
        /// </summary>
        public virtual DateTime? CTS
        {
            get
            {
                if (TryGetOwnerAttribute(out CYVIVEXAttribute attribute, false))
                {
                    return attribute.CreationTimeStamp;
                }
                return null;
            }
        }

        /// <summary>
        /// The owner keys attributes by this property's Name. Without an owner the result is false
        /// and the attribute is null. Every caller in this class passes onlyLoaded as false.
        /// </summary>
        protected virtual bool TryGetOwnerAttribute(out CYVIVEXAttribute attribute, bool onlyLoaded = false)
        {
            attribute = null;
            if (Owner != null)
            {
                return Owner.TryGetAttribute(Name, out attribute, onlyLoaded);
            }
            return false;
        }

        /// <summary>
        /// Used by the setters and may create the attribute on the owner. Without an owner it
        /// returns false, so attribute setters do nothing on unowned properties.
        /// </summary>
        protected virtual bool TryGetOrCreateOwnerAttribute( out CYVIVEXAttribute attribute)
        {
            attribute = null;
            if (Owner != null)
            {
                return Owner.TryGetOrCreateAttribute(Name, out attribute);
            }
            return false;
        }

        /// <summary>
        /// Sent as ChangeLogTS in each descriptor and cleared by SetSavedStatus.
        /// </summary>
        internal virtual DateTime? InternalUpdateTimeStamp { get; set; } = null;

        /// <summary>
        /// The columns the property is stored in (those of its meta property) with what the data layer
        /// writes into them: the value to store, the value last loaded, and the change-log stamp and,
        /// for a property that needs validation, its validation stamp and login.
        /// </summary>
        public virtual IBasePropertyDescriptor[] BasePropertyDescriptors()
        {
            // Requires MetaProperty and yields one descriptor per meta column, in the same order.
            IBasePropertyDescriptor[] columns = MetaProperty.BasePropertyDescriptors();
            // Read once. The validation stamp and login are filled in only when this is true and
            // are null otherwise.
            bool validated = MetaProperty.NeedsValidation;
            var descriptors = new IBasePropertyDescriptor[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                IBasePropertyDescriptor column = columns[i];
                // A negative Index means the column holds the whole value, and zero or more
                // selects that element. For example, columns with Index -1 and 2 read
                // GetDatabaseValue() and GetDatabaseValue(2).
                bool indexed = column.Index >= 0;
                object value = indexed ? GetDatabaseValue(column.Index) : GetDatabaseValue();
                // The null flag comes from the database value itself, not from IsNull.
                // PreviousValue uses the same index rule as the value.
                descriptors[i] = new BasePropertyDescriptor(Name, column.Index, column.Description, value, value == null, PropertyType, column.IndexType)
                {
                    MaxStringLength = column.MaxStringLength,
                    LogChangedValue = ValueChangeLogActive,
                    PreviousValue = indexed ? GetOriginValue(column.Index) : GetOriginValue(),
                    ChangeLogTS = InternalUpdateTimeStamp,
                    ChangeLogValidationTS = validated ? ValidationTimeStamp : null,
                    ChangeLogValidationLogin = validated ? ValidationLoginUID : null
                };
            }
            return descriptors;
        }

        /// <summary>
        /// Returns false and default(T) when there is no owner attribute or it gives no value under
        /// that name. This never creates the attribute.
        /// </summary>
        public virtual bool TryGetAttributeValue<T>(string attributeName, out T value)
        {
            value = default(T);
            if (TryGetOwnerAttribute(out CYVIVEXAttribute attribute, false))
            {
                if (attribute.TryGetAttributeValue<T>(attributeName, out value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The environment first maps the ID to the attribute name; an unknown ID gives false and
        /// default(T).
        /// </summary>
        public virtual bool TryGetAttributeValue<T>(SystemStrings attributeID, out T value)
        {
            value = default(T);
            if(!Environment.TryGetSystemString(attributeID, out string attributeName))
            {
                return false;
            }
            return TryGetAttributeValue<T>(attributeName, out value);
        }

        /// <summary>
        /// Creates the owner attribute if needed. Returns false without an owner or when the
        /// attribute does not accept the value.
        /// </summary>
        public virtual bool TrySetAttributeValue<T>(string attributeName, T value)
        {
            if (TryGetOrCreateOwnerAttribute(out CYVIVEXAttribute attribute))
            {
                if (attribute.TrySetAttributeValue<T>(attributeName, value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps the ID through the environment first; an unknown ID returns false without creating
        /// anything.
        /// </summary>
        public virtual bool TrySetAttributeValue<T>(SystemStrings attributeID, T value)
        {
            if (!Environment.TryGetSystemString(attributeID, out string attributeName))
            {
                return false;
            }
            return TrySetAttributeValue<T>(attributeName, value);
        }

        /// <summary>
        /// Null gives -1. A name the environment knows as a system string gives that enum's integer
        /// value. Any other name gives its string hash; for example, a custom name with no system
        /// ID falls back to propertyName.GetHashCode().
        /// </summary>
        public static int CreatePropertyKey(string propertyName, CYVIVEXEnvironment environment)
        {
            if (propertyName == null)
            {
                return -1;
            }
            if (environment.TryGetSystemStringID(propertyName, out SystemStrings id))
            {
                return (int)id;
            }
            return propertyName.GetHashCode();
        }
    }
}
