/*
 * Classifies measurement tasks by a progress percentage held in the task-relevant property, which
 * GetProgressReportingProperty fetches for every method here. A validated property with no value
 * reads as finished (100), and an unvalidated one reads as 0. TaskIsFinished and TaskIsStarted
 * apply the same validation-timestamp rule through TryGetCurrentValue. The selective-list methods
 * filter the property's predefined choices. GetValidSelectiveItems keeps values in 0–100 that do
 * not undercut the original value, and GetValidSelectiveList wraps them, optionally dropping
 * values at or below the current one.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.MRO.Classification
{
    internal class ProgressReportingClassification : MeasurementTaskClassification, IProgressReportingClassification
    {
        /// <summary>
        /// Older identifier, returned by ClassificationUID_Old, while GUID_V2MRO is returned by
        /// ClassificationUID.
        /// </summary>
        public static Guid GUID_V1 = new Guid("E3C44754-BB38-42D4-BC7D-2BF878C39388");
        public static Guid GUID_V2MRO = new Guid("C8A53169-BAD2-436A-AC5D-563DCF15DA61");

        /// <summary>
        /// Percentage that counts as complete; reported for validated tasks without a value and
        /// used as the threshold in TaskIsFinished.
        /// </summary>
        private double FINISHED = 100;

        public ProgressReportingClassification(string sessionId) :
            base(sessionId)
        {
        }

        public override Guid ClassificationUID { get { return GUID_V2MRO; } }
        protected override Guid ClassificationUID_Old { get { return GUID_V1; } }


        public override bool TryGetProgress(IContent task, out double? progress)
        {
            // The cast yields null when the property is missing or not a nullable double, which
            // hands the call to the base classification.
            var progressProperty = GetProgressReportingProperty(task) as IProperty<double?>;

			if (progressProperty != null)
			{
				// A missing validation timestamp means nothing has been reported yet, so progress
				// is 0 even if a value is stored.
				if (progressProperty.ValidationTS != null)
				{
					if (progressProperty.Value.HasValue)
					{
						progress = progressProperty.Value.Value;
					}
					else
					{
						progress = FINISHED;
					}
				}
				else
				{
					progress = 0;
				}

				return true;
			}

			return base.TryGetProgress(task, out progress);
		}

		/// <summary>
		/// Returns null when content is null, the property is not a nullable double or it has no
		/// usable selective list. With includeCurrentValue true every non-null item is returned
		/// unfiltered. With false the items first pass ValidReportingValue and are then cut to
		/// values strictly above the current one.
		/// </summary>
		public virtual ISelectiveList<double> GetValidSelectiveList(IContent content, bool includeCurrentValue = true)
        {
            SelectiveList<double> selectiveList = null;

            if (content != null)
            {
                var progressReportingProperty = GetProgressReportingProperty(content) as IProperty<double?>;
                var selectiveItems = GetValidSelectiveItems(content, includeCurrentValue);

                if (selectiveItems != null && progressReportingProperty != null)
                {
                    selectiveList = new SelectiveList<double>();

                    selectiveList.Type = PropertyTypes.Test;
                    // Reuses the UID of the meta property's list, or Guid.Empty when there is
                    // none.
                    selectiveList.UID = ((progressReportingProperty.MetaProperty != null && progressReportingProperty.MetaProperty.SelectiveList != null) ? progressReportingProperty.MetaProperty.SelectiveList.UID : Guid.Empty);

                    foreach (var item in selectiveItems)
                    {
                                if (item != null)
                                {
                                    if (!includeCurrentValue)
                                    {
                                    // Skips items not greater than the current value: with current
                                    // 40 and items 20, 40, 60 only 60 remains. A null current
                                    // value keeps all items.
                                    if (progressReportingProperty.Value != null && !(progressReportingProperty.Value < item.Value))
                                        continue;
                                    }
                                    
                                    selectiveList.AddListItem(item);                                    
                                }                          
                    }                     
                }
            }
            return selectiveList;
        }


        public override bool TaskIsFinished(IContent task)
        {
            double? currentValue;
            DateTime? validationTS;
            string unit;

            if(TryGetCurrentValue(task, out currentValue, out validationTS, out unit) && validationTS!=null)
            {
                // A validated property without a value is treated as finished, matching
                // TryGetProgress reporting 100 for it.
                if(currentValue == null)
                {
                    return true;
                }
            
                return currentValue >= FINISHED;
            }

            return false;
        }

        public virtual bool TaskIsStarted(IContent task)
        {
            double? currentValue;
            DateTime? validationTS;
            string unit;

            // A finished task always counts as started; otherwise any validation timestamp is
            // enough.
            if(TaskIsFinished(task))
            {
                return true;
            }

            if(TryGetCurrentValue(task, out currentValue, out validationTS, out unit) && validationTS != null)
            {
                return true;
            }

            return false;
        }

        public override bool TryGetPreviousValue(IContent content, out double? previousValue, out DateTime? validationTS, out string unit)
        {
            // NaN, not null, marks the failure case; unit and timestamp stay null.
            previousValue = double.NaN;
            unit = null;
            validationTS = default(DateTime?);

            IProperty<double?> property;
            if (BaseClassification.TryGetProperty(content, ValuePropertyName, out property))
            {
                // Reads the value before any pending change; the cast needs the concrete
                // Property<double?> and throws InvalidCastException for other IProperty
                // implementations.
                previousValue = ((Property<double?>)property).OriginalValue;
                unit = property.MetaProperty.Unit;
                validationTS = property.ValidationTS;
                return true;
            }

            return false;
        }

        private bool ValidReportingValue(IProperty property, double? value)
        {
            // Range is 0–100 inclusive; a null value fails both lifted comparisons and is
            // rejected.
            if(value >= 0 && value <= 100)
            {
                if(property != null && property is Property<double?>)
                {
                    var typedProperty = (Property<double?>)property;

                    if (typedProperty.OriginalValue != null)
                    {
                        // Accepts values at or above the original, or any in-range value once the
                        // current value sits below the original. Example: original 50 with current
                        // 50 rejects 30 and accepts 60; original 50 with current 20 accepts 30.
                        return value >= typedProperty.OriginalValue || typedProperty.OriginalValue > typedProperty.Value;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private ISelectiveItem<double>[] GetValidSelectiveItems(IContent content, bool includeAllValues)
        {
            List<ISelectiveItem<double>> selectiveItems = null;
            var progressReportingProperty = GetProgressReportingProperty(content);

            if(progressReportingProperty != null 
                && progressReportingProperty.MetaProperty.SelectiveList != null
                && progressReportingProperty.MetaProperty.SelectiveList is ISelectiveList<double>
                && (progressReportingProperty.MetaProperty.SelectiveList as ISelectiveList<double>).Items != null)
            {
                selectiveItems = new List<ISelectiveItem<double>>();

                var typedPropertyList = progressReportingProperty.MetaProperty.SelectiveList as ISelectiveList<double>;

                foreach(var item in typedPropertyList.Items)
                {
                    if(item != null)
                    {
                        // includeAllValues bypasses the range and original-value check; null items
                        // are always dropped.
                        if(includeAllValues || ValidReportingValue(progressReportingProperty, item.Value))
                        {
                            selectiveItems.Add(item);
                        }
                    }
                }
            }

            // Null, not an empty array, signals that the property has no typed selective list.
            return selectiveItems == null ? null : selectiveItems.ToArray();
        }

        public IProperty GetProgressReportingProperty(IContent content)
        {
            return TaskRelevantProperty(content);
        }
    }

}
