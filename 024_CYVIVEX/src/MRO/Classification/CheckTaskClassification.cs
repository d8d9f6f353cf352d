/*
 * Marks a task as a check task and decides whether it is finished from a nullable boolean task
 * property.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
	internal class CheckTaskClassification : TaskClassification, ICheckTaskClassification
	{

		public static Guid GUID = new Guid("2F020D90-05D4-42FD-A069-81EF72FC3029");

		#region " Implementation of IBaseCheckTaskClassification "

		public override Guid ClassificationUID
		{
			get { return GUID; }
		}

		#endregion

		#region " Implementation of IBaseUIClassification "

		public override bool TaskIsFinished(IContent task)
		{
            IProperty<bool?> prop = TaskRelevantProperty(task) as IProperty<bool?>;
			if (prop != null)
			{
                // Finished when the value is empty but has a validation timestamp, or when the
                // value is true; an explicit false counts as unfinished even if validated, and a
                // property that is not boolean gives false.
                return ((!prop.Value.HasValue && prop.ValidationTS.HasValue) || (prop.Value.HasValue && prop.Value.Value));
			}
			return false;
		}

		#endregion

	}
}
