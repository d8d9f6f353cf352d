/*
 * Generic task classification in which a task's state lives in one relevant property, chosen by
 * TaskRelevantProperty. Completion, reset and progress are all derived from that property. A task
 * is finished once that property has a validation timestamp, and progress is then
 * MROManager.PROGRESS_FINISHED, otherwise 0. Subclasses change the property name through
 * ValuePropertyName or redefine TaskIsFinished.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.MRO.Classification
{
    public class TaskClassification : BaseMROClassification, ITaskClassification
    {
        public static Guid GUID_V2MRO = new Guid("671AA34C-B6CA-4B64-8B87-ECAAFB7B9A1C");
        public const string VALUE_PROPERTY_NAME = "VALUE";

        public TaskClassification(string sessionId)
            : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get { return GUID_V2MRO; }
        }

        /// <summary>
        /// Adds the value property's name ahead of WEIGHT and TECH_STATUS from
        /// BaseMROClassification.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                var properties = new List<string>();
                properties.Add(ValuePropertyName);
                properties.AddRange(base.PropertiesToPreload);
                return properties;
            }
        }

        protected virtual string ValuePropertyName
        {
            get { return VALUE_PROPERTY_NAME; }
        }

        /// <summary>
        /// The value itself is not inspected, so a validated but empty property counts as finished.
        /// </summary>
        public virtual bool TaskIsFinished(IContent task)
        {
            var property = TaskRelevantProperty(task);
            return property != null && property.ValidationTS.HasValue;
        }

        /// <summary>
        /// Calls DeleteValues on the relevant property; returns false only when no such property is
        /// found.
        /// </summary>
        public virtual bool ResetTask(IContent task)
        {
            var property = TaskRelevantProperty(task);
            if (property != null)
            {
                property.DeleteValues();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans RawProperties in order. A property named ValuePropertyName is returned at once.
        /// Otherwise the first property that needs validation and has LockStatus.In is kept as the
        /// fallback. Example: [A qualifying, VALUE] gives VALUE, and [A qualifying, B qualifying]
        /// gives A. A null task or no match gives null.
        /// </summary>
        public virtual IProperty TaskRelevantProperty(IContent task)
        {
            IProperty result = null;
            if (task != null)
            {
                foreach (IProperty prop in task.RawProperties)
                {
                    if (prop.MetaProperty.Name == ValuePropertyName)
                    {
                        return prop;
                    }
                    else if (result == null && prop.MetaProperty.NeedsValidation && prop.MetaProperty.Lockstatus == LockStatus.In)
                    {
                        result = prop;
                    }
                }
            }
            return result;
        }

		/// <summary>
		/// Returns false with null progress when no relevant property exists, so a task with
		/// nothing to record has no progress at all rather than 0.
		/// </summary>
		public override bool TryGetProgress(IContent task, out double? progress)
		{
            if (TaskRelevantProperty(task) != null)
			{
				progress = TaskIsFinished(task) ? MROManager.PROGRESS_FINISHED : 0;
				return true;
			}
		    progress = null;
			return false;
		}
    }
}
