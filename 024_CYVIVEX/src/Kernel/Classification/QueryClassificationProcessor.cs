/*
 * Reuses the base classification processor unchanged, except that it always blocks uploading
 * changes to the service.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    internal class QueryClassificationProcessor : BaseClassificationProcessor
    {
        public QueryClassificationProcessor(IContent content, IClassification classification)
            : base(content, classification)
        {
        }

        public override bool BlockUploadOfChangesToService()
        {
            return true;
        }
    }
}
