/*
 * Reads a content's status colour as a nullable integer.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IStatusColorClassification : IClassification
    {
        bool TryGetStatusColor(IContent content, out int? statusColor);
    }
}
