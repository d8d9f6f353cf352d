/*
 * Abstract base for MRO classifications, built on CollectableClassification. It adds WEIGHT and
 * TECH_STATUS to the names to preload and reads both as nullable doubles through the inherited
 * TryGetValue. It hands each content to one MROClassificationProcessor that is bound to this
 * instance. Subclasses must supply TryGetProgress, and the ones below extend PropertiesToPreload
 * by appending base.PropertiesToPreload.
 */
using System.Collections.Generic;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    public abstract class BaseMROClassification : CollectableClassification, IBaseMROClassification
    {
        public const string WEIGHT_PROPERTY_NAME = "WEIGHT";
        public const string TECHSTATUS_PROPERTY_NAME = "TECH_STATUS";

        /// <summary>
        /// TaskClassification and TaskOwnerClassification add their own names in front of this list
        /// rather than replacing it, so both names stay in the preload list for their subclasses.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                return new[]
                {
                    WEIGHT_PROPERTY_NAME, 
                    TECHSTATUS_PROPERTY_NAME
                };
            }
        }

        public BaseMROClassification(string sessionId) : base(sessionId)
        {
        }

        /// <summary>
        /// Returns a one-element array, and the processor gets both the content and this
        /// classification.
        /// </summary>
        public override IEnumerable<IClassificationProcessor> GetProcessors(IWinXContent content)
        {
            return new [] {(IClassificationProcessor)new CYVIVEX.Utility.ClassificationProcessor.MROClassificationProcessor(content, this) };
        }

		public virtual bool TryGetWeight(IContent content, out double? weight)
		{
			return TryGetValue<double?>(content, WEIGHT_PROPERTY_NAME, out weight);
		}

        public virtual bool TryGetTechStatus(IContent content, out double? techStatus)
        {
            return TryGetValue<double?>(content, TECHSTATUS_PROPERTY_NAME, out techStatus);
        }

        /// <summary>
        /// Each subclass decides how progress is found: TaskClassification derives it from task
        /// completion, and TaskOwnerClassification reads a stored PROGRESS property.
        /// </summary>
        public abstract bool TryGetProgress(IContent content, out double? progress);
    }
}
