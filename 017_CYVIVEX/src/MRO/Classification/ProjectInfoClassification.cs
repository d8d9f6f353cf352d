/*
 * Project-info classification that answers date questions by delegating to the session's project
 * classification, which is fetched again from the kernel's classification manager on each use.
 * TryGetProjectStartDate and TryGetProjectEndDate ignore their content argument and read the dates
 * from the first locally stored project instance. TryGetStartDate and TryGetEndDate pass the given
 * content straight through.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.MRO.Classification
{
    internal class ProjectInfoClassification : BaseClassification, IProjectInfoClassification
    {
        public static Guid GUID = new Guid("62D96A77-98F8-416F-A5C5-122DD74DC600");

        public ProjectInfoClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        /// <summary>
        /// Virtual so a subclass can supply another project classification; SessionId selects the
        /// classification manager.
        /// </summary>
        protected virtual IProjectClassification GetProjectClassification()
        {
            return Kernel.Kernel.GetClassificationManager(SessionId).GetProjectClassification();
        }

        /// <summary>
        /// Only instanceIDs[0] is used, so when there are several projects the rest are ignored.
        /// When there are none, date becomes DateTime.MinValue rather than null, and false is
        /// returned.
        /// </summary>
        public virtual bool TryGetProjectStartDate(IContent content, out DateTime? date)
        {
            Guid[] instanceIDs = GetProjectClassification().Instances();
            if (instanceIDs != null && instanceIDs.Length > 0)
            {
                return GetProjectClassification().TryGetStartDate(Kernel.Kernel.GetDataProvider(SessionId).GetLocalContentObject(instanceIDs[0]), out date);
            }
            date = default(DateTime);
            return false;
        }

        /// <summary>
        /// Mirrors TryGetProjectStartDate for the planned end date, with the same first-instance
        /// rule and the same MinValue result on failure.
        /// </summary>
        public virtual bool TryGetProjectEndDate(IContent content, out DateTime? date)
        {
            Guid[] instanceIDs = GetProjectClassification().Instances();
            if (instanceIDs != null && instanceIDs.Length > 0)
            {
                return GetProjectClassification().TryGetEndDate(Kernel.Kernel.GetDataProvider(SessionId).GetLocalContentObject(instanceIDs[0]), out date);
            }
            date = default(DateTime);
            return false;
        }

        public bool TryGetStartDate(IContent content, out DateTime? date)
        {
            return GetProjectClassification().TryGetStartDate(content, out date);
        }

        public bool TryGetEndDate(IContent content, out DateTime? date)
        {
            return GetProjectClassification().TryGetEndDate(content, out date);
        }
    }
}
