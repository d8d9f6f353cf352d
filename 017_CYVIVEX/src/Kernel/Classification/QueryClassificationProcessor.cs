/*
 * Classification processor for queries that reports uploads of changes to the service as blocked,
 * inheriting all other behaviour from BaseClassificationProcessor.
 */
#region

using CYVIVEX.Library.Interfaces;

#endregion

namespace CYVIVEX.Kernel.Classification
{
    internal class QueryClassificationProcessor : BaseClassificationProcessor
    {
        public QueryClassificationProcessor(IWinXContent content, IClassification classification)
            : base(content, classification)
        {
        }

        /// <summary>
        /// Queries should not be synchronized to other devices.
        /// </summary>
        public override bool BlockUploadOfChangesToService()
        {
            // Constant result, independent of any content or classification state.
            return true;
        }

    }
}
