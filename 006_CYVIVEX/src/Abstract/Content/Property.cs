/*
 * Models a typed property value of a content object, with change tracking against the value last
 * received from the server. The abstract Property supplies meta data access, init mode handling
 * and the ValueChanged event. Property<T> stores values in a dictionary of PropertyValue<T> items,
 * each pairing a current value with an original value; key 0 holds the single value and key i+1
 * holds index value i, because STD_VALUE_INDEX is -1. In init mode, writes set current and
 * original together and raise no event. In normal mode only the current value changes and
 * ValueChanged fires, which HasUncommittedChanges later detects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Abstract.Content
{
	public abstract class Property : IProperty, IPropertyValueAccessor, IHasRightDefinition
	{
		private IMetaProperty m_metaPropery;
		private Guid? _internalFilterQuery;
		/// <summary>
		/// Starts as NORMAL, so writes to a freshly created property count as changes until
		/// OpenInitMode is called.
		/// </summary>
		private PropertyMode m_propertyMode = PropertyMode.NORMAL;

		public abstract bool HasUncommittedChanges();

		protected abstract bool ClosingInitModeAllowed();

		protected abstract bool OpeningInitModeAllowed();

		protected abstract bool ValueInitialized();

		public abstract DateTime? ValidationTS { get; set; }

		public abstract Guid? ValidationLogin { get; set; }

		public abstract string DisplayValue { get; internal set; }

		public abstract string GetDisplayValue(string displayValue);

		public abstract bool ResetValues();

		public abstract bool DeleteValues();

		public abstract void CopyValueFrom(IProperty p);

		public Property()
		{
		}

		public Property(IMetaProperty metaProperty)
		{
			m_metaPropery = metaProperty;
		}

		[IgnoreDataMember]
		public object GenericValue
		{
			get
			{
				// Checks the supported value types in this fixed order and returns the Value of
				// the first interface this instance implements; any other T yields null.
				if (this is IProperty<int?> intProperty)
					return intProperty.Value;
				if (this is IProperty<double?> doubleProperty)
					return doubleProperty.Value;
				if (this is IProperty<string> stringProperty)
					return stringProperty.Value;
				if (this is IProperty<bool?> boolProperty)
					return boolProperty.Value;
				if (this is IProperty<Guid?> guidProperty)
					return guidProperty.Value;
				if (this is IProperty<GeoData> geoProperty)
					return geoProperty.Value;
				if (this is IProperty<DateTime?> dateProperty)
					return dateProperty.Value;
				if (this is IProperty<CYVIVEX.Service.DTO.V252.Geography> geographyProperty)
					return geographyProperty.Value;
				if (this is IProperty<PngIconData> iconProperty)
					return iconProperty.Value;
				if (this is IProperty<FileReferenceData> fileProperty)
					return fileProperty.Value;
				return null;
			}
		}

		public virtual event PropertyChangedHandler ValueChanged;

		public virtual IMetaProperty MetaProperty
		{
			get { return m_metaPropery; }
		}

		public virtual Guid MetaUID
		{
			get
			{
				return (this.MetaProperty != null) ? this.MetaProperty.UID : Guid.Empty;
			}
		}

		public virtual string ID
		{
			get
			{
				// Without a meta property the ID is "", which Content.AddPropertyValue treats like
				// any other ID.
				return (this.MetaProperty != null) ? this.MetaProperty.Name : "";
			}
		}

		public virtual bool InitModeActive
		{
			// NEW and INIT both count as init mode, so writes in either state also become original
			// values.
			get { return Mode == PropertyMode.NEW || Mode == PropertyMode.INIT; }
		}

		protected virtual PropertyMode Mode
		{
			get { return m_propertyMode; }
			set { m_propertyMode = value; }
		}

		public virtual bool CloseInitMode()
		{
			// The mode is switched only if the subclass allows it. The return value reports the
			// resulting state, so it is false when switching was refused and the mode is still NEW
			// or INIT.
			if (ClosingInitModeAllowed())
			{
				Mode = PropertyMode.NORMAL;
			}
			return !InitModeActive;
		}

		public virtual bool OpenInitMode()
		{
			// Returns true whenever init mode is active afterwards, also when opening was refused
			// but the mode was already NEW or INIT.
			if (OpeningInitModeAllowed())
			{
				Mode = PropertyMode.INIT;
			}
			return InitModeActive;
		}

		protected virtual void InternalOnValueChanged(IValueChangedArgs e)
		{
			ValueChanged?.Invoke(this, e);
		}

		public bool? IsPreloadProperty { get; set; }

		public virtual UserRights? Right { get; set; }

		public ValueDefinition? ValueDefinition { get; set; }

		public Guid? FilterQuery
		{
			get
			{
				// A value set on this property takes precedence; without one the meta property's
				// filter query is used.
				if (!_internalFilterQuery.HasValue)
				{
					return this.MetaProperty.FilterQuery;
				}
				return _internalFilterQuery.Value;
			}
			set
			{
				_internalFilterQuery = value;
			}
		}
	}

	/// <summary>
	/// Enthält den Wert einer Property inklusive Originalwert
	/// </summary>
	internal class PropertyValue<T>
	{
		private T m_originValue;
		private T m_value;

		/// <summary>
		/// Setting both fields makes Changed report false right after loading.
		/// </summary>
		public virtual void InitValue(T value)
		{
			this.m_value = value;
			this.m_originValue = value;
		}


		/// <summary>
		/// Aktueller Wert
		/// </summary>
		/// <value>The value.</value>
		public virtual T Value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}

		/// <summary>
		/// ValueField, das den Origin-Wert enthält
		/// </summary>
		public virtual T OriginalValue
		{
			get
			{
				return m_originValue;
			}
			set
			{
				m_originValue = value;
			}
		}

		/// <summary>
		/// A null current value equals only a null argument; otherwise T's Equals decides.
		/// </summary>
		public virtual bool ValueIsEqual(T compareValue)
		{
			if (Value == null)
				return (compareValue == null);
			else
				return Value.Equals(compareValue);
		}

		/// <summary>
		/// Compares current against original with T's Equals. For reference types without an Equals
		/// override, an equal-looking but different instance counts as a change.
		/// </summary>
		public virtual bool Changed()
		{
			if (m_value == null)
				return (m_originValue != null);
			else
				return (m_value.Equals(m_originValue) == false);
		}
	}

	public class Property<T> : Property, IProperty<T>
	{
		/// <summary>
		/// Null means the property was never read or written; TryGetValueItem and SetValueItem
		/// create it on first access.
		/// </summary>
		private Dictionary<int, PropertyValue<T>>  m_values;
		private DateTime? m_validationTimestamp;
		private DateTime? m_originalValidationTimestamp;
		/// <summary>
		/// Set when a present validation timestamp is cleared in normal mode. It keeps
		/// HasUncommittedChanges true until ResetValues clears it.
		/// </summary>
		private bool validationTSReseted = false;
		private Guid? m_validationGuid;
		private Guid? m_originalValidationGuid;
		private IList<ITypePropertyValueRecord<T>> mValueRecords;
		private string m_displayValue;
		protected static int STD_VALUE_INDEX = -1;

		public Property() : base()
		{
		}

		public Property(IMetaProperty mProperty) : base(mProperty)
		{
		}

		public IList<ITypePropertyValueRecord<T>> ValueRecords {
			get {
				// Returns a new list sorted newest first by Timestamp, or null when no records
				// were assigned.
				return mValueRecords?.OrderByDescending (r=>r.Timestamp).ToList();
			}
			set{ mValueRecords = value; }
		}

		internal virtual Dictionary<int, PropertyValue<T>> RawPropertyValues { 
			get{
				if(m_values == null)
					return null;
				// Only the dictionary is copied; the PropertyValue items are shared with this
				// property.
				return new Dictionary<int, PropertyValue<T>> (m_values);
			}
		}

		private bool TryGetValueItem(int i, out PropertyValue<T> item)
		{
			item = null;

			// Even a read creates the empty dictionary, so m_values is non-null after the first
			// access of any kind.
			if (m_values == null) 
			{
				m_values = new Dictionary<int, PropertyValue<T>> ();
			}


			return m_values.TryGetValue (i, out item);


		}

		private void SetValueItem(int i, PropertyValue<T> item)
		{

			if (m_values == null) 
			{
				m_values = new Dictionary<int, PropertyValue<T>> ();
			}


			// Add throws on an existing key; both callers only reach here after TryGetValueItem
			// found none.
			m_values.Add(i, item);


		}

		private PropertyValue<T>[] ValueItems()
		{
			// Requires m_values to be non-null; the callers check this first.
			return m_values.Values.ToArray ();
		}

		/// <summary>
		/// Liest den Wert der Property
		/// </summary>
		/// <returns>The get value.</returns>
		/// <param name="index">Index.</param>
		/// <param name="valueInitialized">If set to <c>true</c> value initialized.</param>
		/// <param name="originalServerValue">If set to <c>true</c> original value.</param>
		protected virtual T InternalGetValue(int index, out bool valueInitialized, bool originalServerValue)
		{
			T result = default(T);
			valueInitialized = false;

			// Shifts the public index by one: STD_VALUE_INDEX -1 maps to key 0, and index 2 maps
			// to key 3.
			var internalIndex = index + 1;
			PropertyValue<T> item;

			if(TryGetValueItem(internalIndex, out item))
			{
				valueInitialized = true;
				// The original value is returned without defaults, so an empty original stays
				// empty.
				if (originalServerValue)
				{
					result = item.OriginalValue;
				}
				else
				{
					result = item.Value;
					// Defaults also replace a stored null or "", not only a missing entry.
					result = ApplyDefaultValueIfNecessary(result, index);
				}
			}
			else
			{
				result = ApplyDefaultValueIfNecessary(result, index);
			}
			return result;
		}

		protected virtual T ApplyDefaultValueIfNecessary(T result, int index)
		{
			// Only null and, for T = string, the empty string count as empty; any other stored
			// value is returned unchanged.
			if(result == null ||"".Equals(result))
			{
				//Setzen der Defaults
				if(MetaProperty?.DefaultValues != null)
				{
					// The cast target follows PropertyType. DefaultValues must therefore be a
					// GeoDefaultValues, GuidDefaultValues or TypeDefaultValues<T> respectively, or
					// the cast throws InvalidCastException.
					if(this.MetaProperty.PropertyType == PropertyTypes.GEOGRAPHY)
					{
						var defValues = (GeoDefaultValues)MetaProperty.DefaultValues;
						// Index -1 takes defValues.Value. Index 2 takes IndexValues[2] only if the
						// array has at least three entries; otherwise the empty value is returned
						// unchanged.
						if (index == STD_VALUE_INDEX)
						{
							result = (T)(object)defValues.Value;

						}else if(defValues.IndexValues != null && defValues.IndexValues.Length > index)
						{
							result = (T)(object)defValues.IndexValues[index];
						}
					}
					else if(this.MetaProperty.PropertyType == PropertyTypes.GUID)
					{
						var defValues = (GuidDefaultValues)MetaProperty.DefaultValues;
						if (index == STD_VALUE_INDEX)
						{
							result = (T)(object)defValues.Value;

						}else if(defValues.IndexValues != null && defValues.IndexValues.Length > index)
						{
							result = (T)(object)defValues.IndexValues[index];
						}
					}
					else
					{
						var defValues = (TypeDefaultValues<T>)MetaProperty.DefaultValues;
						if (index == STD_VALUE_INDEX)
						{
							result = defValues.Value;

						}else if(defValues.IndexValues != null && defValues.IndexValues.Length > index)
						{
							result = defValues.IndexValues[index];
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Schreibt den Wert der Property
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="value">Value, der gesetzt werden soll.</param>
		protected virtual void InternalSetValue(int index, T value, bool withEvent = true)
		{
			//Verschieben auf STD_VALUE_INDEX+1 = 0
			var internalIndex = index + 1;
			PropertyValue <T>item;

			// A missing item is created first, so writing to any index allocates its key.
			if (TryGetValueItem (internalIndex, out item) == false) 
			{
				item = new PropertyValue<T>();
				SetValueItem (internalIndex, item);
			} 

			//OriginalValue-Abgriff
			if (!InitModeActive) {
				//Event
				T currValue = item.Value;
				// Outside init mode only the current value moves; the original is kept so Changed
				// can compare against it.
				item.Value = value;

				// The event args carry null as index for the single value and the public index for
				// index values.
				int? iIndex = null;
				if (index >= 0) {
					iIndex = index;
				}
				if (withEvent) {
					InternalOnValueChanged (new ValueChangedArgs<T> (value, currValue, item.OriginalValue, iIndex));
				}
			} else {
				// In init mode both values are set and no event is raised, so the write does not
				// count as a change.
				item.InitValue (value);
			}
		}

		private void InternalSetOriginalValue(int index, T originalValue)
		{
			//Verschieben auf STD_VALUE_INDEX+1 = 0
			var internalIndex = index+1;
			PropertyValue <T>item;

			if (TryGetValueItem (internalIndex, out item) == false) 
			{
				item = new PropertyValue<T>();
				SetValueItem (internalIndex, item);
			} 

			// Only the original is touched. A newly created item keeps default(T) as its current
			// value, so it reports a change unless the original is also default(T).
			item.OriginalValue = originalValue;
		}

		/// <summary>
		/// Markiert, ob sich der Wert der Property seit dem letzten Verbuchen (Save) geändert hat.
		/// </summary>
		public override bool HasUncommittedChanges()
		{
			// Bei einem erfolgreichem Löschen einer Property aus dem Backend wird der Validation TS zurückgesetzt, trotzdem soll der Gesamtstatus "modifiziert" angezeigt werden.
			if (validationTSReseted)
			{
				return true;
			}
			if (m_values != null) 
			{
				foreach (var value in ValueItems()) 
				{
					if (value != null) {
						if (value.Changed ()) {
							return true;
						}
					}
				}
			}

			// With no original timestamp, any current timestamp counts as a change; with both
			// present, they must differ. An original timestamp without a current one counts only
			// through validationTSReseted.
			if (!m_originalValidationTimestamp.HasValue) {
				return m_validationTimestamp.HasValue;
			}

			if (m_validationTimestamp.HasValue) {

				if (m_validationTimestamp != m_originalValidationTimestamp) {
					return true;
				}

			}

			return false;
		}

		#region IProperty implementation

		//Fuer Externe Programme
		public virtual T Value {
			get{ return InternalGetValue(STD_VALUE_INDEX, out bool propertyInitialized, false); }
			set{ 
				InternalSetValue(STD_VALUE_INDEX, value);
				// The display value is recomputed after each write; the base GetDisplayValue
				// ignores its argument.
				this.DisplayValue = GetDisplayValue(this.DisplayValue);
			}
		}

		public virtual T OriginalValue {
			get{ return InternalGetValue(STD_VALUE_INDEX, out bool propertyInitialized, true); }
			set{ InternalSetOriginalValue(STD_VALUE_INDEX, value); }
		}

		public IList<T> IndexValues
		{
			get
			{
				IList<T> values = new List<T>();
				if(m_values != null)
				{
					foreach(var key in m_values.Keys)
					{
						if(key!=0)
						{
							// key + STD_VALUE_INDEX turns key 3 back into index 2. Reading through
							// IndexValue applies defaults, and the order follows the dictionary's
							// enumeration.
							values.Add(IndexValue(key + STD_VALUE_INDEX)); //-1
						}	
					}
				}
				return values;
			}
			set{ 
				// A count differing from the stored index entry count drops the index entries; the
				// single value at key 0 stays.
				if (m_values != null && (value == null || (m_values.Count - (m_values.ContainsKey(0) ? 1 : 0)) != value.Count)) 
				{
					foreach (var key in m_values.Keys.Where(k => k != 0).ToList())
						m_values.Remove(key);
				}

				if(value != null)
				{
					// Writes go through InternalSetValue, so outside init mode each entry raises
					// ValueChanged. For example, with two stored index values and a list of three,
					// both are dropped and three new items are written; their originals are
					// default(T), so each counts as a change.
					for(int i = 0; i < value.Count; i++)
					{
						IndexValue(value[i], i);
					}
				}
				this.DisplayValue = GetDisplayValue(this.DisplayValue);
			}
		}

		//Fuer Externe Programme 
		public virtual T IndexValue(int index)
		{
			return InternalGetValue(index, out bool propertyInitialized, false);
		}

		//Fuer Externe Programme
		public virtual void IndexValue(T value, int index)
		{
			InternalSetValue(index, value);
		}

		public virtual T IndexOriginalValue(int index)
		{
			return InternalGetValue(index, out bool propertyInitialized, true);
		}

		public void IndexOriginalValue(T value, int index)
		{
			InternalSetOriginalValue(index, value);
		}

		protected override bool ClosingInitModeAllowed()
		{
			return true;
		}

		protected override bool OpeningInitModeAllowed()
		{
			return true;
		}

		protected override bool ValueInitialized()
		{
			// True only when at least one item exists; a plain read already creates the
			// dictionary, so its non-null state alone is not enough.
			return m_values != null && ValueItems().Length != 0;
		}

		public override DateTime? ValidationTS
		{
			get
			{
				return m_validationTimestamp;
			}
			set
			{
				// Outside NORMAL mode the value also becomes the original timestamp, so timestamps
				// set while loading do not count as changes.
				if (Mode != PropertyMode.NORMAL)
				{
					m_originalValidationTimestamp = value;
				}
				else if (m_validationTimestamp.HasValue && !value.HasValue)
				{
					// Wenn eine Property erfolgreich aus dem Backend gelöscht rufe ich hier den Setter mit null auf
					// Im InitMode (Deserialisierung) wird die OriginalValidationTS auf null gesetzt, für die Indizierung soll der Timestamp der letzten Änderung angezeigt werden, deshalb 
					//die Property m_validationTimestamp einfach auf null setzen.
					validationTSReseted = true;
				}
				m_validationTimestamp = value;
			}
		}

		internal DateTime? OriginalValidationTS
		{
			get
			{
				return m_originalValidationTimestamp;
			}
			set
			{
				m_originalValidationTimestamp = value;
			}
		}

        
        /// <summary>
        /// Login der letzten Validierung
        /// </summary>
        /// <value>The validation login.</value>
        public override Guid? ValidationLogin
		{
			get
			{
				return m_validationGuid;
			}
			set
			{
				// Same rule as ValidationTS, but clearing the login sets no flag.
				if (Mode != PropertyMode.NORMAL)
				{
					m_originalValidationGuid= value;
				}
				
				m_validationGuid= value;
			}
		}

		internal Guid? OriginalValidationLogin
		{
			get
			{
				return m_originalValidationGuid;
			}
			set
			{
				m_originalValidationGuid= value;
			}
		}

		public override string DisplayValue { get { return m_displayValue; } internal set { m_displayValue = value; } }

        public override String GetDisplayValue(string displayValue)
        {
            // Convert.ToString yields an empty string for null. Because Value includes defaults, a
            // default value becomes the display value.
            return Convert.ToString(Value);
        }

		public override bool DeleteValues()
		{
            this.ValueDefinition = null;
			if (m_values != null) 
			{
				foreach (var item in m_values.Values) 
				{
					// Only current values are cleared; originals remain, so each item whose
					// original is not default(T) now reports a change.
					item.Value = default(T);
				}
				// Goes through the setter: in normal mode with a timestamp present, this sets
				// validationTSReseted.
				this.ValidationTS = null;
				return true;
			} 

			// With no stored values nothing is cleared and false is returned, although
			// ValueDefinition has already been reset.
			return false;
		}

		public override bool ResetValues()
		{
			// Init mode frames the reset. Property<T> allows both transitions, so the mode
			// afterwards is NORMAL even if it was NEW before.
			OpenInitMode();
            this.ValueDefinition = null;
			if (m_values != null)
			{
				foreach( var item in m_values.Values)
				{
					// Items are assigned directly, so no ValueChanged is raised.
					item.Value = item.OriginalValue;
				}
			}
 
			m_validationTimestamp = m_originalValidationTimestamp;
			m_validationGuid = m_originalValidationGuid;

			validationTSReseted = false;

			CloseInitMode();

			// Returns false if property still has uncommitted changes.
			return !HasUncommittedChanges();
		}

		public override void CopyValueFrom (IProperty o)
		{
			var myMetaUID = this.MetaUID;
			var otherMetaUID = o?.MetaUID;

			// If o is null, otherMetaUID is null and the comparison fails. Different meta UIDs
			// likewise copy nothing.
			if(myMetaUID.Equals(otherMetaUID))
			{
				//Achtung hat keine Events
                if (o is Property<T> otherValue)
                {
                    PropertyValue<T> item = null;
					// Only the single value at key 0 is copied; index values are ignored.
					var index = STD_VALUE_INDEX + 1;

					  if (otherValue.TryGetValueItem (index, out item)) 
					  {
						  // index-1 is STD_VALUE_INDEX again. In init mode this also sets the
						  // original value; otherwise only the current value changes.
						  this.InternalSetValue (index-1, item.Value, withEvent: false);
					  }
				}
			}
		}
		#endregion

	}
}
