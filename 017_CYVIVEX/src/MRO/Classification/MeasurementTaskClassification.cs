/*
 * Measurement-task classification built on CompatibleTaskClassification. It matches content under
 * the current ID, under GUID_V1 or under the inherited commissioning ID, and it reads a current
 * and a previous numeric reading. The current reading comes from the property chosen by
 * TaskRelevantProperty. The previous one comes from the property named by
 * PreviousValuePropertyName. Each reading is offered both as a raw value with unit and validation
 * time and as display text.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.MRO;

namespace CYVIVEX.MRO.Classification
{
    internal class MeasurementTaskClassification : CompatibleTaskClassification, IMeasurementTaskClassification
    {
        public static Guid GUID_V1 = new Guid("341300DB-87E2-4669-A0FD-63604FA61B39");
        public static Guid GUID_V2MRO = new Guid("94F39932-E08C-4153-A9B8-D3D49788B597");

        public static string PREVIOUSVALUE_PROPERTY_NAME = "PREVIOUSVALUE";

        public MeasurementTaskClassification(string sessionId) : base(sessionId){}

        public override Guid ClassificationUID
        {
            get { return GUID_V2MRO; }
        }

        /// <summary>
        /// Replaces the inherited kernel ID, so FullfilledBy and DefinedBy accept GUID_V1 in its
        /// place.
        /// </summary>
        protected override Guid ClassificationUID_Old
        {
            get { return GUID_V1; }
        }

        /// <summary>
        /// Virtual so a subclass can read the previous reading from a differently named property.
        /// </summary>
        protected virtual string PreviousValuePropertyName 
        {
            get { return PREVIOUSVALUE_PROPERTY_NAME; }
        }

        /// <summary>
        /// Succeeds only when the relevant property is the concrete Property&lt;double?&gt; type.
        /// On success currentValue may still be null if the property is empty. On failure it is
        /// NaN, not null, so a HasValue check on it returns true.
        /// </summary>
        public virtual bool TryGetCurrentValue(IContent content, out double? currentValue, out DateTime? validationTS, out string unit)
        {
            currentValue = double.NaN;
            unit = null;
            validationTS = null;
            var property = TaskRelevantProperty(content);
            if (property != null && property is Property<double?>)
            {
                Property<double?> p = (Property<double?>)property;
                currentValue = p.Value;
                unit = p.MetaProperty.Unit;
                validationTS = p.ValidationTS;
                return true;
            }
            return false;
        }

		/// <summary>
		/// Uses the same type test as TryGetCurrentValue but returns the property's display text;
		/// on failure the text is empty and the unit null.
		/// </summary>
		public virtual bool TryGetCurrentDisplayValue(IContent content, out string currentDisplayValue, out string unit)
        {
			currentDisplayValue = "";
            unit = null;
            var property = TaskRelevantProperty(content);
            if (property != null && property is Property<double?>)
            {
                Property<double?> p = (Property<double?>)property;
                currentDisplayValue = p.DisplayValue;
                unit = p.MetaProperty.Unit;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the previous reading by name through TryGetProperty instead of
        /// TaskRelevantProperty. On failure it leaves NaN, a null unit and a null timestamp, as
        /// TryGetCurrentValue does.
        /// </summary>
        public virtual bool TryGetPreviousValue(IContent content, out double? previousValue, out DateTime? validationTS, out string unit)
        {
            previousValue = double.NaN;
            unit = null;
            validationTS = null;
            IProperty<double?> property;
            if (TryGetProperty(content, PreviousValuePropertyName, out property))
            {
                previousValue = property.Value;
                unit = property.MetaProperty.Unit;
                validationTS = property.ValidationTS;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Display-text counterpart of TryGetPreviousValue that reads the same named property; it
        /// gives empty text and a null unit on failure.
        /// </summary>
        public virtual bool TryGetPreviousDisplayValue(IContent content, out string currentDisplayValue, out string unit)
        {
            currentDisplayValue = "";
            unit = null;
            IProperty<double?> property;
            if (TryGetProperty(content, PreviousValuePropertyName, out property))
            {
                currentDisplayValue = property.DisplayValue;
                unit = property.MetaProperty.Unit;
                return true;
            }
            return false;
        }
    }
}
