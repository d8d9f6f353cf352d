/*
 * Gives task owners stored PROGRESS and ORGA_STATUS numbers in addition to the base weight and
 * tech status. Progress is read directly from its property instead of being derived from tasks.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Utility.ClassificationProcessor;

namespace CYVIVEX.MRO.Classification
{
	public class TaskOwnerClassification : BaseMROClassification, ITaskOwnerClassification
	{

        public static Guid GUID = new Guid("D23567BB-F6B2-4B29-BFC4-B13A79640237");

        public static string PROGRESS_PROPERTY_NAME = "PROGRESS";
        public static string ORGA_STATUS_PROPERTY_NAME = "ORGA_STATUS";

		public TaskOwnerClassification() { }

		#region " Implmentation of IBaseClassification "

		public override Guid ClassificationUID
		{
			get { return GUID; }
		}

		/// <summary>
		/// Result with the base names: PROGRESS, ORGA_STATUS, WEIGHT, TECH_STATUS.
		/// </summary>
		protected override IEnumerable<string> PropertyNames
		{
			get
			{
				List<string> myNames = new List<string>();
				myNames.Add(PROGRESS_PROPERTY_NAME);
                myNames.Add(ORGA_STATUS_PROPERTY_NAME);
				myNames.AddRange(base.PropertyNames);
				return myNames;
			}
		}

		#endregion
        #region " Implementation of IBaseMROClassification "

		/// <summary>
		/// Returns whatever is stored in PROGRESS; nothing is computed from the owned tasks here.
		/// </summary>
		public override bool TryGetProgress(IContent content, out double? progress)
		{
            return TryGetValue(content, PROGRESS_PROPERTY_NAME, out progress);
		}

		#endregion

		#region " Helpers "

        public virtual bool TryGetOrgaStatus(IContent content, out double? orgaStatus)
        {
            return TryGetValue(content, ORGA_STATUS_PROPERTY_NAME, out orgaStatus);
        }
		
		#endregion


	}
}
