/*
 * Defines the shared base for the classifications in this namespace that declare the WEIGHT and
 * TECH_STATUS properties. Each call to GetProcessors returns a single MROClassificationProcessor
 * bound to the given content and to this classification. Subclasses supply TryGetProgress and can
 * add their own property names in front of these two.
 */
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Utility.ClassificationProcessor;

namespace CYVIVEX.MRO.Classification
{
	public abstract class BaseMROClassification : CYVIVEX.Kernel.Classification.BaseClassification, IBaseMROClassification
	{

        public const string WEIGHT_PROPERTY_NAME = "WEIGHT";
        public const string TECHSTATUS_PROPERTY_NAME = "TECH_STATUS";

		protected BaseMROClassification() { }

		#region " Abstract methods "

		public abstract bool TryGetProgress(IContent content, out double? progress);

		#endregion

        #region " Implementation of I..Classification "

        /// <summary>
        /// A new list is built on every get, so callers can change it without affecting the class;
        /// derived classes put their own names first and append this list.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
		{
			get
			{
                return new List<string>(new string[] { WEIGHT_PROPERTY_NAME, TECHSTATUS_PROPERTY_NAME });
			}
		}

		public override IEnumerable<IClassificationProcessor> GetProcessors(IContent content)
		{
			return new IClassificationProcessor[] { new MROClassificationProcessor(content, this) };
		}

		#endregion
		
		#region " Helpers "

        /// <summary>
        /// Reads through the inherited TryGetValue under the WEIGHT name; TryGetTechStatus does the
        /// same under TECH_STATUS.
        /// </summary>
        public virtual bool TryGetWeight(IContent content, out double? weight)
        {
            return base.TryGetValue(content, WEIGHT_PROPERTY_NAME, out weight);
        }

        public virtual bool TryGetTechStatus(IContent content, out double? techStatus)
        {
            return base.TryGetValue(content, TECHSTATUS_PROPERTY_NAME, out techStatus);
        }
		
		#endregion


	}
}
