/*
 * Gives content access to the project's planned dates by forwarding to the project classification
 * from the kernel's classification manager. The ProjectStart and ProjectEnd methods ignore their
 * content argument and read from the first registered project instance. TryGetStartDate and
 * TryGetEndDate read from the content that was passed in.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
	internal class ProjectInfoClassification : BaseClassification, IProjectInfoClassification
	{

		#region " Fields "
		
		public static Guid GUID = new Guid("62D96A77-98F8-416F-A5C5-122DD74DC600");
		
		#endregion

		#region " Implementation of IProjectInfoClassification "

		public override Guid ClassificationUID
		{
			get { return GUID; }
		}

        /// <summary>
        /// The classification is fetched from the kernel on every call; overriding this method
        /// changes the source for all four date accessors.
        /// </summary>
        protected virtual IProjectClassification GetProjectClassification()
        {
            return Kernel.Kernel.ClassificationManager.GetProjectClassification();
        }

        /// <summary>
        /// The content parameter is not used. The first Guid from Instances() is loaded as local
        /// content and its PLANNED_START is read, so with several projects the order of Instances()
        /// decides which one answers. With a null or empty instance list, date is set to
        /// DateTime.MinValue and false is returned.
        /// </summary>
        public virtual bool TryGetProjectStartDate(IContent content, out DateTime? date)
        {
            IProjectClassification projectClassification = GetProjectClassification();

            Guid[] allInstances = projectClassification.Instances();
            if (allInstances != null && allInstances.Length > 0)
            {
                return GetProjectClassification().TryGetStartDate(
                    Kernel.Kernel.DataProvider.GetLocalContentObject(allInstances[0]), out date);
            }
            else
            {
                date = DateTime.MinValue;
                return false;
            }

        }

        /// <summary>
        /// Same lookup as TryGetProjectStartDate but reads PLANNED_END; with no instances, date is
        /// DateTime.MinValue and the result is false.
        /// </summary>
        public virtual bool TryGetProjectEndDate(IContent content, out DateTime? date)
        {
            IProjectClassification projectClassification = GetProjectClassification();

            Guid[] allInstances = projectClassification.Instances();
            if (allInstances != null && allInstances.Length > 0)
            {
                return GetProjectClassification().TryGetEndDate(
                    Kernel.Kernel.DataProvider.GetLocalContentObject(allInstances[0]), out date);
            }
            else
            {
                date = DateTime.MinValue;
                return false;
            }
        }

        /// <summary>
        /// Unlike the ProjectStart and ProjectEnd variants, this reads the date from the content
        /// that was passed in.
        /// </summary>
        public bool TryGetStartDate(IContent content, out DateTime? date)
        {
            return GetProjectClassification().TryGetStartDate(content, out date);
        }

        public bool TryGetEndDate(IContent content, out DateTime? date)
        {
            return GetProjectClassification().TryGetEndDate(content, out date);
        }

        #endregion
	}
}
