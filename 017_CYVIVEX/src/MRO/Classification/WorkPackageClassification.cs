/*
 * Work-package classification: a task owner with its own ID that can also write the organisational
 * status.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.MRO.Classification
{
    public class WorkPackageClassification : TaskOwnerClassification, IWorkPackageClassification
    {
        public static Guid GUID = new Guid("716567C4-5C79-4E67-BB9E-4F5678772C43");

        public WorkPackageClassification(string sessionId) : base(sessionId){}

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        /// <summary>
        /// Stamps the write with the local time from DateTime.Now and forwards a null orgaStatus to
        /// TrySetValue unchanged.
        /// </summary>
        public virtual bool TrySetOrgaStatus(IContent content, double? orgaStatus)
        {
            return TrySetValue<double?>(content, orgaStatus, ORGA_STATUS_PROPERTY_NAME, DateTime.Now);
        }
    }
}
