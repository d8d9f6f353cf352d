using System;
using System.Collections.Generic;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    /// <summary>
    /// A model element with an identifier and named values that a difference analysis compares
    /// with the stored element of the same identifier.
    /// </summary>
    public abstract class PropertyContainer : LifeCycleState, IDifferentiable
    {
        private readonly Dictionary<string, PropertyValue> _properties = new Dictionary<string, PropertyValue>();

        protected PropertyContainer(Guid identifier)
        {
            Identifier = identifier;
        }

        public Guid? Identifier { get; }

        object IDifferentiable.Identifier => Identifier;

        /// <summary>
        /// The values keyed by name.
        /// </summary>
        public Dictionary<string, PropertyValue> Properties => _properties;

        /// <summary>
        /// Sets the named value; a second call with the same name replaces the first.
        /// </summary>
        public PropertyValue AddProperty(Guid identifier, string name, object value)
        {
            var property = new PropertyValue(identifier, name, value);
            _properties[name] = property;
            return property;
        }

        /// <summary>
        /// Records this element against the stored one (other). The stored element is the old
        /// state, this one the new: a value of this element that differs from the stored one, or
        /// that the stored one lacks, is recorded; values only the stored element has are
        /// ignored. Without a stored element (null) this one is recorded as new, unless it is
        /// deleted. Returns true when a difference was recorded.
        /// </summary>
        public virtual bool RecordDifferences(IDifferentiable other, ref DifferenceAnalysisResult result)
        {
            var differences = CreateDifferences();
            if (other == null)
            {
                if (IsDeleted)
                    return false;
                differences.IsNew = true;
                result.DifferencesBySubject[this] = differences;
                return true;
            }

            var stored = other as PropertyContainer;
            if (stored == null || stored.GetType() != GetType() || !Equals(stored.Identifier, Identifier))
                throw new ArgumentException("Only an element of the same kind and identifier can be compared.", nameof(other));

            RecordValueChanges(stored, differences);
            return AddIfChanged(differences, stored, ref result);
        }

        protected virtual PropertyContainerDifferences CreateDifferences()
        {
            return new PropertyContainerDifferences();
        }

        internal void RecordValueChanges(PropertyContainer stored, PropertyContainerDifferences differences)
        {
            foreach (PropertyValue property in _properties.Values)
            {
                PropertyValue storedProperty;
                object oldValue = stored._properties.TryGetValue(property.Name, out storedProperty) ? storedProperty.Value : null;
                if (storedProperty == null || !Equals(oldValue, property.Value))
                {
                    differences.PropertyValueChanges[property.Name] = new PropertyValueChange
                    {
                        PropertyIdentifier = property.Identifier,
                        OldValue = oldValue,
                        NewValue = property.Value
                    };
                }
            }
        }

        /// <summary>
        /// A deleted element whose stored counterpart is not deleted yet is recorded as deleted; a
        /// deleted element already deleted in store, or one without changes, is not recorded. An
        /// element whose stored counterpart is deleted gets a DELSTATUS change, so the modify steps
        /// write it back as active.
        /// </summary>
        protected virtual bool AddIfChanged(PropertyContainerDifferences differences, PropertyContainer stored, ref DifferenceAnalysisResult result)
        {
            if (IsDeleted)
            {
                if (stored.IsDeleted)
                    return false;
                differences.IsDeleted = true;
            }
            else
            {
                if (stored.IsDeleted)
                {
                    differences.PropertyValueChanges[Constants.DELSTATUS_PROPERTY_NAME] = new PropertyValueChange
                    {
                        PropertyIdentifier = Constants.DELSTATUS_METAPROPERTY_UID,
                        OldValue = true,
                        NewValue = false
                    };
                }
                if (!HasChanges(differences))
                    return false;
            }
            result.DifferencesBySubject[this] = differences;
            return true;
        }

        protected virtual bool HasChanges(PropertyContainerDifferences differences)
        {
            return differences.PropertyValueChanges.Count > 0;
        }
    }
}
