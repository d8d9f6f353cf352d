/*
 * Treats a task's relevant numeric property as a percentage of progress, where 100 means finished.
 * Finished and started states and the progress value all follow from the property's value together
 * with its validation timestamp. Selectable progress steps come from the property's meta selective
 * list, optionally filtered so that only steps above the current value remain. Here the previous
 * value is the property's original value instead of a separate property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using Kernel = CYVIVEX.Kernel.Kernel;

namespace CYVIVEX.MRO.Classification
{
	internal class ProgressReportingClassification : MeasurementTaskClassification, IProgressReportingClassification
	{
		#region " Fields "

        public static Guid GUID_V1 = new Guid("E3C44754-BB38-42D4-BC7D-2BF878C39388");
        public static Guid GUID_V2MRO = new Guid("C8A53169-BAD2-436A-AC5D-563DCF15DA61");

		/// <summary>
		/// The threshold for a finished task: a value of 100 or more, or a validated empty value,
		/// counts as done.
		/// </summary>
		double FINISHED = 100;

		#endregion


		#region " Implementation of Reporting Classification "

        public override Guid ClassificationUID
        {
            get { return GUID_V2MRO; }
        }

        protected override Guid ClassificationUID_Old
        {
            get { return GUID_V1; }
        }

		/// <summary>
		/// With a timestamp and a value, progress is that value; with a timestamp only, 100;
		/// without a timestamp, 0 even if a value is set. For example, 60 validated gives 60, and
		/// 60 unvalidated gives 0. If the property is missing or not double-typed, the base
		/// implementation decides.
		/// </summary>
		public override bool TryGetProgress(IContent task, out double? progress)
		{
			IProperty<double?> progressValue = GetProgressReportingProperty(task) as IProperty<double?>;
			if (progressValue != null)
			{
				if (progressValue.ValidationTS.HasValue && progressValue.Value.HasValue)
				{
					progress = (double)progressValue.Value;
				}
				else if (progressValue.ValidationTS.HasValue)
				{
					progress = FINISHED;
				}
				else
				{
                    progress = 0;
				}
				return true;
			}
			else
			{
				return base.TryGetProgress(task, out progress);
			}
		}
		
		#endregion

		#region " Content Related "

		/// <summary>
		/// Returns null when content, the current property or the valid items are missing. With
		/// includeCurrentValue false, items are first checked by ValidReportingValue and then only
		/// those above the current value are kept: with current 40 and items 25, 50 and 100, the
		/// result is 50 and 100. The list UID is copied from the meta selective list, or Guid.Empty
		/// if there is none.
		/// </summary>
		public virtual ISelectiveList<double> GetValidSelectiveList(IContent content, bool includeCurrentValue = true)
		{
			SelectiveList<double> list = null;

			if (content != null)
			{
				IProperty<double?> currentValue = GetProgressReportingProperty(content) as IProperty<double?>;
				ISelectiveItem<double>[] items = GetValidSelectiveItems(content, includeCurrentValue);

				if (items != null && currentValue != null)
				{
					list = new SelectiveList<double>();
					list.Type = PropertyTypes.TFloat;
					list.UID = currentValue.MetaProperty != null && currentValue.MetaProperty.SelectiveList != null ? currentValue.MetaProperty.SelectiveList.UID : Guid.Empty;

					foreach (ISelectiveItem<double> item in items)
					{
						if (item != null)
						{
							if (includeCurrentValue || (!includeCurrentValue && (currentValue.Value == null || item.Value > (double)currentValue.Value)))
							{
								list.AddListItem(item);
							}
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Needs a double-typed property with a timestamp; a validated value of 80 returns false,
		/// and 100 or an empty value returns true.
		/// </summary>
		public override bool TaskIsFinished(IContent task)
		{
			double? value;
			DateTime? validationTS;
			string unit;
			if (TryGetCurrentValue(task, out value, out validationTS, out unit))
			{
				if (validationTS != null)
				{
					if (value == null)
					{
						return true;
					}
					return (value >= FINISHED);
				}
			}
			return false;
		}

		/// <summary>
		/// Any validated value counts as started, even 0; finished tasks also count as started.
		/// </summary>
		public virtual bool TaskIsStarted(IContent task)
		{
			if (TaskIsFinished(task))
			{
				return true;
			}
			double? value;
			DateTime? validationTS;
			string unit;
			if (TryGetCurrentValue(task, out value, out validationTS, out unit))
			{
				return (validationTS != null);
			}
			return false;
		}

		/// <summary>
		/// Reads the VALUE property's OriginalValue, that is the value before the current change,
		/// instead of the PREVIOUSVALUE property the base class uses.
		/// </summary>
		public override bool TryGetPreviousValue(IContent content, out double? previousValue, out DateTime? validationTS, out string unit)
		{
			previousValue = double.NaN;
			unit = null;
			validationTS = null;
            Property<double?> property;
			if (TryGetProperty(content, ValuePropertyName, out property))
			{
				previousValue = property.OriginalValue;
				unit = property.MetaProperty.Unit;
				validationTS = property.ValidationTS;
				return true;
			}
			return false;
		}

		#endregion
		#region " Helper "

		/// <summary>
		/// Accepts a value from 0 to 100 if there is no original, if the value is not below the
		/// original, or if the current value was already lowered below the original. For example,
		/// with original 50 and current 50, 30 is rejected and 60 accepted. A null value fails the
		/// range check and gives false.
		/// </summary>
		private bool ValidReportingValue(IProperty property, double? value)
		{
			if (value >= 0 && value <= 100 && property is Property<double?>)
			{
				Property<double?> refValue = (Property<double?>)property;
				return (refValue.OriginalValue == null || value >= refValue.OriginalValue || refValue.OriginalValue > refValue.Value);
			}
			return false;
		}

		/// <summary>
		/// Returns null unless the property has a double-typed selective list with items;
		/// includeAllValues skips the ValidReportingValue check but still drops null entries.
		/// </summary>
		private ISelectiveItem<double>[] GetValidSelectiveItems(IContent content, bool includeAllValues)
		{
			List<ISelectiveItem<double>> references = null;
			
			IProperty currentValue = GetProgressReportingProperty(content);
			if (currentValue != null && currentValue.MetaProperty.SelectiveList != null && currentValue.MetaProperty.SelectiveList is ISelectiveList<double> && (currentValue.MetaProperty.SelectiveList as ISelectiveList<double>).Items != null)
			{
				references = new List<ISelectiveItem<double>>();
				foreach (ISelectiveItem<double> node in (currentValue.MetaProperty.SelectiveList as ISelectiveList<double>).Items)
				{
					if(node != null && (includeAllValues || ValidReportingValue(currentValue, node.Value)))
						references.Add(node);
				}
			}
			return (references != null ? references.ToArray() : null);
		}

		#endregion


		public IProperty GetProgressReportingProperty(IContent content)
		{
			return TaskRelevantProperty(content);
		}

	}
}
