/*
 * Defines the default task classification. TaskRelevantProperty picks the property that represents
 * the task's state, and the finish, reset and progress logic acts on that property. Subclasses
 * override TaskIsFinished or ValuePropertyName to change what counts as done, and TryGetProgress
 * calls TaskIsFinished virtually, so those overrides change progress as well.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Utility.ClassificationProcessor;

namespace CYVIVEX.MRO.Classification
{
	public class TaskClassification : BaseMROClassification, ITaskClassification
	{
		#region " Fields "

		public static Guid GUID_V2MRO = new Guid("671AA34C-B6CA-4B64-8B87-ECAAFB7B9A1C");

		public const string VALUE_PROPERTY_NAME = "VALUE";

		#endregion


		#region " Implementation of IBaseClassification "

		public override Guid ClassificationUID
		{
			get { return GUID_V2MRO; }
        }

        /// <summary>
        /// Result with the base names: VALUE, WEIGHT, TECH_STATUS.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                List<string> myNames = new List<string>();
                myNames.Add(ValuePropertyName);
                myNames.AddRange(base.PropertyNames);
                return myNames;
            }
        }

        protected virtual string ValuePropertyName
        {
            get { return VALUE_PROPERTY_NAME; }
        }

        #endregion
        #region " Implementation of IBaseTaskClassification "

		/// <summary>
		/// Any validation timestamp means finished, whatever the value is; a task with no relevant
		/// property is never finished.
		/// </summary>
		public virtual bool TaskIsFinished(IContent task)
		{
			IProperty prop = TaskRelevantProperty(task);
			if (prop != null)
			{
				return prop.ValidationTS.HasValue;
			}
			return false;
		}

		/// <summary>
		/// Deletes the values of only the task-relevant property; returns false when no such
		/// property exists.
		/// </summary>
		public virtual bool ResetTask(IContent task)
		{
			IProperty prop = TaskRelevantProperty(task);
			if (prop != null)
			{
				prop.DeleteValues();
				return true;
			}
			return false;
		}

		#endregion
		#region " Implementation of IBaseMROClassification "

		/// <summary>
		/// Progress is either MROManager.PROGRESS_FINISHED or 0, with no steps in between; without
		/// a relevant property it returns null and false.
		/// </summary>
		public override bool TryGetProgress(IContent task, out double? progress)
		{
			IProperty prop = TaskRelevantProperty(task);
			if (prop != null)
			{
                progress = (TaskIsFinished(task)) ? WinX.MRO.MROManager.PROGRESS_FINISHED : 0;
				return true;
			}
			else
			{
				progress = null;
				return false;
			}

		}

		#endregion
		#region " Helper "

        /// <summary>
        /// A property named as ValuePropertyName is returned at once, wherever it sits. Otherwise
        /// the first property that needs validation and is not locked is kept. For example, with
        /// properties A (locked), B (needs validation) and C (needs validation), B is returned. A
        /// null task or no match gives null.
        /// </summary>
        public virtual IProperty TaskRelevantProperty(IContent task)
		{
			List<IProperty> undoneProperties = new List<IProperty>();

			IProperty returnProperty = null;

			if (task != null)
			{
				foreach (IProperty prop in task.RawProperties)
				{
					if (prop.MetaProperty.Name == ValuePropertyName)
						return prop;

					if (returnProperty == null)
					{
						if (prop.MetaProperty.NeedsValidation && prop.MetaProperty.Lockstatus == LockStatus.notLocked)
						{
                            returnProperty = prop;
						}
					}
				}
			}

			return returnProperty;
		}

		#endregion


	}
}
