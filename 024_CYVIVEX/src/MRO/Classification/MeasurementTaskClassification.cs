/*
 * Reads a measured number on a task together with its unit and validation timestamp. The current
 * value comes from the task-relevant property chosen by TaskClassification, and the previous value
 * comes from a separate PREVIOUSVALUE property. The current identifier is the V2 one, and V1
 * serves as the old identifier for matching in CompatibleTaskClassification.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using Kernel = CYVIVEX.Kernel.Kernel;

namespace CYVIVEX.MRO.Classification
{
	internal class MeasurementTaskClassification : CompatibleTaskClassification, IMeasurementTaskClassification
	{
		#region " Fields "

		public static Guid GUID_V1 = new Guid("341300DB-87E2-4669-A0FD-63604FA61B39");
        public static Guid GUID_V2MRO = new Guid("94F39932-E08C-4153-A9B8-D3D49788B597");

		public static string PREVIOUSVALUE_PROPERTY_NAME = "PREVIOUSVALUE";

		#endregion


		#region " Implementation of IMeasurementTaskClassification "

		public override Guid ClassificationUID
		{
            get { return GUID_V2MRO; }
		}

        protected override Guid ClassificationUID_Old
        {
            get { return GUID_V1; }
        }

		/// <summary>
		/// Resulting order with the inherited names: PREVIOUSVALUE, VALUE, WEIGHT, TECH_STATUS.
		/// </summary>
		protected override IEnumerable<string> PropertyNames
		{
			get
			{
				List<string> myNames = new List<string>();
				myNames.Add(PreviousValuePropertyName);
				myNames.AddRange(base.PropertyNames);
				return myNames;
			}
		}

		protected virtual string PreviousValuePropertyName
		{
			get { return PREVIOUSVALUE_PROPERTY_NAME; }
		}

		/// <summary>
		/// Succeeds only if the chosen task-relevant property is a Property&lt;double?&gt;; that
		/// property is VALUE if present, otherwise the first unlocked property that needs
		/// validation. On failure currentValue stays NaN, and on success it can still be null when
		/// nothing is stored.
		/// </summary>
		public virtual bool TryGetCurrentValue(IContent content, out double? currentValue, out DateTime? validationTS, out string unit)
		{
			currentValue = double.NaN;
			unit = null;
			validationTS = null;
			IProperty taskRelevantProperty = TaskRelevantProperty(content);
			if (taskRelevantProperty != null && taskRelevantProperty is Property<double?>)
			{
				Property<double?> prop = (Property<double?>)taskRelevantProperty;
				currentValue = prop.Value;
				unit = prop.MetaProperty.Unit;
				validationTS = prop.ValidationTS;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the same property choice and type check as TryGetCurrentValue but returns the
		/// formatted display string; on failure the string stays empty and the unit null.
		/// </summary>
		public virtual bool TryGetCurrentDisplayValue(IContent content, out string currentDisplayValue, out string unit)
		{
			currentDisplayValue = "";
			unit = null;
			IProperty taskRelevantProperty = TaskRelevantProperty(content);
			if (taskRelevantProperty != null && taskRelevantProperty is Property<double?>)
			{
				Property<double?> prop = (Property<double?>)taskRelevantProperty;
				currentDisplayValue = prop.DisplayValue;
				unit = prop.MetaProperty.Unit;
				return true;
			}
			return false;
		}

		/// <summary>
		/// On failure previousValue is NaN and validationTS null; the unit comes from the
		/// property's meta definition.
		/// </summary>
		public virtual bool TryGetPreviousValue(IContent content, out double? previousValue, out DateTime? validationTS, out string unit)
		{
			previousValue = double.NaN;
			unit = null;
			validationTS = null;
            Property<double?> property;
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
		/// Despite its parameter name, currentDisplayValue here receives the display string of the
		/// previous-value property.
		/// </summary>
		public virtual bool TryGetPreviousDisplayValue(IContent content, out string currentDisplayValue, out string unit)
		{
            currentDisplayValue = "";
			unit = null;
            Property<double?> property;
			if (TryGetProperty(content, PreviousValuePropertyName, out property))
			{
				currentDisplayValue = property.DisplayValue;
				unit = property.MetaProperty.Unit;
				return true;
			}
			return false;
		}

		#endregion


	}
}
