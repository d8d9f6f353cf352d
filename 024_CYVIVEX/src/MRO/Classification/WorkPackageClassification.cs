/*
 * Work package classification: adds a setter for the inherited ORGA_STATUS value and otherwise
 * behaves as TaskOwnerClassification.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Utility.ClassificationProcessor;
using System;
namespace CYVIVEX.MRO.Classification
{
	public class WorkPackageClassification : TaskOwnerClassification, IWorkPackageClassification
	{

        public static Guid GUID = new Guid("716567C4-5C79-4E67-BB9E-4F5678772C43");

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

		#region " Helpers "

        /// <summary>
        /// The value is written with the local time from DateTime.Now as its timestamp; the result
        /// of TrySetValue is passed through.
        /// </summary>
        public virtual bool TrySetOrgaStatus(IContent content, double? orgaStatus)
        {
            return TrySetValue(content, TaskOwnerClassification.ORGA_STATUS_PROPERTY_NAME, orgaStatus, DateTime.Now);
        }

		#endregion


	}
}
