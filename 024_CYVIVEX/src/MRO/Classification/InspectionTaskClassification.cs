/*
 * Marks a task as an inspection task; all task behaviour comes unchanged from TaskClassification.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
	internal class InspectionTaskClassification : TaskClassification, IInspectionTaskClassification
	{
		public static Guid GUID = new Guid("836F4D58-A466-4BB4-8D34-1B056077A431");

		#region " Implementation of IBaseUIClassification "

		public override Guid ClassificationUID
		{
			get { return GUID; }
		}

		#endregion


	}
}
