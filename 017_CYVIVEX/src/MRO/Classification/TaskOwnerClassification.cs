/*
 * Classification for content that owns tasks. Progress and organisational status are read as
 * nullable doubles from the PROGRESS and ORGA_STATUS properties, and both names are added in front
 * of the inherited preload list.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    public class TaskOwnerClassification : BaseMROClassification, ITaskOwnerClassification
    {
        public static Guid GUID = new Guid("D23567BB-F6B2-4B29-BFC4-B13A79640237");
		public static string PROGRESS_PROPERTY_NAME = "PROGRESS";
        public static string ORGA_STATUS_PROPERTY_NAME = "ORGA_STATUS";

        public TaskOwnerClassification(string sessionId)
            : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                var properties = new List<string>();
                properties.Add(PROGRESS_PROPERTY_NAME);
                properties.Add(ORGA_STATUS_PROPERTY_NAME);
                properties.AddRange(base.PropertiesToPreload);
                return properties;
            }
        }

        /// <summary>
        /// Unlike TaskClassification, progress here is a stored value that is read back, not one
        /// derived from task completion.
        /// </summary>
        public override bool TryGetProgress(IContent content, out double? progress)
        {
            return TryGetValue<double?>(content, PROGRESS_PROPERTY_NAME, out progress);
        }

        /// <summary>
        /// Virtual; WorkPackageClassification adds the matching setter for the same property.
        /// </summary>
        public virtual bool TryGetOrgaStatus(IContent content, out double? orgaStatus)
        {
            return TryGetValue<double?>(content, ORGA_STATUS_PROPERTY_NAME, out orgaStatus);
        }
    }
}
